// The game's own small geometry helpers, missing from the first commit (RoadInfo places the start
// grid with calcPerpendicular3; the track stand-ins build their waypoint loops with mkLoop).
using UnityEngine;

public class CommAlg
{
	/// <summary>
	/// A row of three points across the road at vHere, fSpacing apart, the middle one on vHere:
	/// slot 0 on the left, 1 in the middle, 2 on the right of the direction vHere to vAhead.
	/// </summary>
	public static void calcPerpendicular3(Vector3 vAhead, Vector3 vHere, float fSpacing, Vector3[] pOut)
	{
		Vector3 dir = vAhead - vHere;
		dir.y = 0;
		Vector3 right = Vector3.Cross(Vector3.up, dir);
		right.Normalize();
		right *= fSpacing;
		pOut[0] = vHere - right;
		pOut[1] = vHere;
		pOut[2] = vHere + right;
	}
}
