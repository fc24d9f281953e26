// The game's own small geometry helpers, missing from the first commit: RoadInfo places the start
// grid and ItemArrangement the rows of pickups with calcPerpendicular3; the track stand-ins
// (WPCfgX1..8) build their waypoint loops with mkStadium.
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

	/// <summary>
	/// A closed loop of waypoints on the ground (y = 0), about fSpacing apart: waypoint i is at
	/// (0, 0, i * fSpacing) along a straight of fLength that runs up +z from the origin, then a
	/// half circle of fRadius to the left, the straight back down at x = -2 * fRadius to
	/// z = -fRunUp, the other half circle, and the run-up back to just before the origin.
	/// </summary>
	public static RoadInfo.WPInfo[] mkStadium(float fLength, float fRadius, float fRunUp, float fSpacing)
	{
		int nStraight = Mathf.RoundToInt(fLength / fSpacing);
		int nBack = Mathf.RoundToInt((fLength + fRunUp) / fSpacing);
		int nTurn = Mathf.RoundToInt(Mathf.PI * fRadius / fSpacing);
		int nRunUp = Mathf.RoundToInt(fRunUp / fSpacing);
		RoadInfo.WPInfo[] pWPs = new RoadInfo.WPInfo[nStraight + nTurn + nBack + nTurn + nRunUp];
		int k = 0;
		for (int i = 0; i < nStraight; ++i)
			pWPs[k++] = new RoadInfo.WPInfo(0, 0, fLength * i / nStraight);
		for (int i = 0; i < nTurn; ++i)
		{
			float a = Mathf.PI * i / nTurn;
			pWPs[k++] = new RoadInfo.WPInfo(fRadius * (Mathf.Cos(a) - 1), 0, fLength + fRadius * Mathf.Sin(a));
		}
		for (int i = 0; i < nBack; ++i)
			pWPs[k++] = new RoadInfo.WPInfo(-2 * fRadius, 0, fLength - (fLength + fRunUp) * i / nBack);
		for (int i = 0; i < nTurn; ++i)
		{
			float a = Mathf.PI * i / nTurn;
			pWPs[k++] = new RoadInfo.WPInfo(-fRadius * (Mathf.Cos(a) + 1), 0, -fRunUp - fRadius * Mathf.Sin(a));
		}
		for (int i = 0; i < nRunUp; ++i)
			pWPs[k++] = new RoadInfo.WPInfo(0, 0, -fRunUp + fRunUp * i / nRunUp);
		return pWPs;
	}
}
