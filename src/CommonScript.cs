/*
 * Static helpers shared by bullets, enemies and UI. They look up scene objects by tag, compute
 * play-area bounds and aimed velocities, gate firing and hits by vertical position, map letters to
 * sprite indices, and look up stage bonuses. CheckShot and CheckEnemyHit depend on
 * GetGameAreaEage, and the bullet spawners combine GetPlayerObject with GetSearchVelocity.
 */
using UnityEngine;

public static class CommonScript {

////////
	public static GameController GetGameController() {
		// Each controller getter returns the component on the first object with the matching tag,
		// or null when no object has that tag.
		GameController GameCtl = null;
		GameObject[] constantGameObject = GameObject.FindGameObjectsWithTag( "GameController" );
		if( constantGameObject.Length > 0 ) {
			GameCtl = constantGameObject[0].GetComponent<GameController>();
		}
		return GameCtl;
	}

////////
	public static FadeController GetFadeController() {
		FadeController FadeCtl = null;
		GameObject[] constantGameObject = GameObject.FindGameObjectsWithTag( "FadeController" );
		if( constantGameObject.Length > 0 ) {
			FadeCtl = constantGameObject[0].GetComponent<FadeController>();
		}
		return FadeCtl;
	}

////////
	public static PauseController GetPauseController() {
		PauseController PauseCtl = null;
		GameObject[] constantGameObject = GameObject.FindGameObjectsWithTag( "PauseController" );
		if( constantGameObject.Length > 0 ) {
			PauseCtl = constantGameObject[0].GetComponent<PauseController>();
		}
		return PauseCtl;
	}

////////
	public static BGMController GetBGMController() {
		BGMController BGMCtl = null;
		GameObject[] constantGameObject = GameObject.FindGameObjectsWithTag( "BGMController" );
		if( constantGameObject.Length > 0 ) {
			BGMCtl = constantGameObject[0].GetComponent<BGMController>();
		}
		return BGMCtl;
	}

////////
	public static GameObject[] GetPlayerObject() {
		// Returns an array of length 0 or 1, so callers test Length before reading element 0.
		GameObject[] ReturnPlayer = new GameObject[0];
		GameObject[] cPlayerObj = new GameObject[1];
		int PlayerCnt = 0;
		
		GameObject[] constantGameObject = GameObject.FindGameObjectsWithTag( "Player" );
		if( constantGameObject.Length > 0 ) {
			// Among objects tagged Player, only one named Player_thiko counts, and the loop stops
			// at the first match.
			for( int i=0; i<constantGameObject.Length && PlayerCnt<1; i++ ) {
				if( constantGameObject[i].name == "Player_thiko" ) {
					cPlayerObj[PlayerCnt] = constantGameObject[i];
					PlayerCnt++;
				}
			}
		}
		if( PlayerCnt > 0 ) {
			ReturnPlayer = new GameObject[PlayerCnt];
			for( int i=0; i<PlayerCnt; i++ ) {
				ReturnPlayer[i] = cPlayerObj[i];
			}
		}
		return ReturnPlayer;
	}
	
////////	
	public static Vector2[] GetGameAreaEage() {
		Vector2[] EndPoint = new Vector2[2];
		
		GameObject[] constantGameObject = GameObject.FindGameObjectsWithTag( "MoveArea" );
		if( constantGameObject.Length > 0 ) {
			// The bounds come from the MoveArea object's position and its box size: position (0,0)
			// with size (6,10) gives (-3,-5) and (3,5). With no MoveArea, both corners stay at
			// (0,0).
			Vector2 CalcPos = constantGameObject[0].transform.position;
			Vector2 CalcSize = constantGameObject[0].GetComponent<BoxCollider2D>().size;
			//左下端
			EndPoint[0].x = CalcPos.x - (CalcSize.x/2.0f);
			EndPoint[0].y = CalcPos.y - (CalcSize.y/2.0f);
			//右上端
			EndPoint[1].x = CalcPos.x + (CalcSize.x/2.0f);
			EndPoint[1].y = CalcPos.y + (CalcSize.y/2.0f);
		}

		return EndPoint;
	}

////////
	public static Vector2 GetSearchVelocity( Vector3 SelfObjVec3, Vector3 TargetObjVec3, float SelfObjSpeed, float DiffDeg ) {
		Vector2 NewVelocity;
		float fCalcDeg = 0.0f;
		Vector2 TargetPos = TargetObjVec3;
		Vector2 SelfPos = SelfObjVec3;
		float fDiffX = (TargetPos.x-SelfPos.x);
		float fDiffY = (TargetPos.y-SelfPos.y);
		// The angle to the target plus DiffDeg sets the direction, and SelfObjSpeed sets the
		// length. With the target due right and DiffDeg 90, the result is (0, speed). Equal
		// positions give Atan2(0,0) = 0, so the shot heads along +x turned by DiffDeg. The z
		// components are dropped.
		fCalcDeg = Mathf.Atan2(fDiffY,fDiffX)*Mathf.Rad2Deg;
		fCalcDeg = fCalcDeg + DiffDeg;
		NewVelocity.x = Mathf.Cos( Mathf.Deg2Rad*fCalcDeg ) * SelfObjSpeed;
		NewVelocity.y = Mathf.Sin( Mathf.Deg2Rad*fCalcDeg ) * SelfObjSpeed;
		return NewVelocity;
	}
	
	/// <summary>
	/// This overload does the same thing using the two objects' current transform positions.
	/// </summary>
	public static Vector2 GetSearchVelocity( GameObject SelfObj, GameObject TargetObj, float SelfObjSpeed, float DiffDeg ) {
		Vector2 NewVelocity;
		float fCalcDeg = 0.0f;
		Vector2 TargetPos = TargetObj.transform.position;
		Vector2 SelfPos = SelfObj.transform.position;
		float fDiffX = (TargetPos.x-SelfPos.x);
		float fDiffY = (TargetPos.y-SelfPos.y);
		fCalcDeg = Mathf.Atan2(fDiffY,fDiffX)*Mathf.Rad2Deg;
		fCalcDeg = fCalcDeg + DiffDeg;
		NewVelocity.x = Mathf.Cos( Mathf.Deg2Rad*fCalcDeg ) * SelfObjSpeed;
		NewVelocity.y = Mathf.Sin( Mathf.Deg2Rad*fCalcDeg ) * SelfObjSpeed;
		return NewVelocity;
	}
	
////////　弾の撃発制限機能（指定以上下に移動した弾は撃たない）
	public static bool CheckShot( Vector3 ShotObjVec3 ) {
		bool bIsShot = true;
		Vector2[] MyEndPoint = CommonScript.GetGameAreaEage();
		Vector2 EndPoint0 = MyEndPoint[0];
		Vector2 EndPoint1 = MyEndPoint[1];
		
		//画面高さ　－　[(画面高さ量)X（75/100)]
		float fSetShotTermH = (EndPoint1.y-((EndPoint1.y-EndPoint0.y)*75.0f/100.0f));
		
		// The threshold is top minus 75% of the height, so shots below it are refused. For y from
		// -5 to 5 the cutoff is -2.5. Points outside the area are refused too, while its edges
		// count as inside. With no MoveArea only (0,0) passes.
		if( (ShotObjVec3.x<EndPoint0.x) || (EndPoint1.x<ShotObjVec3.x) ) {
			bIsShot = false;
		} else if( (ShotObjVec3.y<EndPoint0.y) || (EndPoint1.y<ShotObjVec3.y) ) {
			bIsShot = false;
		} else if(fSetShotTermH > ShotObjVec3.y) {
			bIsShot = false;
		}
		return bIsShot;
	}

////////　敵の攻撃受付機能（指定以上上に移動した敵や弾は無効にする。当たり判定なし）
	public static bool CheckEnemyHit( Vector3 EnemyObjVec3 ) {
		bool bIsHit = true;
		Vector2[] MyEndPoint = CommonScript.GetGameAreaEage();
		Vector2 EndPoint0 = MyEndPoint[0];
		Vector2 EndPoint1 = MyEndPoint[1];
		
		//画面高さ　－　[(画面高さ量)X（0.5/10)]
		float fSetShotTermH = (EndPoint1.y-((EndPoint1.y-EndPoint0.y)*0.5f/10.0f));
		
		if( (EnemyObjVec3.x<EndPoint0.x) || (EndPoint1.x<EnemyObjVec3.x) ) {
			bIsHit = false;
		} else if( (EnemyObjVec3.y<EndPoint0.y) || (EndPoint1.y<EnemyObjVec3.y) ) {
			bIsHit = false;
		} else if(fSetShotTermH < EnemyObjVec3.y) {
			bIsHit = false;
		}
		return bIsHit;
	}

////////　対象への方向を見る
	public static void LookAt2D( GameObject SetObj, GameObject target ) {
		Vector3 v = target.transform.position - SetObj.transform.position;
		float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
		Quaternion quaternion ;
		quaternion = new Quaternion() ;
		// Rotating by the angle minus 180 makes the object's local -x axis point at the target and
		// +x point away from it.
		quaternion.eulerAngles = new Vector3(0, 0, angle - 180) ;
		SetObj.transform.rotation = quaternion ;
	}

////////
	public static int ConvertCharToNo( char c ) {
		// 'A' to 'Z' map to 0 to 25 and '.' maps to 26. Every other character returns 0, the same
		// as 'A'.
		int iNum = 0;
		if( ('A'<=c) && (c<='Z') ) {
			iNum = (c - 65);		//Aが０となるように
		} else if( c=='.' ) {
			iNum = (26);
		}
		return iNum;
	}

////////
	public static char ConvertNoToChar( int no ) {
		// Reverses ConvertCharToNo: 26 gives '.', and any other value is offset from 'A', so 2
		// gives 'C'.
		char cRet;
		if( no == 26 ) {
			cRet = '.';
		} else {
			cRet = (char)(no+65);		//Aが０となるように
		}
		return cRet;
	}

////////
	public static Sprite GetSpriteAlphabet( int iSelectNum ) {
		// Every call loads all assets under Char/alphabet and returns the one named alphabet_N. If
		// none matches, the empty Sprite made first is returned.
		Sprite ReturnSprite = new Sprite();
		Object[] loadObject = Resources.LoadAll("Char/alphabet");
		int Length = loadObject.Length;
		for( int i=0; i<Length; i++ ) {
			string spriteName = string.Format( "alphabet_{0}", iSelectNum );
			if( loadObject[i].name == spriteName ) {
				ReturnSprite = loadObject[i] as Sprite;
				break;
			}
		}
		return ReturnSprite;
	}

////////
	public static Sprite GetSpriteNumber( int iNum ) {
		// Works like GetSpriteAlphabet, but searches Char/status for status_N.
		Sprite ReturnSprite = new Sprite();
		Object[] loadObject = Resources.LoadAll("Char/status");
		int Length = loadObject.Length;
		for( int i=0; i<Length; i++ ) {
			string spriteName = string.Format( "status_{0}", iNum );
			if( loadObject[i].name == spriteName ) {
				ReturnSprite = loadObject[i] as Sprite;
				break;
			}
		}
		return ReturnSprite;
	}
		
	/// <summary>
	/// Stages 1 to 5 give 10000 × stage, stage 6 gives 100000, and any other number gives 0.
	/// </summary>
	public static long GetResultStageBonusPoint(int nStageNum) {
		long lAddPoint = 0;
		switch (nStageNum) {
		case 1:
			lAddPoint = 10000;
			break;
		case 2:
			lAddPoint = 20000;
			break;
		case 3:
			lAddPoint = 30000;
			break;
		case 4:
			lAddPoint = 40000;
			break;
		case 5:
			lAddPoint = 50000;
			break;
		case 6:
			lAddPoint = 100000;
			break;
		}
		
		return lAddPoint;
	}
}
