/*
 * Shared enum constants: the controller's scenes with NONE as 0, and stage numbers starting at 1.
 */
namespace Define {

	// GameController / SceneController のシーン
	public enum eGAMECTL_SCENE {
		NONE = 0,
		TITLE,
		STAGE,
		PAUSE,
		CONTINUE,
		GAMEOVER,
		RANKING,
		RESULT,
		EXIT
	}

	// ステージ番号（タイトルでは0）
	public enum eSTAGE_NUM {
		STAGE1 = 1,
		STAGE2,
		STAGE3,
		STAGE4,
		STAGE5,
		STAGE6
	}
}
