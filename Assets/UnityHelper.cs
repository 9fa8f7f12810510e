/*
 * Maps an RVO 2D vector onto Unity's XZ plane, with y set to zero.
 */
using System;
using RVO;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class UnityHelper
{
	public static Vector3 Vector3(RVO.Vector2 v)
	{
        return new Vector3(v.x(), 0, v.y());
	}
}
