/*
 * Steers a kart by rotating a physics transform, then places a visible model on it. Each frame the
 * caller passes an array of SteerArg tuning sets to MovePhy, which updates the steer state,
 * rotates the physics transform around its local y axis and writes velocity.x. UpdateMod then
 * copies the physics pose onto the model, adds a roll tilt and a visual yaw, and reads the skid
 * state that MovePhy last set. The button and gravity controllers choose array slot 0 or 1 by that
 * skid state, while the AI controller always uses slot 0. Steering strength is limited against the
 * direction of the kart's current waypoint, taken from IKartObj.getCurrentWayPt.
 */
using UnityEngine;

// ステアコントローラー用引数
public struct SteerArg
{
	// physics負荷移動する対象
	public Transform m_pTrnPhy;

	// 現在の追跡状態を記録してるオブジェクト
	public IKartObj m_pController;

	// ハンドル回転速度
	public float m_fAnglevelocity;

	// 最大ステアリング角度
	public float m_fMaxSteerAngle;

	// 水平（x軸）の徐々に調整
	public float m_fHorizontalMove;

	// ステア感度
	public float m_fSteerSensitivity;
	
	/// <summary>
	/// ドリフトを始めたとき
	/// </summary>
	/// <param name="fSteer">ステアリング入力パラメータ</param>
	/// <param name="arg">パラメータ</param>
	public delegate void pfnBeginDrift( float fSteer, ref SteerArg arg );

	/// <summary>
	/// ドリフト終了
	/// </summary>
	/// <param name="fSteer">ステアリング入力パラメータ</param>
	/// <param name="arg">パラメータ</param>
	public delegate void pfnEndDrift( float fSteer, ref SteerArg arg );

	/// <summary>
	/// ドリフト状態をレコード
	/// </summary>
	/// <param name="fSteer">ステアリング入力パラメータ</param>
	/// <param name="arg">パラメータ</param>
	public delegate void pfnAccumulateDrift(float fSteer, ref SteerArg arg);
	/// <summary>
	/// Optional hooks where null means no call. The controllers pass the array element by ref, so a
	/// hook that changes its SteerArg changes the stored tuning.
	/// </summary>
	public pfnBeginDrift m_pfnBeginDrift;
	public pfnEndDrift m_pfnEndDrift;
	public pfnAccumulateDrift m_pfnAccumulateDrift;

	/// <summary>
	/// The only setter that clears the three hooks; the other setters leave any hooks already
	/// assigned. SteerArg is a struct, so calling a setter on a copy leaves the array element
	/// unchanged.
	/// </summary>
	public void SetArgAI( Transform trnPhy,IKartObj pKart )
	{
		m_fAnglevelocity = 2.8f;
		m_fMaxSteerAngle = 18.99f;
		m_fHorizontalMove = 0.0f;

		m_pTrnPhy = trnPhy;
		m_pController = pKart;
		
		m_pfnBeginDrift = null;
		m_pfnEndDrift = null;
		m_pfnAccumulateDrift = null;
	}
	/// <summary>
	/// The four Set setters differ only in turn rate: 3.2 for button normal, 2.8 for gravity
	/// normal, 4.8 for button drift and 4.2 for gravity drift. All of them zero m_fHorizontalMove,
	/// so the velocity.x the controllers write stays 0 unless a caller sets it later.
	/// </summary>
	public void SetButtonNormal( Transform trnPhy, IKartObj pKart,float fMxAngle,float fSensitivity )
	{
		m_fSteerSensitivity = fSensitivity;
		m_fAnglevelocity = 3.2f;
		m_fMaxSteerAngle = fMxAngle;
		m_fHorizontalMove = 0.0f;
		
		m_pTrnPhy = trnPhy;
		m_pController = pKart;
	}
	public void SetGravityNormal( Transform trnPhy, IKartObj pKart,float fMxAngle,float fSensitivity )
	{
		m_fSteerSensitivity = fSensitivity;
		m_fAnglevelocity = 2.8f;
		m_fMaxSteerAngle = fMxAngle;
		m_fHorizontalMove = 0.0f;
		
		m_pTrnPhy = trnPhy;
		m_pController = pKart;
	}
	
	public void SetButtonDrift( Transform trnPhy, IKartObj pKart, float fMxAngle, float fSensitivity )
	{
		m_fSteerSensitivity = fSensitivity;
		m_fAnglevelocity = 4.8f;
		m_fMaxSteerAngle = fMxAngle;
		m_fHorizontalMove = 0.0f;
		
		m_pTrnPhy = trnPhy;
		m_pController = pKart;
	}
	public void SetGravityDrift( Transform trnPhy, IKartObj pKart, float fMxAngle, float fSensitivity )
	{
		m_fSteerSensitivity = fSensitivity;
		m_fAnglevelocity = 4.2f;
		m_fMaxSteerAngle = fMxAngle;
		m_fHorizontalMove = 0.0f;
		
		m_pTrnPhy = trnPhy;
		m_pController = pKart;
	}
};

// ステア制御の基底クラス
public class SteerCtrl
{
	// ステアモード-通常
	public const int nArgIndexNormal = 0;

	// ステアモード-ドリフト
	public const int nArgIndexDrift = 1;

	// 基準速度
	public const float g_fBaseSpeed = 30f;

	// phy->modの足の接触面のアライメントのための高さオフセットを追加
	public static readonly Vector3 g_vPhy2ModAddPos = new Vector3(0.0f, 0.06f, 0.0f);
	/// <summary>
	/// Trial yaws of 7.5 degrees, used to test whether turning to one side widens the angle to the
	/// road.
	/// </summary>
	protected static readonly Quaternion g_qRotRight = Quaternion.Euler(0.0f, 7.5f, 0.0f);
	protected static readonly Quaternion g_qRotLeft = Quaternion.Euler(0.0f, -7.5f, 0.0f);

	// オブジェクトのZ-X平面上に投影の角度（2Dベクトル）を取得します。
	public static float degreeZX( ref Vector3 a,ref Vector3 b )
	{
		// The y components are dropped, and Vector2.Angle is unsigned, so the result is 0 to 180
		// degrees.
		return Vector2.Angle( new Vector2(a.x,a.z),new Vector2(b.x,b.z) );
	}
	
	// ステアの制限判定
	public static bool restrictSteer( ref Quaternion addRot,float fMaxSteerAngle, Transform trnPhy, IKartObj pController )
	{
		// Returns true when the kart already faces more than fMaxSteerAngle away from the waypoint
		// direction and applying addRot would widen that angle.
		RoadInfo.WPInfo info= pController.getCurrentWayPt();
		Vector3 dirKart= trnPhy.forward;
		Vector3 dirRoad= info.direction;

		// Unsigned, 0 to 180.
		float fAngKart= Vector2.Angle( new Vector2(dirKart.x,dirKart.z),new Vector2(dirRoad.x,dirRoad.z) );
		if( fAngKart > fMaxSteerAngle  )
		{
			// 回転後に角度が広がるならば制限の方向です。
			Vector3 dirRot= addRot * dirKart;
			float fAngRot= Vector2.Angle( new Vector2( dirRot.x, dirRot.z ), new Vector2( dirRoad.x, dirRoad.z ) );
			if( fAngRot > fAngKart )
			{
				return true;
			}
		}
		else if( fAngKart < -fMaxSteerAngle )
		{
			// 回転後に角度が減少するならば制限の方向です。
			Vector3 dirRot = addRot*dirKart;
			float fAngRot = Vector2.Angle( new Vector2(dirRot.x,dirRot.z), new Vector2(dirRoad.x,dirRoad.z) );
			if( fAngRot < fAngKart )
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// PhyXの加工位置パラメータ：
	/// </summary>
	/// <param name="arg">パラメータ</param>
	/// <param name="velocity">管理者の速度</param>
	/// <param name="fSteer">	ステアリング入力パラメータ</param>
	/// <param name="bDrift">ドリフト入力がある</param>
	public virtual void MovePhy( SteerArg[] arg,ref Vector3 velocity,float fSteer,bool bDrift )
	{
		
	}
	
	/// <summary>
	/// Modの加工位置パラメータ
	/// </summary>
	/// <param name="arg">パラメータ</param>
	/// <param name="velocity">管理者の速度</param>
	/// <param name="trnMod">車モデル</param>
	/// <param name="fSteer">ステアリング入力パラメータ</param>
	/// <param name="addRot">車モデルに加えた回転</param>
	public virtual void UpdateMod( SteerArg[] arg,ref Vector3 velocity,Transform trnMod,float fSteer, out Quaternion addRot )
	{
		// An out parameter must be assigned, so the base version reports no extra rotation.
		addRot= Quaternion.identity;
	}
	/// <summary>
	/// Resets per-kart steering state; only the AI controller overrides it.
	/// </summary>
	public virtual void ClearState()
	{
	}
}


// 通常の運転モジュールおよびボタンのドリフト
public class ButtonSteerCtrl : SteerCtrl
{
	// 中央に行くに時間修正子
	protected float m_fLerpCenterTm;
	
	// ドリフトステアリングパラメータのアキュムレータの修正
	protected float m_fAccumulateSteer;
	
	// ドリフトモード
	protected SkidState m_nSkidState;
	
	// ドリフト角度（ビジュアル）
	protected float m_fVisioDriftAngle;

	/// <summary>
	/// drift開始する
	/// </summary>
	/// <param name="fSteer">ステアリング入力パラメータ</param>
	/// <param name="arg">parameter</param>
	protected void beginDrift( float fSteer, ref SteerArg arg )
	{
		// The sign of the steer input sets the drift side once, when the drift starts; a steer of
		// exactly 0 would count as right.
		if(fSteer<0.0f)
		{
			m_nSkidState= SkidState.SKID_ACCUMULATE_LEFT;
		}
		else
		{
			m_nSkidState= SkidState.SKID_ACCUMULATE_RIGHT;
		}
		// The state is set before the hook runs, so the hook runs after the kart has entered the
		// drift.
		if( arg.m_pfnBeginDrift!=null)
		{
			arg.m_pfnBeginDrift( fSteer, ref arg );
		}
		// The visual drift yaw restarts from 0 for each drift.
		m_fVisioDriftAngle= 0.0f;
	}
	
	/// <summary>
	/// drift終了
	/// </summary>
	/// <param name="fSteer">ステアリング入力パラメータ</param>
	/// <param name="arg">parameter</param>
	protected void endDrift( float fSteer, ref SteerArg arg )
	{
		m_nSkidState= SkidState.SKID_NONE;
		if( arg.m_pfnEndDrift!=null )
		{
			arg.m_pfnEndDrift( fSteer, ref arg );
		}
	}

	/// <summary>
	/// ドリフトの間には、ドリフト状態を記録します
	/// </summary>
	/// <param name="fSteer">ステアリング入力パラメータ</param>
	/// <param name="arg">パラメータ</param>
	protected void accumulateDrift( float fSteer, ref SteerArg arg )
	{
		if( arg.m_pfnAccumulateDrift!=null )
		{
			arg.m_pfnAccumulateDrift( fSteer, ref arg );
		}
		if(fSteer<0.0f)
		{
			// Eases 5% of the way toward ±30 degrees on each call: from 0 it goes to 1.5, then
			// 2.925.
			m_fVisioDriftAngle= Mathf.Lerp( m_fVisioDriftAngle,-30f,0.05f );
		}
		else if( fSteer>0.0f )
		{
			m_fVisioDriftAngle= Mathf.Lerp( m_fVisioDriftAngle, 30f,0.05f );
		}
	}

	/// <summary>
	/// ブレーキ
	/// </summary>
	/// <param name="arg">パラメータ</param>
	protected void onBrake( ref SteerArg arg )
	{
		
	}
	
	/// <summary>
	/// スキッド状態の調整 
	/// </summary>
	/// <param name="arg">パラメータ</param>
	/// <param name="fSteer">ステアリング入力パラメータ</param>
	/// <param name="bDrift">ドリフト入力がある</param>
	protected void updateSkidState( SteerArg[] arg,float fSteer,bool bDrift )
	{
		// A drift starts only when drift input and nonzero steer come in the same call. It ends as
		// soon as either is released. Reversing the steer mid-drift keeps the drift going.
		switch( m_nSkidState )
		{
		case SkidState.SKID_NONE:
		{
			if( bDrift )
			{
				if( fSteer!=0 )
				{
					beginDrift( fSteer, ref arg[ nArgIndexDrift ] );
				}
				else
				{
					onBrake( ref arg[ nArgIndexNormal ] );
				}
			}
			break;
		}
		case SkidState.SKID_ACCUMULATE_LEFT:
		{
			if( fSteer==0.0f || !bDrift)
			{
				// ドリフト状態を終了する
				endDrift( fSteer, ref arg[nArgIndexDrift] );
			}
			else
			{
				accumulateDrift( fSteer, ref arg[nArgIndexDrift] );
			}
			break;
		}
		case SkidState.SKID_ACCUMULATE_RIGHT:
		{
			if( fSteer==0.0f|| !bDrift )
			{
				endDrift( fSteer, ref arg[nArgIndexDrift] );
			}
			else
			{
				accumulateDrift( fSteer, ref arg[nArgIndexDrift] );
			}
			break;
		}
		default:
			break;
		}
	}
	
	/// <summary>
	/// PhyXの加工位置パラメータ
	/// </summary>
	/// <param name="arg">パラメータ</param>
	/// <param name="velocity">管理者の速度</param>
	/// <param name="fSteer">ステアリング入力パラメータ</param>
	/// <param name="bDrift">ドリフト入力がある</param>
	public override void MovePhy( SteerArg[] arg,ref Vector3 velocity,float fSteer,bool bDrift )
	{
		// The state updates first, so the tuning chosen below already matches this frame's state;
		// on the frame a drift ends, the normal set is used.
		updateSkidState( arg,fSteer,bDrift );
		if( m_nSkidState!=SkidState.SKID_NONE )
		{
			// ドリフトに入る
			moveNormal( ref arg[nArgIndexDrift],ref velocity,fSteer );
		}
		else
		{
			moveNormal( ref arg[nArgIndexNormal],ref velocity,fSteer );
		}
	}
	
	/// <summary>
	/// 車モデルを更新する
	/// </summary>
	/// <param name="arg"></param>
	/// <param name="velocity"></param>
	/// <param name="trnMod"></param>
	/// <param name="fSteer"></param>
	/// <param name="addRot"></param>
	public override void UpdateMod( SteerArg[] arg,ref Vector3 velocity,Transform trnMod,float fSteer, out Quaternion addRot )	
	{
		// The visual yaw keeps its value during a drift and decays only outside one.
		if( m_nSkidState!=SkidState.SKID_NONE )
		{
			updateMod ( ref arg[nArgIndexDrift],ref velocity,trnMod,fSteer );
		}
		else
		{
			updateMod( ref arg[nArgIndexNormal],ref velocity,trnMod,fSteer );

			if( m_fVisioDriftAngle!=0.0f )
			{
				// Each call moves 20% toward 0 (30, 24, 19.2, …) and snaps to 0 inside ±0.001, so
				// the yaw stops at exactly 0.
				if(	m_fVisioDriftAngle > -0.001f && m_fVisioDriftAngle < 0.001f )
				{
					m_fVisioDriftAngle= 0.0f;
				}
				else
				{
					m_fVisioDriftAngle= Mathf.Lerp( m_fVisioDriftAngle, 0.0f, 0.2f );
				}
			}
		}

		// updateMod has just rebuilt the model rotation from the physics transform, so this yaw is
		// added once per frame rather than compounding.
		addRot= Quaternion.Euler(0.0f,m_fVisioDriftAngle,0.0f);
		trnMod.rotation *= addRot;
	}
	
	/// <summary>
	/// ボタン運転状態の処理
	/// </summary>
	/// <param name="arg">パラメータ</param>
	/// <param name="velocity">管理者の速度</param>
	/// <param name="fSteer">ステアリング入力パラメータ</param>
	protected void moveNormal( ref SteerArg arg,ref Vector3 velocity,float fSteer )
	{
		RoadInfo.WPInfo info= arg.m_pController.getCurrentWayPt();

		// Speed ratio to the base speed of 30: velocity.z 45 gives 1.5, and a kart that is stopped
		// or reversing gets 0 or a negative value.
		float velOffset = velocity.z/g_fBaseSpeed;

		// ローカル座標系mod
		float fAccum= m_fAccumulateSteer*Mathf.Abs( m_fAccumulateSteer );
		// fAccum is the signed square of the accumulator from before this call's update (0.5 gives
		// 0.25, -0.5 gives -0.25), so camera roll and lateral velocity lag the input by one call.
		CameraController.g_pMainCamera.SetZRotation( fAccum );
		velocity.x= fAccum*arg.m_fHorizontalMove;

		// The waypoint angleY is added to the steer, a tenth at a time, with a positive angleY
		// making steering stronger on either side and a negative one weaker. The accumulator grows
		// by 5% of the input each call, clamped to ±1, so full input takes 20 calls to go from 0
		// to 1.
		if(fSteer<0.0f)
		{
			m_fAccumulateSteer += (fSteer*0.05f);
			if(m_fAccumulateSteer<-1.0f) m_fAccumulateSteer=-1.0f;
			// Arms the re-centering that runs after release, about ten calls at 0.05 each.
			m_fLerpCenterTm= 0.5f;

			// ドリフト応力のような動向を行うトラックを追加
			fSteer-= info.angleY*0.1f;
		}
		else if(fSteer>0.0f)
		{
			m_fAccumulateSteer += (fSteer*0.05f);
			if(m_fAccumulateSteer> 1.0f) m_fAccumulateSteer= 1.0f;
			m_fLerpCenterTm= 0.5f;

			// ドリフト応力のような動向を行うトラックを追加
			fSteer+= info.angleY*0.1f;
		}
		else
		{
			// アキュムレータを時間で中央へ
			m_fAccumulateSteer= Mathf.Lerp( m_fAccumulateSteer,0.0f,0.05f );			
			// With no input the accumulator eases 5% toward 0 per call and snaps to 0 below 0.05.
			if( m_fAccumulateSteer> -0.05f && m_fAccumulateSteer< 0.05f)
			{
				m_fAccumulateSteer= 0.0f;
			}
			if( m_fLerpCenterTm>0.0f )
			{
				m_fLerpCenterTm-= 0.05f;
				
				// トラックの方向と車体の正の方向間のアングルを減らす
				Vector3 dirDtctAngleRation = arg.m_pTrnPhy.InverseTransformDirection(info.direction);
				Vector3 dirDtctAngleNr = Vector3.forward;
				float fAngDtctAbs = SteerCtrl.degreeZX( ref dirDtctAngleRation,ref dirDtctAngleNr );

				if( dirDtctAngleRation.x > 0 )
				{
					arg.m_pTrnPhy.rotation = Quaternion.Lerp( arg.m_pTrnPhy.rotation, arg.m_pTrnPhy.rotation*Quaternion.Euler(0,fAngDtctAbs,0), 0.15f );
				}
				else if ( dirDtctAngleRation.x < 0 )
				{
					arg.m_pTrnPhy.rotation = Quaternion.Lerp( arg.m_pTrnPhy.rotation, arg.m_pTrnPhy.rotation*Quaternion.Euler(0,-fAngDtctAbs,0), 0.15f );
				}
			}
			// With no input, no steering rotation is applied.
			return;
		}

		// 速度に応じて回転速度を変える
		float fRotStep = fSteer * velOffset;

		// The allowed angle grows with speed but never shrinks: max 20 at velOffset 1.5 gives 30,
		// and at or below base speed it stays 20.
		float fMaxSteerAngle= arg.m_fMaxSteerAngle * Mathf.Clamp(velOffset,1f,1.85f);


		Vector3 dirKart= arg.m_pTrnPhy.forward;
		Vector3 dirRoad= info.direction;
		float fAngKart= degreeZX( ref dirKart,ref dirRoad );

		if(fSteer>0.0f)
		{
			Vector3 dirRot=  g_qRotRight*dirKart;
			float fAngRot= SteerCtrl.degreeZX( ref dirRot,ref dirRoad );
			// 回すと、アングルが大きくなる
			if( fAngRot > fAngKart )
			{
				// 最大角度に近いほど回転を弱める
				float fDelt = fMaxSteerAngle - fAngKart;
				// Turning away from the road is scaled by the fraction of the allowed angle still
				// left. With max 30 and a current angle of 15 the fraction is 0.5, and a turn rate
				// of 3.2 gives a factor of 3.2*0.5*0.225 = 0.36. At or past the limit the step
				// becomes 0. Turning back toward the road keeps the full steer*velOffset.
				if( fDelt < 0.0001f ) fDelt = 0.0f;
				fDelt /= fMaxSteerAngle;
				fRotStep *= (arg.m_fAnglevelocity * fDelt * 0.225f);
			}
		}
		else if( fSteer < 0.0f)
		{
			Vector3 dirRot=  g_qRotLeft*dirKart;
			float fAngRot= SteerCtrl.degreeZX( ref dirRot,ref dirRoad );
			// 回すと、アングルが大きくなる
			if( fAngRot > fAngKart )
			{
				// 最大角度に近いほど回転を弱める
				float fDelt = fMaxSteerAngle - fAngKart;
				if( fDelt < 0.0001f ) fDelt = 0.0f;
				fDelt /= fMaxSteerAngle;
				fRotStep *= (arg.m_fAnglevelocity * fDelt * 0.225f);
			}
		}

		// Sensitivity applies in every case, and the yaw is applied about the kart's own up axis.
		fRotStep *= arg.m_fSteerSensitivity;
		Quaternion qSteer=  Quaternion.Euler(0.0f,fRotStep,0.0f);
		arg.m_pTrnPhy.rotation *= qSteer;
	}

	
	/// <summary>
	/// modの加工位置
	/// </summary>
	/// <param name="arg"></param>
	/// <param name="velocity"></param>
	/// <param name="trnMod"></param>
	/// <param name="fSteer"></param>
	protected void updateMod( ref SteerArg arg, ref Vector3 velocity,Transform trnMod, float fSteer )
	{
		// The model copies the physics pose, raised by 0.06, then rolls about its local forward
		// axis around a rear pivot on the side of the lean. The roll is the signed square of the
		// accumulator times 3.5, so full lean gives ±3.5 degrees.
		if(m_fAccumulateSteer<0.0f)
		{
			trnMod.transform.rotation = arg.m_pTrnPhy.rotation;
			trnMod.transform.position = arg.m_pTrnPhy.position + SteerCtrl.g_vPhy2ModAddPos;
			trnMod.transform.RotateAround(trnMod.transform.TransformPoint(-0.5f,-0.5f,-0.75f),trnMod.transform.TransformDirection(0,0,1),m_fAccumulateSteer*-m_fAccumulateSteer*3.5f);
		}
		else if( m_fAccumulateSteer>0.0f)
		{
			trnMod.transform.rotation = arg.m_pTrnPhy.rotation;
			trnMod.transform.position = arg.m_pTrnPhy.position + SteerCtrl.g_vPhy2ModAddPos;
			trnMod.transform.RotateAround(trnMod.transform.TransformPoint(0.5f,-0.5f,-0.75f),trnMod.transform.TransformDirection(0,0,1),m_fAccumulateSteer*m_fAccumulateSteer*3.5f );
		}
		else
		{
			trnMod.transform.rotation = arg.m_pTrnPhy.rotation;
			trnMod.transform.position = arg.m_pTrnPhy.position + SteerCtrl.g_vPhy2ModAddPos;
		}
	}
}

// 傾き（重力センサー）によるステアリングとドリフト
public class GravitySteerCtrl : SteerCtrl
{
	// ドリフトモード
	protected SkidState m_nSkidState;
	
	// ドリフト角度（ビジュアル）
	protected float m_fVisioDriftAngle;
	
	
	/// <summary>
	/// ドリフト開始 
	/// </summary>
	/// <param name="fSteer">ステアリング入力パラメータ</param>
	/// <param name="arg">パラメータ</param>
	protected void beginDrift( float fSteer, ref SteerArg arg )
	{
		// Unlike the button version, this does not reset the visual yaw, so a new drift continues
		// from the current one.
		if(fSteer<0.0f)
		{
			m_nSkidState= SkidState.SKID_ACCUMULATE_LEFT;
		}
		else
		{
			m_nSkidState= SkidState.SKID_ACCUMULATE_RIGHT;
		}
		if( arg.m_pfnBeginDrift!=null )
		{
			arg.m_pfnBeginDrift( fSteer, ref arg );
		}
	}
	
	/// <summary>
	/// ドリフト終了
	/// </summary>
	/// <param name="fSteer">ステアリング入力パラメータ</param>
	/// <param name="arg">パラメータ</param>
	protected void endDrift( float fSteer, ref SteerArg arg )
	{
		m_nSkidState= SkidState.SKID_NONE;
		if( arg.m_pfnEndDrift!=null )
		{
			arg.m_pfnEndDrift(fSteer,ref arg);
		}
	}
	
	/// <summary>
	/// ドリフト状態を走っている間の記録
	/// </summary>
	/// <param name="fSteer">ステアリング入力パラメータ</param>
	/// <param name="arg">パラメータ</param>
	protected void accumulateDrift( float fSteer,ref SteerArg arg )
	{
		if( arg.m_pfnAccumulateDrift!=null )
		{
			arg.m_pfnAccumulateDrift(fSteer,ref arg);
		}
		// Eases 15% toward 32 times the current tilt, so the yaw follows how far the device is
		// tilted: a steer of 0.5 aims at 16 degrees.
		m_fVisioDriftAngle= Mathf.Lerp(m_fVisioDriftAngle,fSteer*32f,0.15f );
	}
	
	/// <summary>
	/// ブレーキ
	/// </summary>
	/// <param name="arg">パラメータ</param>
	protected void onBrake(ref SteerArg arg)
	{
		
	}
	
	/// <summary>
	/// ドリフト状態の調整
	/// </summary>
	/// <param name="arg">パラメータ</param>
	/// <param name="fSteer"></param>
	/// <param name="bDrift"></param>
	protected void updateSkidState( SteerArg[] arg,float fSteer,bool bDrift )
	{
		// A drift ends only when the steer crosses to the opposite side. Releasing the drift input
		// or holding the device level keeps it going.
		switch( m_nSkidState )
		{
		case SkidState.SKID_NONE:
		{
			if( bDrift )
			{
				if( fSteer!=0 )
				{
					beginDrift( fSteer, ref arg[nArgIndexDrift] );
				}
				else
				{
					onBrake( ref arg[nArgIndexNormal] );
				}
			}
			break;
		}
		case SkidState.SKID_ACCUMULATE_LEFT:
		{
			if( fSteer > 0.0f )
			{
				endDrift( fSteer, ref arg[nArgIndexDrift] );
			}
			else
			{
				accumulateDrift( fSteer,ref arg[nArgIndexDrift] );
			}
			break;
		}
		case SkidState.SKID_ACCUMULATE_RIGHT:
		{
			if( fSteer<0.0f)
			{
				endDrift( fSteer, ref arg[nArgIndexDrift] );
			}
			else
			{
				accumulateDrift( fSteer, ref arg[nArgIndexDrift] );
			}
			break;
		}
		default:
			break;
		}
	}
	 
	/// <summary>
	/// PhyX位置パラメータ
	/// </summary>
	/// <param name="arg"></param>
	/// <param name="velocity"></param>
	/// <param name="fSteer"></param>
	/// <param name="bDrift"></param>
	public override void MovePhy( SteerArg[] arg,ref Vector3 velocity,float fSteer,bool bDrift )
	{
		// As in the button controller, the state is updated before the tuning set is chosen.
		updateSkidState( arg,fSteer,bDrift);
		if( m_nSkidState!=SkidState.SKID_NONE )
		{
			// ドリフト用パラメータで移動
			movePhy( ref arg[nArgIndexDrift],ref velocity,fSteer );
		}
		else
		{
			movePhy( ref arg[nArgIndexNormal],ref velocity,fSteer );
		}
	}
	
	/// <summary>
	/// modを更新する
	/// </summary>
	/// <param name="arg"></param>
	/// <param name="velocity"></param>
	/// <param name="trnMod"></param>
	/// <param name="fSteer"></param>
	/// <param name="addRot"></param>
	public override void UpdateMod( SteerArg[] arg,ref Vector3 velocity,Transform trnMod,float fSteer, out Quaternion addRot )
	{
		// The visual yaw decays by the same 20% steps and snap as in the button controller.
		if( m_nSkidState!=SkidState.SKID_NONE )
		{
			// ドリフト中のモデル更新
			updateMod ( ref arg[nArgIndexDrift],ref velocity,trnMod,fSteer );
		}
		else
		{
			// 通常モードのモデル更新
			updateMod( ref arg[nArgIndexNormal],ref velocity,trnMod,fSteer );

			// 視覚的なドリフト角度を戻す
			if( m_fVisioDriftAngle!=0.0f)
			{
				if( m_fVisioDriftAngle > -0.001f && m_fVisioDriftAngle < 0.001f )
				{
					m_fVisioDriftAngle= 0.0f;
				}
				else
				{
					// ドリフト角度を小さくする
					m_fVisioDriftAngle= Mathf.Lerp( m_fVisioDriftAngle,0.0f,0.2f);
				}
			}
		}
		addRot= Quaternion.Euler(0.0f,m_fVisioDriftAngle,0.0f);
		trnMod.rotation *= addRot;
	}
	
	

	// Phyの位置
	protected void movePhy( ref SteerArg arg, ref Vector3 velocity, float fSteer )
	{
		// 30 is the same value as g_fBaseSpeed.
		float velOffset = velocity.z/30f;

		float fMaxSteerAngle= arg.m_fMaxSteerAngle * Mathf.Clamp(velOffset,1f,1.85f);
		
		// Uses the signed square of the current steer directly rather than an accumulator, and the
		// camera roll is 8 times that: full tilt gives 8.
		float fAccum= fSteer*Mathf.Abs(fSteer);
		CameraController.g_pMainCamera.SetZRotation( fAccum*8f );

		velocity.x= fAccum*arg.m_fHorizontalMove;

		// With no steer, no rotation and no re-centering are applied.
		if(fSteer==0.0f)
		{
			return;
		}

		RoadInfo.WPInfo info= arg.m_pController.getCurrentWayPt();

		// kartの方向ベクトルと道路のdirectionベクトル
		Vector3 dirKart= arg.m_pTrnPhy.forward;
		Vector3 dirRoad= info.direction;
		float fAngKart= SteerCtrl.degreeZX(ref dirKart,ref dirRoad );

		float fStepAngle;
		if(fSteer>0.0f)
		{
			Vector3 dirRot=  g_qRotRight*dirKart;
			float fAngRot= SteerCtrl.degreeZX(ref dirRot,ref dirRoad );
			// 回すと、アングルが大きくなる
			if( fAngRot > fAngKart )
			{
				// 最大角度に近いほど回転を弱める
				float fDelt = fMaxSteerAngle - fAngKart;
				if( fDelt < 0.0001f ) fDelt = 0.0f;
				fDelt /= fMaxSteerAngle;
				// Turning away from the road is scaled by the fraction of the allowed angle still
				// left, reaching 0 at the limit.
				fStepAngle = fSteer * fDelt;
			}
			else
			{
				// Turning back toward the road uses the full steer value.
				fStepAngle= fSteer;
			}
		}
		else if( fSteer < 0.0f)
		{
			Vector3 dirRot=  g_qRotLeft*dirKart;
			float fAngRot= SteerCtrl.degreeZX(ref dirRot,ref dirRoad );
			// 回すと、アングルが大きくなる
			if( fAngRot > fAngKart )
			{
				// 最大角度に近いほど回転を弱める
				float fDelt = fMaxSteerAngle - fAngKart;
				if( fDelt < 0.0001f ) fDelt = 0.0f;
				fDelt /= fMaxSteerAngle;
				fStepAngle = fSteer * fDelt;
			}
			else
			{
				fStepAngle= fSteer;
			}
		}
		else
		{
			fStepAngle= fSteer;
		}


		// Turn rate and speed apply in both directions: steer 0.5 at base speed with rate 2.8 and
		// sensitivity 1 gives 1.4 degrees per call.
		fStepAngle *= velOffset * arg.m_fAnglevelocity;
		fStepAngle *= arg.m_fSteerSensitivity;
		Quaternion qAdd= Quaternion.Euler(0.0f,fStepAngle,0.0f);
		arg.m_pTrnPhy.rotation *= qAdd;
	}
	
	/// <summary>
	/// modの加工位置
	/// </summary>
	/// <param name="arg"></param>
	/// <param name="velocity"></param>
	/// <param name="trnMod"></param>
	/// <param name="fSteer"></param>
	protected void updateMod( ref SteerArg arg, ref Vector3 velocity,Transform trnMod, float fSteer )
	{
		if(fSteer<0.0f)
		{
			trnMod.transform.rotation = arg.m_pTrnPhy.rotation;
			trnMod.transform.position = arg.m_pTrnPhy.position + SteerCtrl.g_vPhy2ModAddPos;
			// The roll follows the current tilt, squared with its sign kept, times 12: full tilt
			// gives ±12 degrees.
			trnMod.transform.RotateAround(trnMod.transform.TransformPoint(-0.5f,-0.5f,-0.75f),trnMod.transform.TransformDirection(0,0,1),fSteer*-fSteer*12f );
		}
		else if(fSteer>0.0f)
		{
			trnMod.transform.rotation = arg.m_pTrnPhy.rotation;
			trnMod.transform.position = arg.m_pTrnPhy.position + SteerCtrl.g_vPhy2ModAddPos;
			trnMod.transform.RotateAround(trnMod.transform.TransformPoint(0.5f,-0.5f,-0.75f),trnMod.transform.TransformDirection(0,0,1),fSteer*fSteer*12f );
		}
		else
		{
			trnMod.transform.rotation = arg.m_pTrnPhy.rotation;
			trnMod.transform.position = arg.m_pTrnPhy.position + SteerCtrl.g_vPhy2ModAddPos;
		}
	}
}


// AI用ステアリングモジュール
public class AISteerCtrl : SteerCtrl
{
	// ステアリングの蓄積値（モデルの傾きに使用）
	protected float m_fAccumulateSteer;
	
	/// <summary>
	/// Steer and drift inputs are ignored; the AI always uses tuning set 0.
	/// </summary>
	public override void MovePhy( SteerArg[] arg,ref Vector3 velocity,float fSteer,bool bDrift )
	{
		moveNormal(ref arg[0],ref velocity,fSteer );
	}
	
	/// <summary>
	/// No visual drift yaw is applied to AI models.
	/// </summary>
	public override void UpdateMod( SteerArg[] arg,ref Vector3 velocity,Transform trnMod,float fSteer, out Quaternion addRot )	
	{
		updateModNormal( ref arg[0],ref velocity,trnMod,fSteer );
		addRot= Quaternion.identity;
	}
	
	/// <summary>
	/// Clears the accumulated lean.
	/// </summary>
	public override void ClearState()
	{
		m_fAccumulateSteer= 0.0f;
	}
	
	/// <summary>
	/// BOT運転状態の処理
	/// </summary>
	/// <param name="arg">パラメータ</param>
	/// <param name="velocity">管理者の速度</param>
	/// <param name="fSteer">ステアリング入力パラメータ</param>
	protected void moveNormal( ref SteerArg arg,ref Vector3 velocity,float fSteer )
	{
		RoadInfo.WPInfo info= arg.m_pController.getCurrentWayPt();
		{
			// Turns roughly 40% of the remaining gap toward the waypoint direction each call, on
			// the side given by the sign of local x.
			Vector3 dirDtctAngleRation = arg.m_pTrnPhy.InverseTransformDirection(info.direction);
			Vector3 dirDtctAngleNr = Vector3.forward;

			float fAngDtctAbs = SteerCtrl.degreeZX( ref dirDtctAngleRation,ref dirDtctAngleNr );

			if( dirDtctAngleRation.x > 0 )
			{
				arg.m_pTrnPhy.rotation = Quaternion.Lerp( arg.m_pTrnPhy.rotation, arg.m_pTrnPhy.rotation*Quaternion.Euler(0,fAngDtctAbs,0),0.4f );

				// 蓄積パラメータが右揺動値をレコードです。
				m_fAccumulateSteer += 0.05f;
				// The lean moves 0.05 per call toward the turning side and is clamped at ±1. When
				// the road is exactly ahead (x is 0) it keeps its value.
				if( m_fAccumulateSteer >0.99f )
				{
					m_fAccumulateSteer = 1.0f;
				}
			}
			else if ( dirDtctAngleRation.x < 0 )
			{
				arg.m_pTrnPhy.rotation = Quaternion.Lerp( arg.m_pTrnPhy.rotation, arg.m_pTrnPhy.rotation*Quaternion.Euler(0,-fAngDtctAbs,0),0.4f );

				// 蓄積パラメータが左揺動値をレコードです。
				m_fAccumulateSteer -= 0.05f;
				
				if( m_fAccumulateSteer < -0.99f )
				{
					m_fAccumulateSteer = -1.0f;
				}
			}
		}
	}	
	
	/// <summary>
	/// Rolls the model by the signed square of the lean times 2.5, so full lean gives ±2.5 degrees.
	/// </summary>
	protected void updateModNormal( ref SteerArg arg,ref Vector3 velocity,Transform trnMod,float fSteer )
	{
		// 蓄積値に応じて車モデルを傾ける
		if( m_fAccumulateSteer < 0)
		{
			trnMod.transform.rotation = arg.m_pTrnPhy.rotation;
			trnMod.transform.position = arg.m_pTrnPhy.position + SteerCtrl.g_vPhy2ModAddPos;
			trnMod.transform.RotateAround(trnMod.transform.TransformPoint(-0.5f,-0.5f,-0.75f),trnMod.transform.TransformDirection(0,0,1),m_fAccumulateSteer*-m_fAccumulateSteer*2.5f );
		}
		else if( m_fAccumulateSteer > 0 )
		{
			trnMod.transform.rotation = arg.m_pTrnPhy.rotation;
			trnMod.transform.position = arg.m_pTrnPhy.position + SteerCtrl.g_vPhy2ModAddPos;
			trnMod.transform.RotateAround(trnMod.transform.TransformPoint(0.5f,-0.5f,-0.75f),trnMod.transform.TransformDirection(0,0,1),m_fAccumulateSteer*m_fAccumulateSteer*2.5f);
		}
		else
		{
			trnMod.transform.rotation = arg.m_pTrnPhy.rotation;
			trnMod.transform.position = arg.m_pTrnPhy.position + SteerCtrl.g_vPhy2ModAddPos;
		}
	}

}
