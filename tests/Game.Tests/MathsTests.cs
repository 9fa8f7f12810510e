using UnityEngine;
using Xunit;

public class MathsTests : Scene
{
	[Fact]
	public void CubicSplinePassesThroughItsControlPoints()
	{
		var v = new[] { new Vector3(0, 0, 0), new Vector3(1, 2, 0), new Vector3(3, 1, 1), new Vector3(4, 4, 2) };
		var cubics = CubicSpline.Calculate(3, v);
		for (int i = 0; i < 3; i++) {
			Assert.True(Vector3.Distance(v[i], cubics[i].GetPointOnSpline(0)) < 1e-4f);
			Assert.True(Vector3.Distance(v[i + 1], cubics[i].GetPointOnSpline(1)) < 1e-4f);
		}
	}
}
