/*
 * Runs the game's scene flow as a three-phase loop over one current SceneBase object. Each Update
 * first refreshes the scene's real-time delta. START then calls StartSceneWait until it returns
 * true, MOVE calls MoveScene until a target scene has been requested, and NEXT polls NextSceneWait
 * until the switch is complete. When NEXT completes, SetScene builds the object for the requested
 * scene, passing the old scene kind, and the loop restarts at START. Requests reach the current
 * scene through ReqNextScene and are stored in its eReqNextScene field.
 */
using UnityEngine;

using UnityEngine.SceneManagement;



public class SceneController {

	private enum eSCENECTL_STATE {
		START = 0,
		MOVE,
		NEXT
	}

	/// <summary>
	/// Starts at START, so the initial title scene begins with its StartSceneWait.
	/// </summary>
	private eSCENECTL_STATE eCtrlState;		//<! Scene‚ğ§Œä‚·‚éó‘Ô‚Ì‹L‰¯

	/// <summary>
	/// The title scene is built when the controller is created, so the first START phase starts the
	/// title music.
	/// </summary>
	private SceneBase NowScene = new SceneTitle();

	

	//************************************************************
	//! ƒRƒ“ƒXƒgƒ‰ƒNƒ^
	//! @brief ƒRƒ“ƒXƒgƒ‰ƒNƒ^
	//! @param       	‚È‚µ
	//! @return      	‚È‚µ
	//************************************************************
	public SceneController(){

	}



	//************************************************************
	//! Scene‚ğŠeScene‚ÉØ‚è‘Ö‚¦‚é
	//! @brief Scene‚ğŠeScene‚ÉØ‚è‘Ö‚¦‚é
	//! @param   	Define.eGAMECTL_SCENE	eNextScene Ÿ‚ÉØ‚è‘Ö‚¦‚éScene
	//! @param		Define.eGAMECTL_SCENE	eBeforeScene ‘O‚ÉØ‚è‘Ö‚¦‚éScene
	//! @return   	‚È‚µ
	//************************************************************
	private void SetScene(Define.eGAMECTL_SCENE eSetScene, Define.eGAMECTL_SCENE eBeforeScene){

		// NONE and EXIT build no new object, so NowScene keeps the previous scene.
		switch( eSetScene ){


		//==========================================================
		//! ‚Ç‚Ì‚ÆAScene‚Å‚àA‚È‚¢
		//==========================================================
		case Define.eGAMECTL_SCENE.NONE:
			break;


		//==========================================================
		//! ‰ŠúScene^ƒ^ƒCƒgƒ‹‰æ–Ê
		//==========================================================
		case Define.eGAMECTL_SCENE.TITLE:
			NowScene = new SceneTitle( );
			break;


		//==========================================================
		//! ƒXƒe[ƒW‰æ–Ê
		//==========================================================
		case Define.eGAMECTL_SCENE.STAGE:
			// The stage object receives the scene it came from. Only TITLE and CONTINUE origins
			// restart the music and grant temporary invincibility.
			NowScene = new SceneStage(eBeforeScene);
			break;


		//==========================================================
		//! ƒ|[ƒY‰æ–Ê
		//==========================================================
		case Define.eGAMECTL_SCENE.PAUSE:
			NowScene = new ScenePause();
			break;


		//==========================================================
		//! ƒRƒ“ƒeƒj[ƒc‰æ–Ê
		//==========================================================
		case Define.eGAMECTL_SCENE.CONTINUE:
			NowScene = new SceneContinue( );
			break;


		//==========================================================
		//! ƒQ[ƒ€ƒI[ƒo[‰æ–Ê
		//==========================================================
		case Define.eGAMECTL_SCENE.GAMEOVER:
			NowScene = new SceneGameover( );
			break;


		//==========================================================
		//! ƒ‰ƒ“ƒLƒ“ƒO‰æ–Ê
		//==========================================================
		case Define.eGAMECTL_SCENE.RANKING:
			NowScene = new SceneRanking( );
			break;


		//==========================================================
		//! ƒŠƒU[ƒ‹‰æ–Ê
		//==========================================================
		case Define.eGAMECTL_SCENE.RESULT:
			NowScene = new SceneResult( );
			break;


		//==========================================================
		//! I—¹
		//==========================================================
		case Define.eGAMECTL_SCENE.EXIT:
			break;


		}

	}



	//************************************************************
	//! Scene‚Ö•p‚ª”­¶‚µ‚½•Ûc@Scene•ÏX‚ğ—v‹
	//! @brief Scene‚Ö•p‚ª”­¶‚µ‚½•Ûc@Scene•ÏX‚ğ—v‹
	//! @param   	eReqScene ”­¶‚µ‚½•p
	//! @return   	‚È‚µ
	//************************************************************
	public void ReqNextScene(Define.eGAMECTL_SCENE eReqScene){

		if(NowScene != null){
			// A NONE request is ignored by SceneBase.ReqNextScene, so a pending target cannot be
			// cleared this way.
			NowScene.ReqNextScene(eReqScene);
		}

	}

	//************************************************************
	//! Œ»İAct’†‚ÌSceneî•ñ‚ğæ“¾
	//! @brief Œ»İAct’†‚ÌSceneî•ñ‚ğæ“¾
	//! @param   	‚È‚µ
	//! @return   	eScene ŒÄ‚Ño‚µŒ³‚ÉAct’†‚ÌSceneî•ñ‚ğ•Ô‚·
	//************************************************************
	public Define.eGAMECTL_SCENE GetNowScene(){

		// The kind changes only when NEXT completes. During a fade the old scene is still
		// reported.
		return NowScene.eScene;
	}


	//************************************************************
	//! X‚Ìó‘Ô‚²‚Æ‚ÌXV
	//! @brief X‚Ìó‘Ô‚²‚Æ‚ÌXV
	//! @param   	‚È‚µ
	//! @return   	‚È‚µ
	//************************************************************
	public void Update() {

		bool bStart = false;
		bool bNext = false;


		if(NowScene != null){
			// Refreshing deltaTime first means MoveScene sees this frame's elapsed time.
			NowScene.Update();
		}


		switch (eCtrlState) {


			//==========================================================
			//! SceneÄ¶È~Š®—¹‘Ò‚¿
			//==========================================================
			case eSCENECTL_STATE.START:

				// Every StartSceneWait override shown returns true on its first call. START
				// therefore lasts one frame, and its side effects (music, score bonus) run once.
				bStart = NowScene.StartSceneWait();

				if(bStart){
					eCtrlState = eSCENECTL_STATE.MOVE;
				}
				break;


			//==========================================================
			//! SceneÄ¶’†
			//==========================================================
            case eSCENECTL_STATE.MOVE:

                // MoveScene is skipped from the frame a request is seen onward.
                if(NowScene.eReqNextScene == Define.eGAMECTL_SCENE.NONE){

	                NowScene.MoveScene();

                }else{

					eCtrlState = eSCENECTL_STATE.NEXT;

                }


				break;


			//==========================================================
			//! Scene I—¹‘Ò‚¿
			//==========================================================
			case eSCENECTL_STATE.NEXT:

				// The usual pattern is that the first call starts the leaving action and sets
				// bNextStart, and later calls report whether it has finished.
				bNext = NowScene.NextSceneWait();

				if(bNext){
					// The finished scene's kind becomes the new scene's before scene. The new
					// object starts with its own fresh bNextStart.
					SetScene(NowScene.eReqNextScene, NowScene.eScene);
					eCtrlState = eSCENECTL_STATE.START;
				}

				break;


		}


	}


	public class SceneBase {

		public Define.eGAMECTL_SCENE eScene;		// Œ»ÝÃˆÃÎ½³ÃÂ²İÃÂÃˆÃÅ¡Ã—Ã·ÂÃƒÃÂÎ½³
		/// <summary>
		/// Pending target scene. It is checked by the controller's MOVE phase and by each
		/// NextSceneWait.
		/// </summary>
		public Define.eGAMECTL_SCENE eReqNextScene;

		/// <summary>
		/// Set once the leaving action has started, so fades, credit changes and menu calls are not
		/// repeated while waiting.
		/// </summary>
		public bool bNextStart;


		private float prevTime;
		public float deltaTime;

		public GameController GameCtrl;

		public float fActionTime;
		

		//************************************************************
		//! ƒRƒ“ƒXƒgƒ‰ƒNƒ^
		//! @brief ƒRƒ“ƒXƒgƒ‰ƒNƒ^
		//! @param       	‚È‚µ
		//! @return      	‚È‚µ
		//************************************************************
		public SceneBase () {

			GameCtrl = CommonScript.GetGameController();

			// Starting from construction time, the first deltaTime measures time since this scene
			// object was made.
			prevTime = Time.realtimeSinceStartup;	//”O‚Ì‚½‚ß

		}


		//************************************************************
		//! ŽŸ‚èScene‚Ö•p‚ª”­¶‚µ‚½•Ûc@Scene•ÏX‚ğ—v‹
		//! @brief ŽŸ‚èScene‚Ö•p‚ª”­¶‚µ‚½•Ûc@Scene•ÏX‚ğ—v‹
		//! @param   	eReqScene ”­¶‚µ‚½•p
		//! @return   	‚È‚µ
		//************************************************************
		public void ReqNextScene(Define.eGAMECTL_SCENE eReqNextScene){

			// A later request overwrites an earlier one; NONE never does.
			if(eReqNextScene != Define.eGAMECTL_SCENE.NONE){
				this.eReqNextScene = eReqNextScene;
			}

		}



		//************************************************************
		//! Scene‚Ìó‘Ô‚²‚Æ‚ÌXV
		//! @brief Scene‚Ìó‘Ô‚²‚Æ‚ÌXV
		//! @param   	‚È‚µ
		//! @return   	‚È‚µ
		//************************************************************
		public void Update(){
			// Real-time delta, so timers keep running while gameplay is paused.
			deltaTime = Time.realtimeSinceStartup - prevTime;

			prevTime = Time.realtimeSinceStartup;
		}


		public virtual bool StartSceneWait(){
			bool bRet = true;

			return bRet;
		}


		public virtual void MoveScene(){

		}

		public virtual bool NextSceneWait(){
			bool bRet = true;

			return bRet;
		}


	}


	public class SceneTitle : SceneBase{

		/// <summary>
		/// Seconds without input before the ranking scene is shown.
		/// </summary>
		private const float TITLE_TO_RANKING_TIME = 10.0f;


		private float fToRankingTimer;


		//************************************************************
		//! ƒRƒ“ƒXƒgƒ‰ƒNƒ^
		//! @brief ƒRƒ“ƒXƒgƒ‰ƒNƒ^
		//! @param      	‚È‚µ
		//! @return      	‚È‚µ
		//************************************************************
		public SceneTitle () {
			eScene = Define.eGAMECTL_SCENE.TITLE;

			fToRankingTimer = 0.0f;
		}


		public override bool StartSceneWait(){
			bool bRet = true;

			Singleton<SoundPlayer>.instance.playBGM("hald");

			return bRet;
		}

		public override void MoveScene(){

			fToRankingTimer += this.deltaTime;
			
			if(fToRankingTimer > TITLE_TO_RANKING_TIME){
				ReqNextScene(Define.eGAMECTL_SCENE.RANKING);
			}else{
	
				float up = Input.GetAxisRaw ("Vertical");	//”Ä—p“I‚È‚â‚Â

				//‰½ŒÌ‚©ˆÚ“®‚³‚¹‚½‚çAƒ^ƒCƒ}[‚©‚çASE‚ğI—¹‚³‚¹‚é
				if ((Input.GetButton ("Shot") || Input.GetButton ("Special") || up > 0.5f || up < -0.5f)) {
					// Any of the four inputs restarts the idle timer; Shot additionally starts the
					// game.
					fToRankingTimer = 0.0f;
				}
				if (Input.GetButton ("Shot")) {
					ReqNextScene(Define.eGAMECTL_SCENE.STAGE);
				}
			}
		}


		public override bool NextSceneWait(){
			bool bRet = false;


			string sNowScene = SceneManager.GetActiveScene().name;


			if(eReqNextScene == Define.eGAMECTL_SCENE.STAGE){
				Debug.Log("To Stage1");


				// The load starts only when no fade is running. Completion is the frame where
				// Unity's active scene has the target name.
				if(!bNextStart){

					// Fade‚ÅScene•ÏX
					if( !Singleton<FadeManager>.instance.GetFadingState() ){

						Singleton<FadeManager>.instance.LoadLevel( "stage1" , 1.5f);


						bNextStart = true;
					}

					
				}else{
					if(sNowScene == "stage1"){
						bRet = true;
					}
				}


			}else if(eReqNextScene == Define.eGAMECTL_SCENE.RANKING){

				if(!bNextStart){

					// Fade‚ÅScene•ÏX
					if( !Singleton<FadeManager>.instance.GetFadingState() ){

						Singleton<FadeManager>.instance.LoadLevel( "ranking" , 1.5f);


						bNextStart = true;
					}

					
				}else{
					if(sNowScene == "ranking"){
						bRet = true;
					}
				}


			}
	
			return bRet;
		}

	}

	
	public class SceneStage : SceneBase{

		private bool bBossAdvent;


		//************************************************************
		//! ƒRƒ“ƒXƒgƒ‰ƒNƒ^
		//! @brief ƒRƒ“ƒXƒgƒ‰ƒNƒ^
		//! @param      	‚È‚µ
		//! @return      	‚È‚µ
		//************************************************************
		public SceneStage ( Define.eGAMECTL_SCENE eBeforeScene) {
			fActionTime = 0.0f;

			eScene = Define.eGAMECTL_SCENE.STAGE;

			// Returning from PAUSE or RESULT skips this, so the music and invincibility are not
			// reapplied.
			if(eBeforeScene == Define.eGAMECTL_SCENE.TITLE || eBeforeScene == Define.eGAMECTL_SCENE.CONTINUE){

				Singleton<SoundPlayer>.instance.playBGM(GameCtrl.NowBGM());

				GameObject[] players = CommonScript.GetPlayerObject();
				if (players.Length > 0) {
					players[0].GetComponent<Player>().EnableInvincible(3.0f);
				}
			}

		}

		public override bool StartSceneWait(){
			bool bRet = true;


			return bRet;
		}


		public override void MoveScene(){

			// Player‚Ì“o˜^ó‹µæ“¾
			GameObject[] players = CommonScript.GetPlayerObject();
			// Boss‚Ì“o˜^ó‹µæ“¾
			GameObject[] bosses = GameObject.FindGameObjectsWithTag ("Boss");

			// Pause is accepted only after one second in this object. This also stops the Pause
			// press that closed the pause menu from reopening it, because each return builds a new
			// stage object.
			fActionTime			+= this.deltaTime;

			// Player‚ª‰ó‚ê‚½‚ç”­‚é
			if((players.Length > 0) && !players[0].GetComponent<Player>().CheckPlayerEnableState()){
				ReqNextScene(Define.eGAMECTL_SCENE.CONTINUE);

			}else if ((players.Length > 0) && Input.GetButton ("Pause") && (fActionTime > 1.0f )) {
				ReqNextScene(Define.eGAMECTL_SCENE.PAUSE);
			}else{

				// ˜Aí‚ğŒ©‚ÉŽo‚ª‚«‚½‚ç
				if(!bBossAdvent){
					if(bosses.Length > 0){
						bBossAdvent = true;
					}
				}else{


					// ˜Aí‚ª‰óŒ‚³‚ê‚½‚ç
					if(bosses.Length == 1){

						//HP‚ª0‚É‚È‚Á‚½‚Ì‚ÅA¡‚Í–³“GT‚Ö
						if((bosses[0].GetComponent<Enemy>().hp <= 0) && (players.Length > 0) && (!players[0].GetComponent<Player>().GetInvincibleState()) ){
							//Player‚Ì–³“G‰»
							players[0].GetComponent<Player>().EnableInvincibleForever();

						}

					}else if(bosses.Length == 0){

						ReqNextScene(Define.eGAMECTL_SCENE.RESULT);
						bBossAdvent = false;
					}

				}

			}

		}


		public override bool NextSceneWait(){
			bool bRet = false;


			string sNowScene = SceneManager.GetActiveScene().name;


			if(eReqNextScene == Define.eGAMECTL_SCENE.CONTINUE){

				// The first call pauses, shades and opens the matching menu. Later calls finish
				// once PauseManager reports the shade as active.
				if(!bNextStart){
					
					// Shade‚ğ—LŒø‚É‚·‚é
					Singleton<PauseManager>.instance.onPause();
					Singleton<PauseManager>.instance.EnableShade();
					Singleton<PauseManager>.instance.OpenContinueMenu();

					bNextStart = true;
				}else{
					if(Singleton<PauseManager>.instance.GetShadeState() == true){
						bRet = true;
					}
				}
				
			}else if(eReqNextScene == Define.eGAMECTL_SCENE.PAUSE){

				if(!bNextStart){

					// Shade‚ğ—LŒø‚É‚·‚é
					Singleton<PauseManager>.instance.onPause();
					Singleton<PauseManager>.instance.EnableShade();
					Singleton<PauseManager>.instance.OpenPauseMenu();
					// Pause only pauses the music so that resumeBGM can continue it; the result
					// branch stops it instead.
					Singleton<SoundPlayer>.instance.pauseBGM();

					bNextStart = true;
				}else{
					if(Singleton<PauseManager>.instance.GetShadeState() == true){
						bRet = true;
					}
				}


			}else if(eReqNextScene == Define.eGAMECTL_SCENE.RESULT){

				Debug.Log("To Result");

				if(!bNextStart){

					// Shade‚ğ—LŒø‚É‚·‚é
					Singleton<PauseManager>.instance.onPause();
					Singleton<PauseManager>.instance.EnableShade();
					Singleton<SoundPlayer>.instance.stopBGM();

					bNextStart = true;
				}else{
					if(Singleton<PauseManager>.instance.GetShadeState() == true){
						bRet = true;
					}
				}
				
			}

			return bRet;
		}


	}

	public class SceneContinue : SceneBase{

		private const float TITLE_TO_TITLE_TIME = 10.0f;


		private float fToTitleTimer;

		//************************************************************
		//! ƒRƒ“ƒXƒgƒ‰ƒNƒ^
		//! @brief ƒRƒ“ƒXƒgƒ‰ƒNƒ^
		//! @param      	‚È‚µ
		//! @return      	‚È‚µ
		//************************************************************
		public SceneContinue () {
			eScene = Define.eGAMECTL_SCENE.CONTINUE;

			fToTitleTimer = 0.0f;

		}
		/// <summary>
		/// MoveScene does nothing, so leaving this scene depends entirely on ReqNextScene being
		/// called from outside.
		/// </summary>
		public override bool StartSceneWait(){
			bool bRet = true;

			Singleton<SoundPlayer>.instance.playBGM("ash_gray");

			return bRet;
		}


		public override void MoveScene(){


		}

		public override bool NextSceneWait(){
			bool bRet = false;


			string sNowScene = SceneManager.GetActiveScene().name;

			if(eReqNextScene == Define.eGAMECTL_SCENE.GAMEOVER){

				if(!bNextStart){

					// Fade‚ÅScene•ÏX
					if( !Singleton<FadeManager>.instance.GetFadingState() ){
						Singleton<PauseManager>.instance.CloseMenu();

						Singleton<FadeManager>.instance.LoadLevel( "gameover" , 1.5f);

						bNextStart = true;
					}


				}else{

					if(sNowScene == "gameover"){
						bRet = true;
					}
				}


			}else if(eReqNextScene == Define.eGAMECTL_SCENE.STAGE){

				if(!bNextStart){

					// Fade‚ÅScene•ÏX
					if( !Singleton<FadeManager>.instance.GetFadingState() ){


						//1UP
						int iCreditNum = GameCtrl.GetCreditNum();
						// One credit is spent per continue. This is done once because bNextStart
						// is set in the same block.
						GameCtrl.SetCreditNum(iCreditNum - 1);

						Singleton<PauseManager>.instance.CloseMenu();
						Singleton<PauseManager>.instance.onResume();
						Singleton<PauseManager>.instance.DisableShade();
						Singleton<SoundPlayer>.instance.resumeBGM();

						GameCtrl.ResetPlayerStatus();


						GameObject[] players = CommonScript.GetPlayerObject();
						if (players.Length > 0) {
							players[0].GetComponent<Player>().ResetPlayerObj();
							players[0].GetComponent<Player>().EnableInvincible(3.0f);
						}

						bNextStart = true;
					}

				}else{

					// No scene is loaded here. The wait ends when the shade is off and the active
					// scene is any of stage1 to stage6.
					if(!Singleton<PauseManager>.instance.GetShadeState()){
						if((sNowScene == "stage1")||(sNowScene == "stage2")||(sNowScene == "stage3")||(sNowScene == "stage4")||(sNowScene == "stage5")||(sNowScene == "stage6")){
							bRet = true;
						}
					}
				}

			}


			return bRet;
		}

	}

	/// <summary>
	/// Returns to the stage when Pause is pressed again after one second, or goes to the title when
	/// another caller requests it.
	/// </summary>
	public class ScenePause : SceneBase{

		//************************************************************
		//! ƒRƒ“ƒXƒgƒ‰ƒNƒ^
		//! @brief ƒRƒ“ƒXƒgƒ‰ƒNƒ^
		//! @param      	‚È‚µ
		//! @return      	‚È‚µ
		//************************************************************
		public ScenePause () {
			fActionTime = 0.0f;

			eScene = Define.eGAMECTL_SCENE.PAUSE;
		}

		public override bool StartSceneWait(){
			bool bRet = true;

			return bRet;
		}


		public override void MoveScene(){

			fActionTime			+= this.deltaTime;


			// Player‚Ì“o˜^ó‹µæ“¾
			GameObject[] players = CommonScript.GetPlayerObject();

			if ((players.Length > 0) && Input.GetButton ("Pause") && (fActionTime > 1.0f )) {
				ReqNextScene(Define.eGAMECTL_SCENE.STAGE);
			}


		}
		

		public override bool NextSceneWait(){
			bool bRet = false;


			string sNowScene = SceneManager.GetActiveScene().name;

			if(eReqNextScene == Define.eGAMECTL_SCENE.TITLE){

				Debug.Log("To Title sNowSceneName="+sNowScene);

				Debug.Log("bNextStart="+bNextStart+" GetFadingState() ="+Singleton<FadeManager>.instance.GetFadingState() );

				if(!bNextStart){

					// Fade‚ÅScene•ÏX
					if( !Singleton<FadeManager>.instance.GetFadingState() ){

						Singleton<PauseManager>.instance.CloseMenu();

						Singleton<FadeManager>.instance.LoadLevel( "title" , 1.5f);


						bNextStart = true;
					}

					
				}else{
					if(sNowScene == "title"){
						bRet = true;
					}
				}


			}else if(eReqNextScene == Define.eGAMECTL_SCENE.STAGE){

				// Resuming needs no load. It is complete as soon as the shade is reported off.
				if(!bNextStart){
					
					// Shade‚ğ—LŒø‚É‚·‚é
					Singleton<PauseManager>.instance.CloseMenu();
					Singleton<PauseManager>.instance.DisableShade();
					Singleton<PauseManager>.instance.onResume();
					Singleton<SoundPlayer>.instance.resumeBGM();

					
					bNextStart = true;
				}else{

					if(!Singleton<PauseManager>.instance.GetShadeState()){
						bRet = true;
					}
				}
				
			}

			return bRet;
		}

	}

	public class SceneResult : SceneBase{

		private bool bGameOverFlag;

		private bool bStageNumUpdated;


		//************************************************************
		//! ƒRƒ“ƒXƒgƒ‰ƒNƒ^
		//! @brief ƒRƒ“ƒXƒgƒ‰ƒNƒ^
		//! @param      	‚È‚µ
		//! @return      	‚È‚µ
		//************************************************************
		public SceneResult () {
			eScene = Define.eGAMECTL_SCENE.RESULT;
		}



		public override bool StartSceneWait(){
			bool bRet = true;

			Debug.Log("result sound");
			// SE‚Ì‰É‚ğÄ¶
			Singleton<SoundPlayer>.instance.playSE("SoundClearStage");
			// Shade‚ğ—LŒø‚É‚·‚é
			Singleton<PauseManager>.instance.EnableShade();
			Singleton<PauseManager>.instance.OpenResult();

			// Žæ“¾‚Íí²½ Area‚Ì‘—“G”­¶”~”~”~
			// í²½‚É“Ë“ü‚µ‚½‰ñ”‚ğæ“¾
			long lAcerolaStageNum = GameCtrl.GetAcerolaStageNum();
			// Bonus = stage bonus + 100 per AcerolaStageNum. For example, a stage bonus of 5000
			// and a count of 3 add 5300. It is added once because START lasts one frame.
			long lStageBonus = CommonScript.GetResultStageBonusPoint(GameCtrl.GetStageNum());
			// í²½“Ë“ü‰ñ”‚ÌƒXƒRƒA¨ŒvŽZ
			long getScore = lStageBonus + lAcerolaStageNum * 100;
			// ƒ{[ƒiƒX‚Ì‰Á·
			GameCtrl.AddScore(getScore, false);

			// MyRecord “o˜^”»’èŽè‡
			long lLeastScore = GameCtrl.GetRankingLeastScore();
			long lNowScore = GameCtrl.GetScore();
			Debug.Log("iLeastScore="+lLeastScore+" iNowScore="+lNowScore);
			//////////////////
			// “–‚Ä‚Í‚Ü‚Á‚Ä‚¢‚½‚çAƒXƒRƒA“o˜^‰æ–Ê‚¸‚í‚M
			// ¶ ¶ ¶ ¶ ¶”»’è‡
			if(lLeastScore < lNowScore){
				Singleton<PauseManager>.instance.OpenRegistMenu();
			}else{
				bGameOverFlag = true;
			}

			fActionTime = 0.0f;



			return bRet;
		}

		public override void MoveScene(){

			fActionTime += this.deltaTime;
			
			if( (bGameOverFlag) && (fActionTime > 1.0f) && (Input.GetButton ("Shot")) ){
				// Goes through GameController rather than this object's own ReqNextScene.
				GameCtrl.ReqNextScene(Define.eGAMECTL_SCENE.GAMEOVER);
			}

		}

		public override bool NextSceneWait(){
			bool bRet = false;


			string sNowSceneName = SceneManager.GetActiveScene().name;



			if(eReqNextScene == Define.eGAMECTL_SCENE.STAGE){

				int stagenum = GameCtrl.GetStageNum();
				// ƒXƒe[ƒW”XV
				if(!bStageNumUpdated){
					stagenum += 1;
					GameCtrl.SetStageNum( stagenum );
					bStageNumUpdated = true;
				}

				string sNextSceneName = string.Format("stage{0}", stagenum);;



				if(!bNextStart){

					// For stage number 7 or higher no load is started, so this branch keeps
					// returning false.
					if(stagenum >= 7){
					}else if( Singleton<FadeManager>.instance.GetFadingState() == false ){

						Singleton<FadeManager>.instance.LoadLevel( sNextSceneName , 1.5f);

						bNextStart = true;
					}

				}else{

					if(sNowSceneName == sNextSceneName){
						bRet = true;
					}
				}

			}

			// This is a separate if, not else-if; only one branch applies because eReqNextScene
			// holds a single target.
			if(eReqNextScene == Define.eGAMECTL_SCENE.GAMEOVER){

				if(!bNextStart){

					// Fade‚ÅScene•ÏX
					if( !Singleton<FadeManager>.instance.GetFadingState() ){


						Singleton<PauseManager>.instance.CloseResult();

						Singleton<FadeManager>.instance.LoadLevel( "gameover" , 1.5f);

						bNextStart = true;
					}

					
				}else{
					if(sNowSceneName == "gameover"){
						bRet = true;
					}
				}


			}


			return bRet;
		}


	}

	public class SceneRanking : SceneBase{

		private const float RANKING_TO_TITLE_TIME = 10.0f;


		private float fToTitleTimer;


		//************************************************************
		//! ƒRƒ“ƒXƒgƒ‰ƒNƒ^
		//! @brief ƒRƒ“ƒXƒgƒ‰ƒNƒ^
		//! @param      	‚È‚µ
		//! @return      	‚È‚µ
		//************************************************************
		public SceneRanking () {

			eScene = Define.eGAMECTL_SCENE.RANKING;

			fToTitleTimer = 0.0f;
		}


		public override bool StartSceneWait(){
		bool bRet = true;

			return bRet;
		}


		public override void MoveScene(){

			fToTitleTimer += this.deltaTime;
			
			if(fToTitleTimer > RANKING_TO_TITLE_TIME){
				ReqNextScene(Define.eGAMECTL_SCENE.TITLE);
			}else{

				float up = Input.GetAxisRaw ("Vertical");	//”Ä—p“I‚È‚â‚Â
				// ‰½ŒÌ‚©ˆÚ“®‚³‚¹‚½‚çAƒ^ƒCƒ}[‚©‚çASE‚ğI—¹‚³‚¹‚é
				if ((Input.GetButton ("Shot") || Input.GetButton ("Special") || up > 0.5f || up < -0.5f)) {
					fToTitleTimer = 0.0f;
				}
			}
		}


		public override bool NextSceneWait(){
			bool bRet = false;

			if(eReqNextScene == Define.eGAMECTL_SCENE.TITLE){


				if(!bNextStart){

					// Fade‚ÅScene•ÏX
					if( !Singleton<FadeManager>.instance.GetFadingState() ){

						Singleton<FadeManager>.instance.LoadLevel( "title" , 1.5f);

						bNextStart = true;
					}

					
				}else{


					string sNowSceneName = SceneManager.GetActiveScene().name;

					if(sNowSceneName == "title"){
						bRet = true;
					}

				}


			}


			return bRet;
		}


	}

	
	public class SceneGameover : SceneBase{

		private const float GAMEOVER_TO_RANKING_TIME = 10.0f;


		private float fToRankingTimer;


		//************************************************************
		//! ƒRƒ“ƒXƒgƒ‰ƒNƒ^
		//! @brief ƒRƒ“ƒXƒgƒ‰ƒNƒ^
		//! @param      	‚È‚µ
		//! @return      	‚È‚µ
		//************************************************************
		public SceneGameover () {

			eScene = Define.eGAMECTL_SCENE.GAMEOVER;

			fToRankingTimer = 0.0f;
		}


		public override bool StartSceneWait(){
			bool bRet = true;

			return bRet;
		}


		public override void MoveScene(){

			fToRankingTimer += this.deltaTime;
			
			// Either ten idle seconds or Shot moves on to the ranking, which is then loaded with a
			// fade.
			if(fToRankingTimer > GAMEOVER_TO_RANKING_TIME){
				ReqNextScene(Define.eGAMECTL_SCENE.RANKING);
			}else  if (Input.GetButton ("Shot")) {
				ReqNextScene(Define.eGAMECTL_SCENE.RANKING);
			}
		}


		public override bool NextSceneWait(){
			bool bRet = false;


			if(eReqNextScene == Define.eGAMECTL_SCENE.RANKING){

				if(!bNextStart){

					// Fade‚ÅScene•ÏX
					if( !Singleton<FadeManager>.instance.GetFadingState() ){
						Singleton<FadeManager>.instance.LoadLevel( "ranking" , 1.5f);

						bNextStart = true;
					}

					
				}else{
					
					string sNowSceneName = SceneManager.GetActiveScene().name;
					if(sNowSceneName == "ranking"){
						bRet = true;
					}

				}


			}


			return bRet;
		}

	}

}
