/*
 * Defines track data: waypoint IDs made of road, branch and waypoint index, per-circuit pickup
 * lists, and police kart entries that pair a waypoint with a position and rotation. WPCfg returns
 * hard-coded police placements for two layouts and builds pickup lists spaced every 25 waypoints
 * along branch0 of road 0. Its offset and scale helpers change the positions inside the array they
 * are given, so every holder of that road array sees the moved waypoints.
 */
using System;
using UnityEngine;

public struct CircuitData
{
	public int m_nInitWpIndex;

	public WayPointID[] m_pGold;
	public WayPointID[] m_pNitro;
	public WayPointID[] m_pAccelerator;

	public static CircuitData GetDefault()
	{
		// A struct local declared without new counts as assigned only after every field is set, so
		// all four fields are written before the return.
		CircuitData data;
		data.m_nInitWpIndex = 0;
		data.m_pAccelerator = null;
		data.m_pGold = null;
		data.m_pNitro = null;
		return data;
	}
}
public struct WayPointID
{
	public readonly int			nRoadIndex;
	/// <summary>
	/// Unity's Range attribute only limits the value in the inspector; the constructor stores any
	/// int it is passed.
	/// </summary>
	[Range(0,1)]
	public readonly int			nBranchID;
	public readonly int			nWayPtIndex;
	
	public WayPointID( int nIndexRoad,int nIDBranch, int nIndexWayPt ) 
	{
		nRoadIndex = nIndexRoad;
		nBranchID = nIDBranch;
		nWayPtIndex = nIndexWayPt;
	}
}

public struct PoliceKartInfo
{
	public WayPointID wayPoint;
	public Vector3 position;
	public Vector3 rotation;

	/// <summary>
	/// This overload always places the waypoint on road 0, branch 0.
	/// </summary>
	public PoliceKartInfo( int nWPtIndex, Vector3 pos, Vector3 rot )
	{
		wayPoint = new WayPointID (0,0, nWPtIndex);
		position = pos;
		rotation = rot;
	}

	public PoliceKartInfo( int nRoadIndex,int nBranchID,int nWPtIndex, Vector3 pos, Vector3 rot )
	{
		wayPoint = new WayPointID (nRoadIndex,nBranchID, nWPtIndex);
		position = pos;
		rotation = rot;
	}
}
#pragma warning restore

public class WPCfg
{
	/// <summary>
	/// Each call builds a new array, so a caller may change the entries without affecting later
	/// calls; waypoint 402 appears twice, and in both tables only the y component of the rotation
	/// is ever nonzero.
	/// </summary>
	public static PoliceKartInfo[] zhongguofeng()
	{
		PoliceKartInfo[]	kartInfo = new PoliceKartInfo[]
		{
			new PoliceKartInfo(402,new Vector3( -10.57f, 0.0f, 167.47f ), new Vector3( 0.0f,18.37f,0.0f )),
			new PoliceKartInfo(319,new Vector3( -278.37f, 0.0001652837f, 120.58f), new Vector3( 0, -88.84521f , 0 ) ),
			new PoliceKartInfo(318,new Vector3( -286.71f , 0.1f , 117.35f), new Vector3(0 , 77.43134f , 0) ),
			
			new PoliceKartInfo(169,new Vector3( -7.899044f, 3.95f, -207.6006f), new Vector3(0 , -158.131695f , 0) ),
			new PoliceKartInfo(402,new Vector3( -10.5f ,0.0f ,176.74f), new Vector3(0 , 172.4897f , 0) ),
		};
		return kartInfo;
	}

	public static PoliceKartInfo[]  huangyuan()
	{
		PoliceKartInfo[]	kartInfo = new PoliceKartInfo[]
		{
			new PoliceKartInfo( 570, new Vector3( -131.28f , -3.681719f , 94.1f), new	Vector3( 0 , -5.029144f , 0) ),
			new PoliceKartInfo( 570, new Vector3( -132.78f , -3.681719f, 102.47f), new	Vector3( 0 , 140.6972f , 0) ),

			new PoliceKartInfo( 672, new Vector3( 271.74f , -8.09f , 179.09f), new	Vector3( 0 , -166.9573f , 0) ),
			new PoliceKartInfo( 672, new Vector3( 271.75f , -8.09f , 182.12f), new	Vector3( 0 , 0 , 0) ),
		};
		return kartInfo;
	}

	/// <summary>
	/// Adds the same offset to every waypoint position in both branches of every road, skipping a
	/// branch that is null.
	/// </summary>
	protected static void offsetWP( RoadInfo.BranchInfo[] roadData, Vector3 offset )
	{
		for( int i=0;i < roadData.Length; i++ )
		{
			if(roadData[ i ].branch0 != null)
			{
				for( int j = 0; j < roadData[ i ].branch0.Length; j++ )
				{
					roadData[ i ].branch0[ j ].position += offset;
				}
			}
			if(roadData[ i ].branch1 != null)
			{
				for( int j = 0; j < roadData[ i ].branch1.Length; j++ )
				{
					roadData[ i ].branch1[ j ].position += offset;
				}
			}
		}
	}

	/// <summary>
	/// Vector3.Scale multiplies each component, so positions are scaled about the world origin:
	/// (2,0,4) with fScale 0.5 becomes (1,0,2). After offsetWP, the offset is scaled too.
	/// </summary>
	protected static void scaleWP( RoadInfo.BranchInfo[] roadData, float fScale )
	{
		Vector3 scale;
		scale.x = fScale;
		scale.y = fScale;
		scale.z = fScale;
		for( int i=0;i < roadData.Length; i++ )
		{
			if(roadData[ i ].branch0 != null)
			{
				for( int j = 0; j < roadData[ i ].branch0.Length; j++ )
				{
					roadData[ i ].branch0[ j ].position.Scale( scale );
				}
			}
			if(roadData[ i ].branch1 != null)
			{
				for( int j = 0; j < roadData[ i ].branch1.Length; j++ )
				{
					roadData[ i ].branch1[ j ].position.Scale(scale);
				}
			}
		}
	}

	public static WayPointID[]  mkFakeData_Nitro( RoadInfo.BranchInfo[] pRoad )
	{
		RoadInfo.WPInfo[] pMain= pRoad[ 0 ].branch0;

		// Integer division: 200 waypoints give 200/25-3 = 5 items, at indices 3, 28, 53, 78, 103.
		// Branch0 needs at least 75 waypoints, or the count is negative and the array allocation
		// throws.
		int nItemCt = pMain.Length/25-3;
		WayPointID[] pGold= new WayPointID[ nItemCt ];
		for( int i=0;i<nItemCt;i++ )
		{
			pGold[ i ] = new WayPointID( 0,0,i*25+3 );
		}
		return pGold;
	}

	public static WayPointID[] mkFakeData_Gold( RoadInfo.BranchInfo[] pRoad )
	{
		RoadInfo.WPInfo[] pMain= pRoad[ 0 ].branch0;
		
		int nItemCt = pMain.Length/25-3;
		WayPointID[] pGold= new WayPointID[ nItemCt ];
		for( int i=0;i<nItemCt;i++ )
		{
			// Gold uses the same count as nitro, shifted five waypoints later: 8, 33, 58 and so
			// on.
			pGold[ i ] = new WayPointID( 0,0,i*25+8);
		}
		return pGold;
	}

	public static WayPointID[] mkFakeData_Accelerator( RoadInfo.BranchInfo[] pRoad )
	{
		RoadInfo.WPInfo[] pMain= pRoad[ 0 ].branch0;
		
		int nItemCt = pMain.Length/25-3;
		WayPointID[] pGold= new WayPointID[ nItemCt ];
		// With 200 waypoints the loop fills slots 1 to 4 with indices 19, 44, 69, 94.
		for( int i=1;i<nItemCt;i++ )
		{
			pGold[ i ] = new WayPointID( 0,0,i*25-6 );
		}
		return pGold;
	}
}
