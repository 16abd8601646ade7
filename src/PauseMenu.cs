/*
 * Drives the pause, confirm, continue and name-entry panels by switching named child objects on
 * and off. Other code sets the state with SetPauseMenuState or through the UI button callbacks.
 * Update compares the new state with the one from the previous frame and, for each listed
 * transition, rebuilds which children are visible. It then runs per-frame logic for CONTINUE
 * (countdown) and REGISTER (three-letter name entry). Leaving those states asks GameController for
 * a scene change. Timing uses Time.realtimeSinceStartup, which is unaffected by Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;


public class PauseMenu : MonoBehaviour {


	//! @enum ePAUSE_MENU_STATE
	//!	@brief ƒ|[ƒY‚ÌóŒÔ‘JˆÚ
	public enum ePAUSE_MENU_STATE{
		CLOSE = 0,	//! ‰Šúó‘Ô
		PAUSE,		//! pause Select
		REALLY,		//! title—pSelect
		CONTINUE,	//! continue Select
		REGISTER,	//! Regist NameSelect
		EXIT		//! I—¹ó‘Ô

	}


	//! ƒƒjƒ…[‚ÌóƒXƒe[ƒW‚ğŠi”[
	private ePAUSE_MENU_STATE ePauseState;
	/// <summary>
	/// State seen at the end of the previous Update. A difference from ePauseState marks a
	/// transition, so each Menu* layout method runs once per change instead of every frame.
	/// </summary>
	private ePAUSE_MENU_STATE eBeforePauseState;

	//! regist‰æ–Ê‚Ì‚Ædefine
	private const int REGIST_SELECT_CHAR_MAXNUM		= 26;


	//! GameController‚ğ”z’u‚·‚é
	private GameController GameCtrl;

	// ŠÔŠuŒvŽZ—p
	float prevTime;
	/// <summary>
	/// Real seconds between two Update calls. Measured with realtimeSinceStartup so the timers keep
	/// running while the game is paused.
	/// </summary>
	float deltaTime;

	// 1P‚ª“ü‚Á‚½ÛƒJƒEƒ“ƒgÛæ‚·‚é
	float fCountDownTime;
	// ÒÀ²ÄÙÙ¼¯Ä‚Ì2”zŒXŽü‚è—p
	float fSpanTime;

	/// <summary>
	/// Time since the last state change. REGISTER uses it as a blink timer that wraps every second.
	/// </summary>
	float fActionTime;

	/// <summary>
	/// Cursor in name entry. Values 0 to 2 are letter slots and 3 is the confirm position.
	/// </summary>
	int iRegistNum;
	/// <summary>
	/// Letter index per slot. -1 marks a slot the cursor has not reached yet.
	/// </summary>
	int[] iRegistSelectChar = { -1,-1 ,-1 , -1 };

	//! GName‚Åƒ|[ƒYƒLƒ‹‚ª“ü‚Á‚½‚ç’·ˆß‚¹ƒ[‚­‚·‚é
	bool bPauseKeyPush;

	//************************************************************
	//! ‰Šú‰»‚³‚¹‚é
	//! @brief ‰Šú‰»‚³‚¹‚é
	//! @param    ‚È‚µ
	//! @return   ‚È‚µ
	//************************************************************
	void Start () {
		
		bPauseKeyPush = false;

		// GameController.cs‚Ìæ“¾
		GameCtrl = CommonScript.GetGameController();

		// Both fields start equal, so the first Update sees no transition and shows nothing.
		ePauseState = ePAUSE_MENU_STATE.CLOSE;
		eBeforePauseState = ePAUSE_MENU_STATE.CLOSE;
	}


	//************************************************************
	//! ‚¸‚Á‚ÆXV‚³‚¹‚é
	//! @brief ‚¸‚Á‚ÆXV‚³‚¹‚é
	//! @param   	‚È‚µ
	//! @return   	‚È‚µ
	//************************************************************
	void Update () {
		

		deltaTime = Time.realtimeSinceStartup - prevTime;

		// ó‘Ô‚ª•Ï‚í‚Á‚½•Ò‚ÍA
		if(eBeforePauseState != ePauseState){
			// Any state change restarts the action timer, so the new state's blink and timing
			// start from zero.
			fActionTime = 0.0f;
		}



		// Œ»İó‘Ô‚Å•Ï‚í‚é“Á•Ê‚ÈModeE‚ ‚Á‚½‚çó‘Ô‚ğØ‚è‘Ö‚¦‚é
		// 0‚©‚çPAUSE
		if(eBeforePauseState == ePAUSE_MENU_STATE.CLOSE && ePauseState == ePAUSE_MENU_STATE.PAUSE){

			print("pause open");
			MenuPause();

			// 0‚©‚çContinue
		}else if(eBeforePauseState == ePAUSE_MENU_STATE.CLOSE && ePauseState == ePAUSE_MENU_STATE.CONTINUE){

			print("pause contiue");
			// 20 seconds. The displayed digit is the countdown divided by two, so the display
			// starts at 10.
			fCountDownTime = 20.0f;
			MenuContinue();

			// Continue‚©‚çRegister
		}else if((eBeforePauseState == ePAUSE_MENU_STATE.CONTINUE 	&& ePauseState == ePAUSE_MENU_STATE.REGISTER)||
				 (eBeforePauseState == ePAUSE_MENU_STATE.CLOSE 		&& ePauseState == ePAUSE_MENU_STATE.REGISTER)){

			// Entering name entry puts the cursor on the first slot with letter 0 and marks the
			// remaining slots as not reached.
			iRegistNum = 0;
			iRegistSelectChar[0] = 0;
			for(int i=1; i<4; i++){
				iRegistSelectChar[i] = -1;
			}

			MenuRegister();

			// PAUSE‚©‚çTITLE—p‚Ö	
		}else if(eBeforePauseState == ePAUSE_MENU_STATE.PAUSE 	&& ePauseState == ePAUSE_MENU_STATE.REALLY){

			MenuReally();

			// TITLE—p‚©‚çPAUSE‚Ö	
		}else if(eBeforePauseState == ePAUSE_MENU_STATE.REALLY 			&& ePauseState == ePAUSE_MENU_STATE.PAUSE){
			MenuPause();

			// 0ˆÈŠO‚©‚ç0‚Ö 
		}else if(  eBeforePauseState != ePAUSE_MENU_STATE.CLOSE		&& ePauseState == ePAUSE_MENU_STATE.CLOSE){

			print("pause close");
			MenuClose();



			// 0ˆÈŠO‚©‚ç5‚Ö(Register‚Æ“¯‚¶…‰º‚½‚¿‚Ìì‚è‚É•ÏX
		}else if(  eBeforePauseState != ePAUSE_MENU_STATE.EXIT		&& ePauseState == ePAUSE_MENU_STATE.EXIT){


			// EXIT is reached after a scene change has been requested; it hides every child the
			// same way as CLOSE.
			MenuClose();

		}

		// Recorded after the transition checks. A state set inside MoveContinue or MoveRegister
		// this frame is therefore handled on the next Update.
		eBeforePauseState = ePauseState;


		// Only CONTINUE and REGISTER have per-frame behaviour. The other states wait for button
		// callbacks.
		switch(ePauseState){

			case ePAUSE_MENU_STATE.CONTINUE:
					MoveContinue();
				break;
			case ePAUSE_MENU_STATE.REGISTER:
					MoveRegister();
				break;


			default:
				
				// ‰½‚à‰^“®‚³‚¹‚È‚¢
				break;
		}

		prevTime = Time.realtimeSinceStartup;	//”O‚Ì‚½‚ß
	}


	//************************************************************
	//! Continue‚Ì“®‚«
	//! @brief Continue‚Ì“®‚«
	//! @param   	‚È‚µ
	//! @return   	‚È‚µ
	//************************************************************
	void MoveContinue () {
		fActionTime			+= this.deltaTime;

		// When the countdown drops below zero, the score decides the outcome. A score strictly
		// above the lowest ranking score goes to name entry; an equal or lower score goes straight
		// to the game-over scene.
		fCountDownTime 		-= this.deltaTime;

		// ÃÉÂ°ÆÂ®Â³Ãû°¶¯Ä‚Ìˆ×~‰ºÌß¯ÀÏÅ¯¸“à‚Å•\¦‚·‚éÛ‚É1¸²ÄÆÉƒJƒEƒ“ƒgÛæ‚·‚é‚©‚çASpan‚ª’Z‚­‚È‚é
		if(fCountDownTime < 0.0f){
			
			// —L‚è‚à‚·‚é‚æ@a¨³Á›¯¸‚¾À¯²Ìßî•ñ‚©‚ç
			long lLeastScore = GameCtrl.GetRankingLeastScore();
			long lNowScore = GameCtrl.GetScore();


			// í“¬‚µ‚½»°¸‚ª³Á›¯¸‚)LˆÈã‚È‚çÃÌ×½À°Ìß²İÃÞÆ²İÃÀ°ÌÚ¨
			if(lLeastScore < lNowScore){
				SetPauseMenuState(ePAUSE_MENU_STATE.REGISTER);
			}else{


				// ‚³‚Á‚³‚ÆƒQ[ƒ€ƒI[ƒo[‚Ö
				GameCtrl.ReqNextScene(Define.eGAMECTL_SCENE.GAMEOVER);

				SetPauseMenuState(ePAUSE_MENU_STATE.EXIT);
			}

		}

		// 2‰ñˆÈãŒJ‚è•Ô‚³‚È‚¢
		if(fSpanTime >= 0){
			fSpanTime			-= this.deltaTime;
		}

		// Runs each frame. It loads every asset under Resources "Char/status" and picks the one
		// named status_N, where N = (int)(fCountDownTime/2). For example, 13.7 s gives status_6.
		// If no asset matches, the sprite stays unchanged.
		foreach(Transform child in transform){
			if(child.name == "ContinueNum"){

				Object[] loadObject = Resources.LoadAll("Char/status");
				int iArrayMax = loadObject.Length;

				int iStatusNo = (int)(fCountDownTime/2f);
				string spriteName = string.Format("status_{0}", iStatusNo);
				for(int i=0; i< iArrayMax; i++){
					if(loadObject[i].name == spriteName){
						child.GetComponent<Image>().sprite = loadObject[i] as Sprite;
						break;
					}
				}

				break;
			}
		}



		// FIREBUTTON
		if(GameCtrl.GetNowScene() == Define.eGAMECTL_SCENE.CONTINUE){

			// Shot continues only while credits remain. SceneContinue.NextSceneWait then takes one
			// credit and restores the player.
			if (Input.GetButton ("Shot") && (GameCtrl.GetCreditNum() > 0) ){

				// ƒXƒe[ƒW‚É‚à‚Ç‚é
				GameCtrl.ReqNextScene(Define.eGAMECTL_SCENE.STAGE);

				SetPauseMenuState(ePAUSE_MENU_STATE.EXIT);

			}else if(Input.GetButton ("Special") && fSpanTime < 0){
				fCountDownTime 		-= 0.8f;
				fSpanTime 			= 0.2f;
			}
		}

	}

	//************************************************************
	//! Regist ‚Ì“®‚«
	//! @brief Regist ‚Ì“®‚«
	//! @param   	‚È‚µ
	//! @return   	‚È‚µ
	//************************************************************
	void MoveRegister () {
		fActionTime			+= this.deltaTime;

		// Wrapping at one second makes the selected slot visible for 0.5 s and hidden for 0.5 s.
		if(fActionTime > 1.0f){
			fActionTime 		= 0.0f;
		}

		// 2‰ñˆÈãŒJ‚è•Ô‚³‚È‚¢
		if(fSpanTime >= 0){
			fSpanTime			-= this.deltaTime;
		}

		// Sprite‚Ì•ÏXˆ—
		for(int i=0; i<4; i++){
			// Slot i is the child RegisterChar(i+1). RegisterChar4 is the confirm marker, which
			// MenuRegister leaves hidden.
			string sName = string.Format("RegisterChar{0}", i+1);

			foreach(Transform child in transform){
				if(child.name == sName){
					if(iRegistNum == i){

						print("iRegistNum="+iRegistNum);
						// OK‚Í“_–Å‚ğ‚â‚ß‚é
						if(i == 3){
							// The confirm marker is active only while the cursor is on it. It
							// still blinks with the shared Image toggle.
							child.gameObject.SetActive(true);
						}

						if(fActionTime < 0.5f){
							child.GetComponent<Image>().enabled = true;
						}else{
							child.GetComponent<Image>().enabled = false;
						}

					}else{

						// OK‚Í“_–Å‚ğ‚â‚ß‚é
						if(i == 3){
							child.gameObject.SetActive(false);
						}else{
							child.GetComponent<Image>().enabled = true;
						}

					}


					// -1‚Ìê‡
					if(0 <= i && i < 3){


						if(iRegistSelectChar[i] == -1){

							// Sprite 27 lies just past the selectable range 0..26. It is shown for
							// slots not reached yet.
							child.GetComponent<Image>().sprite = CommonScript.GetSpriteAlphabet(27);
						}else{
							child.GetComponent<Image>().sprite = CommonScript.GetSpriteAlphabet(iRegistSelectChar[i]);
						}
					}

				}
			}

		}
		
		
		float up = Input.GetAxisRaw ("Vertical");	//”Ä—p“I‚È‚â‚Â

		// NEXT
		if(fSpanTime <= 0.0f){
			if(Input.GetButton ("Shot")){

				// ‚Ç‚ÌÌÆ­¸‚ª‚Ç‚ÌˆÊ’u‚É‚¢‚é‚©‚ğ°¯Ä
				iRegistNum ++;


				// Moving past the confirm position registers the name built from the three letter
				// indices, with the current score, then requests the game-over scene.
				if(iRegistNum >= 4){
					// ˜A‚¾‚Á‚½string‚ğì¬
					string sRegistRankingName = string.Format("{0}{1}{2}", CommonScript.ConvertNoToChar( iRegistSelectChar[0] ) , CommonScript.ConvertNoToChar( iRegistSelectChar[1] ) , CommonScript.ConvertNoToChar( iRegistSelectChar[2] ));
					long iScore = GameCtrl.GetScore();

					print("SetRankingName="+sRegistRankingName);

					// String•ÏX‚ÍScene•ÏX‚·‚éÛ”Oˆ×
					GameCtrl.SetRanking(sRegistRankingName, iScore);
					GameCtrl.ReqNextScene(Define.eGAMECTL_SCENE.GAMEOVER);

					SetPauseMenuState(ePAUSE_MENU_STATE.EXIT);

				}else{
					// A newly reached slot starts at letter 0. Going back with Special keeps the
					// letters already chosen.
					iRegistSelectChar[iRegistNum] = 0;

					fSpanTime 			= 0.2f;
				}

			}else if(Input.GetButton ("Special")){

				// ‚Ç‚ÌÌÆ­¸‚ª‚Ç‚ÌˆÊ’u‚É‚¢‚é‚©‚ğ°¯Ä
				iRegistNum --;
				if(iRegistNum < 0){
					iRegistNum = 0;
				}

				fSpanTime 			= 0.2f;
			}else if (up > 0.5f) {

				//‰ºŒü
				iRegistSelectChar[iRegistNum]--;
				if(iRegistSelectChar[iRegistNum] < 0){
					// Stepping up from 0 wraps to 26, and stepping down from 26 (below) wraps to
					// 0.
					iRegistSelectChar[iRegistNum] = REGIST_SELECT_CHAR_MAXNUM;
				}

				fSpanTime 			= 0.2f;

			}else if(up < -0.5f){

				//ãŒü
				iRegistSelectChar[iRegistNum]++;
				if(iRegistSelectChar[iRegistNum] > REGIST_SELECT_CHAR_MAXNUM){
					iRegistSelectChar[iRegistNum] = 0;
				}
				fSpanTime 			= 0.2f;
			}
		}

	}


	//************************************************************
	// ƒ|[ƒY‚Ì•`‰æ
	// @brief ƒ|[ƒY‚Ì•`‰æ
	//************************************************************
	void MenuPause () {

		foreach(Transform child in transform){


			if(child.name == "PauseText" || child.name == "PauseButtonContinue" || child.name == "PauseButtonEnd"){
				child.gameObject.SetActive(true);

				if(child.name == "PauseButtonContinue") {

					// Clearing the current selection first makes Select apply as a fresh
					// selection, so the Continue button gets focus each time the pause panel
					// opens.
					EventSystem.current.SetSelectedGameObject(null);
					child.GetComponent<Button> ().Select ();

				}

			}else{
				child.gameObject.SetActive(false);

			}
		}

	}

	//************************************************************
	// TITLE—p‚Ì•`‰æ
	// @brief TITLE—p‚Ì•`‰æ
	//************************************************************
	void MenuReally () {

		foreach(Transform child in transform){

			if(child.name == "PauseReally" || child.name == "PauseButtonYes" || child.name == "PauseButtonNo"){
				child.gameObject.SetActive(true);


				if(child.name == "PauseButtonNo") {

					EventSystem.current.SetSelectedGameObject(null);
					// The confirm panel focuses No by default.
					child.GetComponent<Button> ().Select ();

				}

			}else{
				child.gameObject.SetActive(false);

			}
		}

	}

	//************************************************************
	// Continue‚Ì•`‰æ
	// @brief Continue‚Ì•`‰æ
	//************************************************************
	void MenuContinue () {

		int iCreditNum = GameCtrl.GetCreditNum();

		foreach(Transform child in transform){

			// ContinueOk is shown only when at least one credit remains, matching the credit check
			// in MoveContinue.
			if(child.name == "ContinueText" || (child.name == "ContinueOk" && iCreditNum > 0) || child.name == "ContinueNo" || child.name == "ContinueCredit" || child.name == "ContinueCreditNum" || child.name == "ContinueNum"){
				child.gameObject.SetActive(true);

				if(child.name == "ContinueCreditNum"){
					child.gameObject.GetComponent<Image>().sprite = CommonScript.GetSpriteNumber(iCreditNum);
				}




			}else{
				child.gameObject.SetActive(false);
			}
		}

	}

	//************************************************************
	// regist‚Ì•`‰æ
	// @brief regist‚Ì•`‰æ
	//************************************************************
	void MenuRegister () {

		foreach(Transform child in transform){


			// Only the three letter slots are activated here. MoveRegister shows or hides the
			// confirm marker itself.
			if(child.name == "RegisterChar1" || child.name == "RegisterChar2" || child.name == "RegisterChar3"){
				child.gameObject.SetActive(true);

			}else{
				child.gameObject.SetActive(false);
			}
		}


	}

	//************************************************************
	// e‚Ì•`‰æ
	// @brief ‘S‚Ì•`‰æ
	//************************************************************
	void MenuClose () {

		foreach(Transform child in transform){

			child.gameObject.SetActive(false);

		}

	}




	//************************************************************
	// ƒ|[ƒYƒƒjƒ…[‚Ìó‘Ô‚ğÝ’è
	// @brief ƒ|[ƒYƒƒjƒ…[‚Ìó‘Ô‚ğÝ’è
	// @param    eState	‚³‚¹‚Äê‚µ‚½‚¢ó‘Ô
	// @return none	‚È‚µ
	//************************************************************
	public void SetPauseMenuState(ePAUSE_MENU_STATE eState){
		// Only stores the value. Update applies the panel change on the next frame.
		ePauseState = eState;
	}


	//************************************************************
	// ƒ|[ƒYƒƒjƒ…[‚Ìó‘Ô‚ğæ“¾
	// @brief ƒ|[ƒYƒƒjƒ…[‚Ìó‘Ô‚ğæ“¾
	// @param none	‚È‚µ
	// @return eState	‚³‚¹‚Äê‚µ‚½‚¢ó‘Ô
	//************************************************************
	public ePAUSE_MENU_STATE GetPauseMenuState(){
		return ePauseState;
	}



	// GameObject‚Éƒ‰ƒxƒ‹‚ğ‚Ä‚¯‚é‚Æ
	public void SelectContinue()
	{
		// Leaves the menu state unchanged. ScenePause.NextSceneWait closes the menu and resumes
		// play when the STAGE request is handled.
		GameCtrl.ReqNextScene(Define.eGAMECTL_SCENE.STAGE);


	}

	public void SelectTitle()
	{
		// Causes the PAUSE to REALLY transition, which shows the confirm panel.
		ePauseState = ePAUSE_MENU_STATE.REALLY;
	}

	public void SelectYes()
	{
		// Hides the panel at once, destroys the first player object if there is one, stops the
		// music, then asks for the title scene, which ScenePause loads with a fade.
		foreach(Transform child in transform){

			child.gameObject.SetActive(false);

		}
		

		GameObject[] players = CommonScript.GetPlayerObject();
		if(players.Length > 0){
			Destroy( players[0]);
		}

		Singleton<SoundPlayer>.instance.stopBGM();

		GameCtrl.ReqNextScene(Define.eGAMECTL_SCENE.TITLE);
	}

	public void SelectNo()
	{
		// Causes the REALLY to PAUSE transition, which shows the pause panel again.
		ePauseState = ePAUSE_MENU_STATE.PAUSE;
	}



}
