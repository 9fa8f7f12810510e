/*
 * Keeps this object at the bound object's position plus an offset, reapplied every frame and on
 * ResetMemory.
 */
using Assets.Scripts.System.Common.JERecyclePool;
using UnityEngine;

public class JEBindToObjectByPositionOnly : JEResetableMonoObject
{
    public GameObject boundTo;
    public bool useStartUpDelta;
    private Vector3 delta = Vector3.zero;

    void Start()
    {
        if(useStartUpDelta)
        {
            // The offset comes from the start positions: self at (5,0,0) and target at (2,0,0)
            // give delta (3,0,0).
            delta = gameObject.transform.position - boundTo.transform.position;
        }
        else
        {
            BindToPosition();
        }
    }

    public override void ResetMemory()
    {
        BindToPosition();
    }

    public void BindToPosition()
    {
        gameObject.transform.position = boundTo.transform.position + delta;
    }

    void Update()
    {
        BindToPosition();
    }
}
