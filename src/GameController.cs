/*
 * Holds the run-wide game state in one object kept across scene loads: player HP and MP with their
 * caps, acerola counts, score, stage number, credits, boss HP and a ten-entry ranking. Each frame
 * Update handles debug keys first. It then detects scene changes by comparing the active scene
 * name with the one seen on the previous frame, and ticks the SceneController and the SoundPlayer
 * singleton. Other code reads and changes this state through the getters and setters.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Define;

public class GameController : MonoBehaviour {
	public int player_hp ;
	public int player_mp ;
	public int acerola_num ;
	public int acerola_stage_num ;
	public long score ;
	public int stage_num ;
	public int credit;
	private int boss_max_hp ;
	private int boss_hp ;
	private bool bArrivalBossArea;

	private class ScoreData
	{
		public string sName;
		public long iScore;

		public ScoreData( string sName, long iScore )
		{
			this.sName	= sName;
			this.iScore	= iScore;
		}
	}
	/// <summary>
	/// Must hold ten non-null entries sorted by descending score before SetRanking or the ranking
	/// getters run; Start fills it.
	/// </summary>
	private ScoreData [] ScoreList = new ScoreData[10];

	private string sBeforeSceneName = string.Empty;

	float fInputSpanTime;
	bool m_debug_TimeScaleSetup_flag;

	private SceneController	SceneCtrlObj ;


	private bool bDebugInvincibleKey = false;		//無敵キーの連続認識回避用

	void Awake () {
		GameObject[] gameCtrl = GameObject.FindGameObjectsWithTag( "GameController" );
		if ( gameCtrl.Length == 1 ) {
			print( "gamectrl on" );
			DontDestroyOnLoad( transform.gameObject );
        }
		else {
			print( "gamectrl delete" );
			Destroy( gameObject );
		}
	}

	void Start () {

		ResetPlayerStatus();
		boss_max_hp = 100;
		boss_hp = 0 ;
		stage_num = 0 ;
		credit = 2;

		// Update calls into this object without a null check, so it relies on Start having run
		// first, which Unity does before the first Update.
		SceneCtrlObj = new SceneController();

		//ranking list
		ScoreList[0] = new ScoreData("CHE", 100000);
		ScoreList[1] = new ScoreData("RIK", 90000);
		ScoreList[2] = new ScoreData("FUR", 80000);
		ScoreList[3] = new ScoreData("CHA", 70000);
		ScoreList[4] = new ScoreData("SHI", 60000);
		ScoreList[5] = new ScoreData("KUK", 50000);
		ScoreList[6] = new ScoreData("DOR", 40000);
		ScoreList[7] = new ScoreData("AGC", 30000);
		ScoreList[8] = new ScoreData("F.F", 20000);
		ScoreList[9] = new ScoreData("RUB", 10000);
	}



	public void ResetPlayerStatus(){
		player_hp = 5 ;
		player_mp = 6000 ;
		acerola_num = 0 ;
		acerola_stage_num = 0 ;
		score = 0 ;
	}

	void Update(){


		DebugMode();


		SceneControl();
		SceneCtrlObj.Update();
		GameControll();
 		Singleton<SoundPlayer>.instance.update();
    }

	public void ReqNextScene( eGAMECTL_SCENE eReqScene ){
		if( SceneCtrlObj != null ){
			SceneCtrlObj.ReqNextScene( eReqScene );
		}
	}

	public eGAMECTL_SCENE GetNowScene(){
		eGAMECTL_SCENE	eScene	= eGAMECTL_SCENE.NONE;

		if( SceneCtrlObj != null ){
			eScene = SceneCtrlObj.GetNowScene();
		}
		return eScene;
	}
	
	//ゲームの制御（外部からの入力はなし）
	private void GameControll()
	{
	}

	void SceneControl(){

		string sAfter = SceneManager.GetActiveScene().name;

		// sBeforeSceneName starts empty, so the first frame spent in the title scene also resets
		// the player status.
		if( ( sBeforeSceneName != "title" ) && ( sAfter == "title" ) ){			// 最初のタイトルがリロードされた時、タイトルに戻ってきた時
			ResetPlayerStatus();
		}

		// Stage numbers change only on these exact consecutive pairs; going from title straight to
		// stage3 leaves stage_num unchanged.
		if( ( sBeforeSceneName == "title" ) && ( sAfter == "stage1" ) ){		// stage1 start
			credit = 2;
			stage_num = (int)eSTAGE_NUM.STAGE1 ;
			acerola_stage_num = 0 ;
		}
		else if( ( sBeforeSceneName == "stage1" ) && ( sAfter == "stage2" ) ){// stage2 start
			stage_num = (int)eSTAGE_NUM.STAGE2 ;
		}
		else if( ( sBeforeSceneName == "stage2" ) && ( sAfter == "stage3" ) ){// stage3 start
			stage_num = (int)eSTAGE_NUM.STAGE3 ;
		}
		else if( ( sBeforeSceneName == "stage3" ) && ( sAfter == "stage4" ) ){// stage4 start
			stage_num = (int)eSTAGE_NUM.STAGE4 ;
		}
		else if( ( sBeforeSceneName == "stage4" ) && ( sAfter == "stage5" ) ){// stage5 start
			stage_num = (int)eSTAGE_NUM.STAGE5 ;
		}
		else if( ( sBeforeSceneName == "stage5" ) && ( sAfter == "stage6" ) ){// stage6 start
			stage_num = (int)eSTAGE_NUM.STAGE6 ;
		}
		
		// Any change of scene name clears the per-stage acerola count and the boss-area flag.
		if( sBeforeSceneName != sAfter ){
			acerola_stage_num = 0;
			bArrivalBossArea = false;
		}
		
		sBeforeSceneName = sAfter;
	}

	private void DebugMode()
	{
		// デバッグ時間スケール操作
		fInputSpanTime += Time.deltaTime;
		// Time.deltaTime is scaled, so at timeScale 3 input is read about every 0.067 real
		// seconds; each step changes timeScale by 1 and keeps it between 1 and 10.
		if( fInputSpanTime > 0.2f )
		{
			if( Input.GetAxis("debug_timescale") < 0 )
			{
				if( Time.timeScale > 1.0f )
				{
					Time.timeScale -= 1.0f;
				}
			}
			else if( Input.GetAxis("debug_timescale") > 0 )
			{
				if( Time.timeScale < 10.0f )
				{
					Time.timeScale += 1.0f;
				}
			}

			fInputSpanTime = 0;
		}

		//無敵動作
		GameObject[] aPlayer = CommonScript.GetPlayerObject();
		if( aPlayer.Length > 0 && Input.GetButton( "debug_invincible" ) ) {
			// Edge detection: holding the button toggles the first player object's invincibility
			// once, and the flag re-arms only after release.
			if( bDebugInvincibleKey == false ) {
				if( aPlayer[0].GetComponent<Player>().GetInvincibleState() == false ) {
					aPlayer[0].GetComponent<Player>().EnableInvincibleForever();
				}
				else {
					aPlayer[0].GetComponent<Player>().DisableForceInvincible();
				}

				bDebugInvincibleKey = true;
			}
		}
		else {
			bDebugInvincibleKey = false;
		}
	}

	
	public void SetStageNum( int a_iSetStageNum )
	{
		stage_num = a_iSetStageNum;
	}
	
	public int GetStageNum()
	{
		return stage_num;
	}
	
	public void AddPlayerHp( int a_AddHp )
	{
		player_hp += a_AddHp;

		// Values above 5 are clamped to 5; SubPlayerHp applies the floor of 0.
		if( player_hp > 5 ) {
			player_hp = 5;
		}
	}

	public void SubPlayerHp( int a_SubHp )
	{
		player_hp -= a_SubHp;

		if( player_hp < 0 ){
			player_hp = 0;
		}
	}
	
	public int GetPlayerHp()
	{
		return player_hp;
	}
	
	public void AddPlayerMp( int a_AddMp )
	{
		player_mp += a_AddMp;

		if( player_mp > 9000 ) {
			player_mp = 9000;
		}
	}
	
	public void SubPlayerMp( int a_SubMp )
	{
		player_mp -= a_SubMp;

		if( player_mp < 0 ){
			player_mp = 0;
		}
	}
	
	public int GetPlayerMp()
	{
		return player_mp;
	}
	
	public void AddAcerolaNum( int a_AddAcerolaNum )
	{
		acerola_num += a_AddAcerolaNum;
		// Both the run total and the current stage's count grow; SceneControl zeroes only the
		// stage count.
		acerola_stage_num += a_AddAcerolaNum;
	}
	
	public int GetAcerolaNum()
	{
		return acerola_num;
	}
	
	public int GetAcerolaStageNum()
	{
		return acerola_stage_num;
	}

	public void AddScore( long a_AddScore, bool a_CheckHp  )
	{
		long lWork = a_AddScore;

		if( a_CheckHp ){
			// Integer scaling by remaining HP out of 5: 1000 with 3 HP adds 3000/5 = 600, and 999
			// with 1 HP adds 199 after truncation.
			lWork = (lWork * player_hp) / 5;
		}
		
		score += lWork;

	}

	public void ResetScore(){
		score = 0;
	}
	
	public long GetScore()
	{
		return score;
	}


	public void SetRanking(string SetName, long SetScore)
	{
		int		i = 0 ;
		int		j = 0 ;

		for( i = 0; i < 10; i++ )
		{
			long compare_score = ScoreList[i].iScore;
			// Strict comparison, so a score equal to an entry goes below it, and a score not above
			// the tenth entry changes nothing.
			if( SetScore > compare_score )
			{
				// Shifts names and scores one slot down from the insert point, dropping the tenth;
				// inserting 85000 into the seed list puts it at index 2 and drops 10000.
				for( j = 9; j > i; j-- )
				{
					ScoreList[j].sName   = ScoreList[j-1].sName;
					ScoreList[j].iScore  = ScoreList[j-1].iScore;
				}
				ScoreList[i].sName   = SetName;
				ScoreList[i].iScore  = SetScore;

				break;
			}
		}
	}


	/// <summary>
	/// no is a 1-based rank from 1 to 10.
	/// </summary>
	public string GetRankingName(int no)
	{ return ScoreList[no-1].sName; }

	public long GetRankingScore(int no)
	{ return ScoreList[no-1].iScore; }

	public long GetRankingLeastScore()
	{
		long iLeast = System.Int64.MaxValue;

		// Scans all ten entries; with the list kept sorted, the result equals the tenth entry.
		for( int i = 1; i <= 10; i++ )
		{
			if( ScoreList[i-1].iScore < iLeast )
			{ iLeast = ScoreList[i-1].iScore; }
		}

		return iLeast;
	}

	public int GetCreditNum() {
		return credit;
	}

	public void SetCreditNum( int iCreditNum ) {
		credit = iCreditNum;
	}

	public void ShakeCamera( float diff_x, float diff_y, float time ) {
		GameObject[] maincamera = GameObject.FindGameObjectsWithTag("MainCamera");	// カメラ回り

		if( maincamera.Length > 0 ){

			// カメラ振動
			iTween.ShakePosition( maincamera[0], iTween.Hash( "x", diff_x, "y", diff_y, "time", time ) );
			
		}
	}

	public void SetArrivalBossArea() {
		bArrivalBossArea = true;
	}

	public bool GetArrivalBossArea() {
		return bArrivalBossArea;
	}

	public string NowBGM()
	{
		string sRet = string.Empty;

		// The boss-area track overrides the stage track; stages other than STAGE1 return an empty
		// string.
		if( GetArrivalBossArea() )
		{
			sRet = "alarm";
		}
		else
		{
			switch( stage_num )
			{
			case (int)eSTAGE_NUM.STAGE1:
				sRet = "cirrus";
				break;

			case (int)eSTAGE_NUM.STAGE2:
				break;

			case (int)eSTAGE_NUM.STAGE3:
				break;
				
			case (int)eSTAGE_NUM.STAGE4:
				break;

			case (int)eSTAGE_NUM.STAGE5:
				break;

			case (int)eSTAGE_NUM.STAGE6:
				break;
			}
		}

		return sRet;
	}


	//Boss Hp関連
	public void InitBossHp( int max_hp ) {
		boss_max_hp = max_hp;
		// Current boss HP starts at 0, not at max_hp; SetBossHp supplies the live value.
		boss_hp = 0 ;
	}

	public void SetBossHp( int now_hp ) {
		boss_hp = now_hp ;
	}

	public int GetBossMaxHp()
	{
		return boss_max_hp;
	}

	public int GetBossHp()
	{
		return boss_hp;
	}

}
