/*
 * Runs the game's menus and in-level UI. On wake it reads saved progress from PlayerPrefs. It then
 * switches panels between home, level select, loading, gameplay, pause, level complete and game
 * over, and loads level scenes asynchronously. Other scripts reach it through the static instance
 * and the static isGameStart, currentLevel and currentLevelName; the loading coroutines set these,
 * and the replay and next-level handlers reuse them. On level completion a coroutine counts the
 * score up, awards stars against minScore and passes the result to DataManager, while Update polls
 * Escape and refreshes the score label and carousel arrows every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so each awakened UIManager overwrites it and the most recent one is what
	/// other scripts reach.
	/// </summary>
	public static UIManager instance = null;
	private void OnApplicationPause(bool pauseStatus)
	{
	}
	void Awake() {
		Application.targetFrameRate = 60;
        instance = this;
		// The next level to reach is one past the saved completed level: a stored 4 gives 5, and
		// no saved key gives 1.
		if (PlayerPrefs.HasKey ("LevelCompleted")) {
			reachedLevelNumber = PlayerPrefs.GetInt("LevelCompleted") + 1;
		} else {
			reachedLevelNumber = 1;
		}
		// DataManager gets the reached level in Awake, before any Start in the scene runs.
		DataManager.OnStart (reachedLevelNumber);
		// Stays false until a level has finished loading and the gameplay panel is shown.
		isGameStart = false;
	}
	public static bool isGameStart;

    public UIScrollView levelScrollView;

    public UIPanel homePanel;
    public UIPanel levelPanel;
    public UIPanel mainPanel;
    public UIPanel loadingpanel;
    public UIPanel inGamePlayPanel;
    public UIPanel pausePanel;
    public UIPanel levelCompletePanel;
    public UIPanel gameOverPanel;
    public UIPanel fadepanel;
	public UIPanel bikeSelectionPanel;
	public UIPanel instructionPanel;
    public GameObject setting;

    public GameObject home;

    public GameObject homePanelGO;
    public GameObject levelPanelGO;
    public GameObject mainPanelGO;
    public GameObject loadingPanelGO;

    public UISprite checkmarkON;
    public UISprite checkmarkOFF;
    public GameObject[] Levels;

    public int[] minScore;
    public int[] coinsPerLevel;

	public AudioClip clickSound;
	public List<GameObject> Bikes;


    public UILabel flipLabel;
    public UILabel levelDisplay;
    public UILabel collectedCoins;
    public UILabel scoreDisplay;
    public Transform coinImage;

    public GameObject levelScreen1;
    public GameObject levelScreen2;
    public GameObject levelScreen3;

    public UISlider loadingSlider;

    public Transform leftArrow;
    public Transform rightArrow;

	public Transform bikeLeftArrow;
	public Transform bikeRightArrow;

    public Transform play;
    public Transform settings;
    public Transform upgrades;
    private TweenPosition homePanelPosition;
    private TweenPosition levelPanelPosition;
    private TweenPosition playPosition;
    private TweenPosition settingsPosition;
    private TweenPosition upgradesPosition;

    public GameObject NextlevelButton;

    int reachedLevelNumber;
    public static string currentLevelName;
    public static int currentLevel;
    DataStore ds;
	string data;

	public string InterstitialAdmobWP8 = "ca-app-pub-0000000000000000/0000000000";

    // Use this for initialization
    void Start()
    {
		// launchCount is static, so it survives scene reloads; each Start that passes this check
		// toggles it between 1 and 0.
		if (Application.internetReachability != NetworkReachability.NotReachable && Application.platform != RuntimePlatform.OSXEditor) {
			launchCount++;
			if (launchCount == 2) {
				launchCount = 0;
			}
		}
        homePanelPosition = homePanel.GetComponent<TweenPosition>();
        levelPanelPosition = levelPanel.GetComponent<TweenPosition>();
        playPosition = play.GetComponent<TweenPosition>();
        settingsPosition = settings.GetComponent<TweenPosition>();
        upgradesPosition = upgrades.GetComponent<TweenPosition>();
        // The level scroll starts on its first page, where there is nothing to the left; Update
        // re-evaluates both arrows every frame after this.
        leftArrow.gameObject.SetActive(false);

        // The default is written only when no value is stored, so the player's earlier choice is
        // kept.
        if (!PlayerPrefs.HasKey("SOUND"))
        {
            PlayerPrefs.SetString("SOUND", "ON");
        }

		// Static, so it is reset here after each scene load to allow bike arrow presses.
		isLeftOrRight = true;
    }
	private static int launchCount = 0;
	private int count = 0;

	public void OnupGrade()
	{
		playBtnClickfx ();
		homePanelGO.SetActive (false);
		bikeSelectionPanel.gameObject.SetActive (true);
	}
	bool canResumeWithEscape = false;
	private IEnumerator AllowEscapeResume()
	{
		// WaitForSeconds runs on scaled time, and OnPause sets timeScale to 0.000001. This tiny
		// wait therefore lasts about one real second: at 60 fps each frame adds about 1.7e-8
		// scaled seconds, so the 1e-6 wait takes roughly 60 frames.
		yield return new WaitForSeconds (0.000001f);
		canResumeWithEscape = true;
	}
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
			if (inGamePlayPanel.gameObject.activeSelf) {
				OnPause ();
				// The pause panel becomes active during this same Escape press, so resume is gated
				// on canResumeWithEscape. It is cleared here, as a resume by the on-screen button
				// leaves it set, and set only by the coroutine a moment later, which stops one key
				// press from pausing and resuming at once.
				canResumeWithEscape = false;
				StartCoroutine ("AllowEscapeResume");
			}
            // Full alpha means the level-select panel is showing, so Escape slides back to the
            // home panel.
            if (levelPanel.alpha == 1)
            {
                OnBack();
            }
			// This check runs after the pause check above, so its order within this block matters
			// for canResumeWithEscape.
			if (pausePanel.gameObject.activeSelf && canResumeWithEscape) {
				OnContinue ();
				canResumeWithEscape = false;
			}
            if (setting.gameObject.activeSelf)
            {
                OnSettingBack();
            }
			// Escape quits the application only from the scene at build index 0.
			if (Application.loadedLevel < 1) {
				Application.Quit ();
			}
        }
        // The score label mirrors the static BikeController.score every frame.
        scoreDisplay.text = BikeController.score.ToString();

        // Level pages sit 1000 units apart on the spring target. A target of 0 shows only the
        // right arrow, -1000 shows both, and -2000 shows only the left.
        if (levelScrollView.GetComponent<SpringPanel>().target.x > -1)
        {
            leftArrow.gameObject.SetActive(false);
            rightArrow.gameObject.SetActive(true);
        }
        else if (levelScrollView.GetComponent<SpringPanel>().target.x < -1900)
        {
            leftArrow.gameObject.SetActive(true);
            rightArrow.gameObject.SetActive(false);
        }
        else
        {
            leftArrow.gameObject.SetActive(true);
            rightArrow.gameObject.SetActive(true);
        }

		// bikeCounter bounds the bike arrows. With three bikes, 0 hides the left arrow and 2 hides
		// the right one.
		if (bikeCounter == Bikes.Count-1) {
			bikeRightArrow.gameObject.SetActive (false);
		} else {
			bikeRightArrow.gameObject.SetActive (true);
		}
		if (bikeCounter == 0) {
			bikeLeftArrow.gameObject.SetActive (false);
		} else {
			bikeLeftArrow.gameObject.SetActive (true);
		}
    }
  
    #region Designing stage functions

    public void OnLevelSelect()
    {
        // The level opens only when the pressed button's second child is inactive; that child's
        // state decides whether the level can be started.
        if (!UIButton.current.transform.GetChild(1).gameObject.activeSelf)
        {
            currentLevelName = UIButton.current.name;
            // The button name must be "Level" followed by a number, since Substring(5) skips five
            // characters. For example, "Level12" gives 12, and any other name makes int.Parse
            // throw.
            currentLevel = int.Parse(currentLevelName.Substring(5));

			loadingpanel.gameObject.SetActive (true);
            StartCoroutine("LoadLevel");
			// Alpha 0 hides these panels while loading runs; LoadLevel deactivates them and then
			// restores alpha 1 for their next use.
			levelPanelGO.GetComponent <UIPanel> ().alpha = 0;
			homePanelGO.GetComponent <UIPanel> ().alpha = 0;
        }
    }

	bool LevelCompleteCheck = false;
    IEnumerator LoadLevel()
    {
        levelDisplay.text = "Level " + currentLevel;

        Application.LoadLevelAsync(currentLevelName);

		// Progress here is driven by time, not by the scene load, and the loop ends only when the
		// value reaches exactly 1. The average step is deltaTime times 0.25, so at 60 fps the bar
		// takes about 240 frames, or 4 seconds.
		while (loadingSlider.value != 1) {
			loadingSlider.value += Time.deltaTime * Random.Range (0.0f, 0.5f);
			yield return 0;
		}
	
		yield return new WaitForSeconds (0.5f);

		levelPanel.gameObject.SetActive (false);
		homePanel.gameObject.SetActive (false);
		loadingpanel.gameObject.SetActive (false);
		mainPanel.gameObject.SetActive (false);
		levelPanel.alpha = 1;
		homePanel.alpha = 1;
		BikeController.coinsCollected = 0;
		BikeController.score = 0;
        inGamePlayPanel.gameObject.SetActive(true);
        isGameStart = true;
        SoundManger.instance.EngineSound();

		BikeController.score = 0;
		BikeController.coinsCollected = 0;
		// Shows "0/N", with N taken from coinsPerLevel at the level minus one; level 3 reads
		// coinsPerLevel[2].
		collectedCoins.text =  0 + "/" + coinsPerLevel[currentLevel - 1];
		// The flag is stored as soon as the instructions are shown, so they appear automatically
		// only once across sessions.
		if (!PlayerPrefs.HasKey ("isForFirstTime")) {
			instructionPanel.gameObject.SetActive (true);
			PlayerPrefs.SetInt ("isForFirstTime", 1);
		}
		if (Application.internetReachability != NetworkReachability.NotReachable && Application.platform != RuntimePlatform.OSXEditor) {
			LevelCompleteCheck = false;
		}

    }
	public void OnHelp()
	{
		playBtnClickfx ();
		homePanel.gameObject.SetActive (false);
		instructionPanel.gameObject.SetActive (true);
		// This child is shown only when instructions are opened from Help, and OnHelpback hides it
		// again, so the first-time display after loading does not include it.
		instructionPanel.transform.GetChild (1).gameObject.SetActive (true);
	}
	public void OnHelpback()
	{
		playBtnClickfx ();
		instructionPanel.transform.GetChild (1).gameObject.SetActive (false);
		homePanel.gameObject.SetActive (true);
		instructionPanel.gameObject.SetActive (false);
	}
	public void OnMoreGames()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Sample+Studio");
	}
	public void OnReview()
	 {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.motorbike3d.hillclimbracing");	}
    public void OnNextLevel()
    {
		AdmobAd.Instance().LoadInterstitialAd();

        BikeController.score = 0;
        BikeController.coinsCollected = 0;
		ResetStars ();
        loadingSlider.value = 0;
		mainPanel.gameObject.SetActive(true);
		loadingpanel.gameObject.SetActive (true);
		levelCompletePanel.alpha = 0;
        // The next level name comes from the current one: "Level7" gives currentLevel 8 and the
        // name "Level8". The slider was reset above so that LoadLevel's progress loop runs again
        // from 0.
        currentLevel = int.Parse(currentLevelName.Substring(5));
        currentLevel++;
        currentLevelName = "Level" + currentLevel;
		Debug.Log ("OnNext");
        StartCoroutine("LoadLevel");
    }

    public void OnBack()
    {
		playBtnClickfx ();

		// This mirrors OnPlay: home returns to x 0 and the level panel slides out to x 1550.
		iTween.MoveTo (homePanelGO, iTween.Hash("x", 0,"islocal",true));
		iTween.MoveTo (levelPanelGO,  iTween.Hash("x", 1550,"islocal",true));
    }

    public void OnRepos()
    {
        // Gameplay is held off while a new bike is generated; WaitToRegenerateBike turns it back
        // on after 0.7 seconds of scaled time.
        isGameStart = false;
        BikeController.instance.characterRagdoll.SetActive(false);
        gameOverPanel.gameObject.SetActive(false);
        inGamePlayPanel.gameObject.SetActive(true);
        GameManager.instance.GenrateNewBike();
        SoundManger.instance.EngineSound();
        StartCoroutine(WaitToRegenerateBike());
    }

    IEnumerator WaitToRegenerateBike()
    {
        float elapsedTime = 0;
        while(elapsedTime<0.7f)
        {
            elapsedTime += Time.deltaTime;
            yield return 0;
        }
        isGameStart = true;
    }

    public void OnReset()
    {
        // Reloads the scene at build index 0, which drops all per-scene UI state.
        Application.LoadLevel(0);
    }

    public void OnSettingBack()
    {
        playBtnClickfx();
        home.gameObject.SetActive(true);
        setting.gameObject.SetActive(false);
    }

    public void OnSetting()
    {
		playBtnClickfx ();
        home.gameObject.SetActive(false);
        setting.gameObject.SetActive(true);
    }

   public void playBtnClickfx()
    {
        // The sound plays at the position of the object named "Camera". If no object has that
        // name, Find returns null and this line throws.
        AudioSource.PlayClipAtPoint(clickSound, GameObject.Find("Camera").transform.position);
    }

    public void OnPlay()
    {
        playBtnClickfx();
        levelPanelGO.SetActive(true);

		iTween.MoveTo (homePanelGO, iTween.Hash ("x", -1394, "islocal", true));
		iTween.MoveTo (levelPanelGO, iTween.Hash("x", 0, "islocal", true));
    }

    /// <summary>
    /// Cross-fades at 0.5 alpha per second, so a fully visible home panel fades out in about 2
    /// seconds.
    /// </summary>
    IEnumerator ScreenChange()
    {
        while (homePanel.alpha > 0)
        {
            homePanel.alpha -= (Time.deltaTime * 0.5f);
            levelPanel.alpha += (Time.deltaTime * 0.5f);
            yield return 0;
        }
    }

    public void OnLeftArrow()
    {
        playBtnClickfx();
        rightArrow.gameObject.SetActive(true);
        // The SpringPanel is enabled so it animates toward the new target. A left press adds 1000
        // and moves back one page; a right press subtracts 1000.
        levelScrollView.GetComponent<SpringPanel>().enabled = true;
        levelScrollView.GetComponent<SpringPanel>().target.x += 1000;
        if (levelScrollView.GetComponent<SpringPanel>().target.x > -1)
        {
            leftArrow.gameObject.SetActive(false);
        }
    }

    public void OnRightArrow()
    {
        playBtnClickfx();
        leftArrow.gameObject.SetActive(true);
        levelScrollView.GetComponent<SpringPanel>().enabled = true;
        levelScrollView.GetComponent<SpringPanel>().target.x -= 1000;
        if (levelScrollView.GetComponent<SpringPanel>().target.x < -1900)
        {
            rightArrow.gameObject.SetActive(false);
        }

    }
    #endregion

    #region Character_Controll_functions

    public void OnPause()
    {
        playBtnClickfx();
        // A tiny nonzero scale slows physics and scaled-time coroutines about a millionfold. The
        // Escape-resume delay in AllowEscapeResume depends on this value.
        Time.timeScale = 0.000001f;
        pausePanel.gameObject.SetActive(true);
        inGamePlayPanel.gameObject.SetActive(false);
    }

    public void OnContinue()
    {
        playBtnClickfx();
        Time.timeScale = 1;
        pausePanel.gameObject.SetActive(false);
        inGamePlayPanel.gameObject.SetActive(true);
    }

    public void OnReplay()
    {
		AdmobAd.Instance().LoadInterstitialAd();
		playBtnClickfx();
        BikeController.score = 0;
        BikeController.coinsCollected = 0;
		ResetStars ();
        gameOverPanel.gameObject.SetActive(false);
		pausePanel.gameObject.SetActive(false);
        loadingSlider.value = 0;
        // Time scale is restored before the fade starts, because FadeInOut advances alpha by
        // Time.deltaTime and would barely move while paused.
        Time.timeScale = 1;
		fadepanel.gameObject.SetActive (true);
		StartCoroutine (FadeInOut ());
    }
	 
	private IEnumerator  FadeInOut() {
		// The panel fades at 1 alpha per second. Each loop ends only when alpha equals exactly 1,
		// and later exactly 0.
		while (fadepanel.alpha != 1) {
			fadepanel.alpha += Time.deltaTime;
			yield return 0;
		}
        // Yielding the async operation suspends the coroutine until the level scene has finished
        // loading.
        yield return Application.LoadLevelAsync(currentLevelName);
		while (fadepanel.alpha != 0) {
			fadepanel.alpha -= Time.deltaTime;
			yield return 0;
		}
		yield return new WaitForSeconds (0.5f);
		levelPanel.gameObject.SetActive (false);
		homePanel.gameObject.SetActive (false);
		loadingpanel.gameObject.SetActive (false);
		mainPanel.gameObject.SetActive (false);
		levelPanel.alpha = 1;
		homePanel.alpha = 1;

		inGamePlayPanel.gameObject.SetActive(true);
		isGameStart = true;
		SoundManger.instance.EngineSound();
		if (Application.internetReachability != NetworkReachability.NotReachable && Application.platform != RuntimePlatform.OSXEditor) {
			LevelCompleteCheck = false;
		}
	}
	public void OnMenu()
	{
		AdmobAd.Instance().LoadInterstitialAd();
		playBtnClickfx();         
		// Time scale is reset first because a pause may have left it near zero when the scene
		// changes.
		Time.timeScale = 1;
		ResetStars();
		Application.LoadLevel ("StartScene");
	}
    public void OnGameComplete()
    {
		count++;
		if (Application.internetReachability != NetworkReachability.NotReachable && Application.platform != RuntimePlatform.OSXEditor) {
			if (!LevelCompleteCheck) {
				LevelCompleteCheck = true;
				if (count == 5) {
					count = 0;
				}
			}
		}
        isGameStart = false;
        inGamePlayPanel.gameObject.SetActive(false);
        // At level 30 the Next button is hidden, so OnNextLevel is not offered beyond that level.
        if (currentLevel == 30)
        {
            NextlevelButton.SetActive(false);
        }
        levelCompletePanel.alpha = 1;
        StartCoroutine("ScoreCounting");
    }
	void ResetStars(){
		// Runs only while the complete panel is active. Star fills are scaled to zero so their
		// TweenScale replays from nothing on the next completion.
		if (levelCompletePanel.gameObject.activeSelf) {
			for (int i = 0; i < 3; i++) {
				LevelComplete.instance.stars [i].transform.GetChild (0).localScale = Vector3.zero;
			}
			levelCompletePanel.alpha = 0;
		}
	}
    IEnumerator ScoreCounting()
    {
		
        int stars = 0;
        int counter = 0;
        while (counter != BikeController.score)
        {
            // The displayed score climbs 20 per frame, and the last step clamps to the final
            // score. A score of 2610 takes 131 frames, a score of 0 skips the loop, and a negative
            // score ends after one clamped step.
            counter += 20;
            if (counter > BikeController.score)
            {
                counter = BikeController.score;
            }
            // Star thresholds are minScore plus 0, 500 and 1000, and each must be strictly
            // exceeded. Example: with minScore 2000, a score of 2600 gives two stars and 3000
            // still gives only two. The tween and sound are triggered once, on the frame a
            // threshold is passed.
            if (counter > minScore[currentLevel - 1] && stars < 1)
            {
                LevelComplete.instance.stars[0].transform.GetChild(0).gameObject.SetActive(true);
                LevelComplete.instance.stars[0].transform.GetChild(0).GetComponent<TweenScale>().Play();
                SoundManger.instance.StarSound();
                stars = 1;

            }
            if (counter > minScore[currentLevel - 1] + 500 && stars < 2)
            {
                LevelComplete.instance.stars[1].transform.GetChild(0).gameObject.SetActive(true);
                LevelComplete.instance.stars[1].transform.GetChild(0).GetComponent<TweenScale>().Play();
                SoundManger.instance.StarSound();
                stars = 2;
            }
            if (counter > minScore[currentLevel - 1] + 1000 && stars < 3)
            {
                LevelComplete.instance.stars[2].transform.GetChild(0).gameObject.SetActive(true);
                LevelComplete.instance.stars[2].transform.GetChild(0).GetComponent<TweenScale>().Play();
                SoundManger.instance.StarSound();
                stars = 3;
            }

            LevelComplete.instance.score.text = counter.ToString();
            yield return 0;
        }

        // The earned star count and level name go to DataManager, and the returned value becomes
        // the new reached level.
        reachedLevelNumber = DataManager.OnLevelComplete(reachedLevelNumber, currentLevelName, stars);
    }

    public void OnGameOver()
    {
        inGamePlayPanel.gameObject.SetActive(false);
        gameOverPanel.gameObject.SetActive(true);
    }
    #endregion


    public void OnSoundOnOff()
    {
        playBtnClickfx();

        // Only buttons named "ON" or "OFF" change the stored setting; any other name leaves it
        // unchanged.
        if (UIButton.current.name.Equals("ON"))
        {
            PlayerPrefs.SetString("SOUND", "ON");
        }
        if (UIButton.current.name.Equals("OFF"))
        {
            PlayerPrefs.SetString("SOUND", "OFF");
        }
    }

    #region Bike_Selection_functions
	public bool isRepositionedBike;

    public int bikeCounter;

    public Vector3 newBikePos;
    public UISlider Temp;

    public static bool isLeftOrRight;

	public void OnLeftArrowBike(){
        playBtnClickfx();
		// isLeftOrRight blocks a new slide while bikes are moving. Every bike is shifted 1000
		// units, and the first moveBike to finish releases the lock.
		if(isLeftOrRight)
        {
            bikeCounter--;
			isLeftOrRight = false;
        	foreach(GameObject bike in Bikes)
        	{
				StartCoroutine(moveBike(bike,bike.transform.localPosition - new Vector3(1000,0,0)));
        	}
		}
	}


    public void OnRightArrowBike(){
        playBtnClickfx();
		if(isLeftOrRight)
        {
            bikeCounter++;
            isLeftOrRight = false;
        	foreach(GameObject bike in Bikes)
        	{
				StartCoroutine(moveBike(bike,bike.transform.localPosition + new Vector3(1000,0,0)));
        	}
		}
    }

    public void OnSelectBike()
    {
        playBtnClickfx();
        homePanel.gameObject.SetActive(true);
        mainPanel.gameObject.SetActive(true);
		bikeSelectionPanel.gameObject.SetActive (false);
    }

    IEnumerator moveBike(GameObject bike,Vector3 newPos)
    {
        float elapsedTime = 0;
        while(elapsedTime<1)
        {
            elapsedTime += Time.deltaTime;
            // Lerping from the current position with a growing t eases the bike toward its target.
            // Once elapsedTime reaches 1, Lerp clamps t and the bike lands exactly on newPos after
            // about one second.
            bike.transform.localPosition = Vector3.Lerp(bike.transform.localPosition, newPos, elapsedTime);
            yield return 0;
        }
        isLeftOrRight = true;
    }
    #endregion
}
