/*
 * Keeps one background-music player alive across scene loads and plays clips loaded by name from
 * Resources under "BGM/". A small state machine of stop, play and pause decides what playBGM does:
 * start a new clip, ignore a repeat request for the clip already playing, or resume a paused one.
 * pauseBGM, resumeBGM and stopBGM move that same state.
 */
using UnityEngine;


public class BGMController : MonoBehaviour {

    enum E_BGM_STATE
    {
        STOP = 0,
        PLAY = 1,
        PAUSE = 2
    }
    
    private AudioSource source;
    /// <summary>
    /// Starts as STOP, the enum's zero value, so the first playBGM call loads and plays its clip.
    /// </summary>
    private E_BGM_STATE eState;
    private string NowBgmFileName = string.Empty;

    void Awake () {
		GameObject[] bgmCtrl = GameObject.FindGameObjectsWithTag( "BGMController" );
		// The tag count includes this object, so only the first copy keeps itself and its
		// AudioSource; copies arriving with later scenes destroy themselves, and their source
		// stays null.
		if ( bgmCtrl.Length == 1 ) {
			print( "bgmctrl on" );
            source = GetComponent<AudioSource>();
			DontDestroyOnLoad( transform.gameObject );
		}
		else {
			print( "bgmctrl delete" );
			Destroy( gameObject );
		}
	}

	void Start () {
    }

    public void playBGM(string bgmFileName)
    {
        string bgmPath = "BGM/" + bgmFileName;

        if (source != null)
        {
            switch (this.eState)
            {
                case E_BGM_STATE.STOP:  //▶
                    if (source.clip != null)
                    {
                        source.Stop();
                    }
                    SetPlayBGM(bgmPath);
                    this.NowBgmFileName = bgmPath;

                    this.eState = E_BGM_STATE.PLAY;
                    break;
                case E_BGM_STATE.PLAY:   //再生　今BGMと次BGM違う場合は切り替え／同じは何もしない
                    if (this.NowBgmFileName != bgmPath)
                    {
                        SetPlayBGM(bgmPath);
                        this.NowBgmFileName = bgmPath;
                    }
                    break;

                // The requested name is not used here: the paused clip continues from where it
                // stopped.
                case E_BGM_STATE.PAUSE:  //再開
                    source.Play();
                    this.eState = E_BGM_STATE.PLAY;
                    break;
            }
        }
    }

    private void SetPlayBGM(string bgmFileName)
    {
        //◆BGM読み込みパス注意
        AudioClip bgmSound = Resources.Load(bgmFileName) as AudioClip;
        // When the clip is not found, only a warning is logged and the previously assigned clip
        // stays on the source.
        if (bgmSound != null)
        {
            source.clip = bgmSound;
            source.Play();
            this.NowBgmFileName = bgmFileName;
        }
        else
        {
            Debug.LogWarning("BGM " + bgmFileName + " is not found.");
        }
    }

    public void pauseBGM()
    {
        if ( source != null)
        {
            source.Pause();
            this.eState = E_BGM_STATE.PAUSE;
        }
    }
    public void resumeBGM()
    {
        if (source != null)
        {
            // From STOP, Play restarts the last assigned clip from its beginning.
            if (this.eState == E_BGM_STATE.PAUSE  ||  this.eState == E_BGM_STATE.STOP)
            {
                source.Play();
                this.eState = E_BGM_STATE.PLAY;
            }
        }
    }
    public void stopBGM()
    {
        if (source != null)
        {
            source.Stop();
            this.eState = E_BGM_STATE.STOP;
        }
    }

    public void update()
    {
    }
}
