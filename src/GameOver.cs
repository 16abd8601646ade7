using UnityEngine;

public class GameOver : MonoBehaviour {

	private GameController GameCtrl;


	//************************************************************
	//! ‰Šú‰»
	//! @brief ‰Šú‰»
	//! @param   	‚È‚µ
	//! @return   	‚È‚µ
	//************************************************************
	void Start () {
		GameCtrl = CommonScript.GetGameController();

		Singleton<SoundPlayer>.instance.playBGM("ash_gray");


	}

	//************************************************************
	//! XV
	//! @brief XV
	//! @param    ‚È‚µ
	//! @return   ‚È‚µ
	//************************************************************
	void Update () {

		// Held Shot requests RANKING again on every frame; each repeat sets the same target, so it
		// is harmless.
		if(Input.GetButton("Shot")){
			GameCtrl.ReqNextScene(Define.eGAMECTL_SCENE.RANKING);
			
		}
	}

}
