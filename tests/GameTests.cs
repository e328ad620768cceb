/*
 * Each test's constructor sends Console output into a StringWriter and calls Program.Start, which
 * clears PlayerPrefs and the played-audio list, sets the time scale to 1, and loads and runs the
 * start scene. xUnit builds a new instance for each test, so each test begins from that state. The
 * tests drive the game through Program.Play, which runs ten seconds after each step, or through
 * Program.Click and Program.Run where a check must land part of the way in.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Each test starts as a new launch (the engine's state is static, as Unity's is, so the tests of this one class
// run one at a time) and plays through UIManager as the example's scene joins it.
public class GameTests
{
	/// <summary>
	/// This starts empty for each test, so the Regex counts below see only this test's lines.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	UIManager ui { get { return UIManager.instance; } }

	public GameTests()
	{
		Console.SetOut(output);
		Program.Start();
	}

	/// <summary>
	/// This checks only the object's own flag, not its parents' flags.
	/// </summary>
	static bool Shown(Component widget)
	{
		return widget.gameObject.activeSelf;
	}

	/// <summary>
	/// The lock marker is child 1 of the level button, because StartScene adds Stars and then Lock.
	/// </summary>
	static bool Locked(string level)
	{
		return GameObject.Find(level).transform.GetChild(1).gameObject.activeSelf;
	}

	[Fact]
	public void StartShowsHomeWithOnlyTheFirstLevelOpenAndSoundOn()
	{
		Assert.True(Shown(ui.homePanel));
		Assert.False(Locked("Level1"));
		Assert.True(Locked("Level2"));
		// Start cleared PlayerPrefs, so this "ON" is written by the game on launch.
		Assert.Equal("ON", PlayerPrefs.GetString("SOUND"));
	}

	[Fact]
	public void ProgressOpensLevelsUpToTheReachedOneAndIsNeverLowered()
	{
		// With 4 completed, OnReset opens the levels up to Level5 and leaves Level6 locked,
		// because the reached level is one past the completed one; clicking the locked Level6
		// starts no play.
		PlayerPrefs.SetInt("LevelCompleted", 4);
		Program.Play("OnReset", "OnLevelSelect:Level6");
		Assert.False(Locked("Level5"));
		Assert.True(Locked("Level6"));
		Assert.False(Shown(ui.inGamePlayPanel));
		// Level5's minimum score is 1400, so 2600 is 1200 over it, beyond the 1013 over the
		// minimum that earns three stars in a later test.
		Program.Play("OnLevelSelect:Level5", "2600", "OnGameComplete");
		Assert.Equal(5, PlayerPrefs.GetInt("LevelCompleted"));
		Assert.Equal(3, PlayerPrefs.GetInt("Level5"));
		// Each lower result leaves the saved values as they were. Completing Level5 while it was
		// the reached level made Level6 reachable, but not Level7.
		Program.Play("OnReplay", "0", "OnGameComplete", "OnMenu", "OnLevelSelect:Level2", "OnGameComplete", "OnMenu");
		Assert.Equal(5, PlayerPrefs.GetInt("LevelCompleted"));
		Assert.Equal(3, PlayerPrefs.GetInt("Level5"));
		Assert.False(Locked("Level6"));
		Assert.True(Locked("Level7"));
	}

	[Fact]
	public void CrashShowsGameOverAndRepositionResumesPlayAfterAboutSevenTenthsOfASecond()
	{
		Program.Play("OnLevelSelect:Level1", "OnGameOver");
		Assert.True(Shown(ui.gameOverPanel));
		Assert.False(Shown(ui.inGamePlayPanel));
		Program.Click("OnRepos");
		// Click and Run, used instead of Play, check the state part of the way in: about 0.6 s
		// after the click the bike is back at newBikePos and play is shown, but play only starts
		// by 0.8 s.
		Program.Run(0.6f);
		Assert.False(BikeController.instance.characterRagdoll.activeSelf);
		Assert.Equal(ui.newBikePos.y, BikeController.instance.transform.position.y);
		Assert.True(Shown(ui.inGamePlayPanel));
		Assert.False(UIManager.isGameStart);
		Program.Run(0.2f);
		Assert.True(UIManager.isGameStart);
	}

	[Fact]
	public void PlayAndBackSlideTheHomeAndLevelPanels()
	{
		Program.Play("OnPlay");
		Assert.True(ui.levelPanelGO.activeSelf);
		// Home slides left to x -1394 and the level panel moves from 1550 to 0; Back reverses
		// both.
		Assert.Equal(-1394, ui.homePanelGO.transform.localPosition.x);
		Assert.Equal(0, ui.levelPanelGO.transform.localPosition.x);
		Program.Play("OnBack");
		Assert.Equal(0, ui.homePanelGO.transform.localPosition.x);
		Assert.Equal(1550, ui.levelPanelGO.transform.localPosition.x);
	}

	[Fact]
	public void ArrowsTurnTheLevelPagesAndHideAtTheEnds()
	{
		var spring = ui.levelScrollView.GetComponent<SpringPanel>();
		Program.Play("OnPlay", "OnRightArrow");
		// Each page turn moves the spring target by 1000; with three level screens, the second
		// right turn reaches the last screen and hides the right arrow.
		Assert.Equal(-1000, spring.target.x);
		Assert.True(Shown(ui.leftArrow) && Shown(ui.rightArrow));
		Program.Play("OnRightArrow");
		Assert.False(Shown(ui.rightArrow));
		Program.Play("OnLeftArrow", "OnLeftArrow");
		Assert.Equal(0, spring.target.x);
		Assert.False(Shown(ui.leftArrow));
	}

	[Fact]
	public void AnOpenLevelLoadsWithItsCoinsAndTheInstructionsOnlyTheFirstTime()
	{
		Program.Click("OnLevelSelect:Level1");
		Program.Run(1);
		Assert.True(Shown(ui.loadingpanel));
		Program.Run(9);
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(Shown(ui.loadingpanel));
		Assert.True(Shown(ui.inGamePlayPanel));
		Assert.Equal("Level 1", ui.levelDisplay.text);
		// Level1's coin total is coinsPerLevel[0], which StartScene sets to 10, so the label reads
		// "0/10".
		Assert.Equal("0/" + ui.coinsPerLevel[0], ui.collectedCoins.text);
		Assert.True(Shown(ui.instructionPanel));
		Program.Play("OnMenu", "OnLevelSelect:Level1");
		Assert.True(Shown(ui.inGamePlayPanel));
		Assert.False(Shown(ui.instructionPanel));
	}

	[Fact]
	public void TheScoreLabelFollowsTheBike()
	{
		Program.Play("OnLevelSelect:Level1", "345");
		Assert.Equal("345", ui.scoreDisplay.text);
	}

	[Fact]
	public void PauseFreezesTimeAndEscapeResumesOnlyOnALaterPress()
	{
		Program.Play("OnLevelSelect:Level1", "OnPause");
		Assert.True(Time.timeScale < 0.001f);
		Assert.True(Shown(ui.pausePanel));
		Program.Play("OnContinue");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Shown(ui.inGamePlayPanel));
		// Each Play step runs ten seconds, so each Escape here falls on a later frame than the
		// press before it; the first press pauses and the second resumes.
		Program.Play("Escape");
		Assert.True(Shown(ui.pausePanel));
		Program.Play("Escape");
		Assert.False(Shown(ui.pausePanel));
		Assert.Equal(1, Time.timeScale);
		// OnContinue resumes play between the two presses, so the second Escape pauses again.
		Program.Play("Escape", "OnContinue", "Escape");
		Assert.True(Shown(ui.pausePanel));
	}

	[Fact]
	public void TheScoreCountsToItsExactValueAndEachStarNeedsMoreThanItsThreshold()
	{
		int minScore = ui.minScore[0];
		Program.Play("OnLevelSelect:Level1", "0", "OnGameComplete");
		Assert.Equal(0, Program.StarsLit());
		Program.Play("OnReplay", (minScore + 1000).ToString(), "OnGameComplete");
		// With Level1's minScore of 1000, a score of 2000 lights two stars and 2013 lights three,
		// so the third star's threshold lies between them.
		Assert.Equal(2, Program.StarsLit());
		Program.Play("OnReplay", (minScore + 1013).ToString(), "OnGameComplete");
		Assert.Equal(3, Program.StarsLit());
		Assert.Equal((minScore + 1013).ToString(), LevelComplete.instance.score.text);
	}

	[Fact]
	public void NextLoadsTheFollowingLevelAndIsHiddenAfterTheLast()
	{
		// With 29 completed, OnReset opens the levels up to Level30. Completing Level29 shows
		// Next, and completing Level30, the last of the 30 levels, hides it.
		PlayerPrefs.SetInt("LevelCompleted", 29);
		Program.Play("OnReset", "OnLevelSelect:Level29", "500", "OnGameComplete");
		Assert.True(ui.NextlevelButton.activeSelf);
		Program.Play("OnNextLevel");
		Assert.Equal(30, Application.loadedLevel);
		Assert.Equal("Level 30", ui.levelDisplay.text);
		Assert.Equal("0", ui.scoreDisplay.text);
		Assert.Equal("0/" + ui.coinsPerLevel[29], ui.collectedCoins.text);
		Program.Play("OnGameComplete");
		Assert.False(ui.NextlevelButton.activeSelf);
	}

	[Fact]
	public void ReplayFadesAndReloadsTheSameLevelWithTheStarsCleared()
	{
		Program.Play("OnLevelSelect:Level1", "2600", "OnGameComplete", "OnReplay");
		Assert.Equal(0, Program.StarsLit());
		Program.Play("OnPause");
		Program.Click("OnReplay");
		// Half a second into a replay from pause, time runs again and the fade panel is part of
		// the way through, with alpha between 0.3 and 0.7.
		Program.Run(0.5f);
		Assert.Equal(1, Time.timeScale);
		Assert.InRange(ui.fadepanel.alpha, 0.3f, 0.7f);
		Program.Run(10);
		// Level1 loads three times: on the first selection, on the replay from the complete screen
		// and on the replay from pause.
		Assert.Equal(3, Regex.Matches(output.ToString(), "Scene loaded: Level1").Count);
		Assert.Equal(0, ui.fadepanel.alpha);
		Assert.False(Shown(ui.pausePanel));
		Assert.True(Shown(ui.inGamePlayPanel));
	}

	[Fact]
	public void MenuAndResetLoadTheStartSceneAnew()
	{
		Program.Play("OnLevelSelect:Level1", "OnPause", "OnMenu");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Shown(ui.homePanel));
		Assert.False(Shown(ui.pausePanel));
		Program.Play("OnPlay", "OnReset");
		Assert.True(Shown(ui.homePanel));
		Assert.Equal(0, ui.homePanelGO.transform.localPosition.x);
	}

	[Fact]
	public void SettingsOpenAndCloseByTheirButtonAndByEscape()
	{
		Program.Play("OnSetting");
		Assert.True(ui.setting.activeSelf);
		Assert.False(ui.home.activeSelf);
		Program.Play("OnSettingBack");
		Assert.False(ui.setting.activeSelf);
		Assert.True(ui.home.activeSelf);
		Program.Play("OnSetting", "Escape");
		Assert.False(ui.setting.activeSelf);
		Assert.True(ui.home.activeSelf);
	}

	[Fact]
	public void TheSoundButtonsSaveTheSettingThatEngineAndStarSoundsFollow()
	{
		// AudioSource.played is cleared only by Program.Start, so the clips found in the second
		// half were played after sound was set to ON.
		Program.Play("OnSetting", "OnSoundOnOff:OFF", "OnSettingBack", "OnLevelSelect:Level1", "2600", "OnGameComplete");
		Assert.Equal("OFF", PlayerPrefs.GetString("SOUND"));
		Assert.DoesNotContain(SoundManger.instance.engineSound, AudioSource.played);
		Assert.DoesNotContain(SoundManger.instance.starSound, AudioSource.played);
		Program.Play("OnMenu", "OnSetting", "OnSoundOnOff:ON", "OnSettingBack", "OnLevelSelect:Level1", "2600", "OnGameComplete");
		Assert.Equal("ON", PlayerPrefs.GetString("SOUND"));
		Assert.Contains(SoundManger.instance.engineSound, AudioSource.played);
		Assert.Contains(SoundManger.instance.starSound, AudioSource.played);
	}

	[Fact]
	public void HelpShowsTheInstructionsAndGoesBackHome()
	{
		Program.Play("OnHelp");
		Assert.True(Shown(ui.instructionPanel));
		// Child 1 of the instruction panel is HelpBack, which StartScene adds hidden.
		Assert.True(ui.instructionPanel.transform.GetChild(1).gameObject.activeSelf);
		Assert.False(Shown(ui.homePanel));
		Program.Play("OnHelpback");
		Assert.False(Shown(ui.instructionPanel));
		Assert.True(Shown(ui.homePanel));
	}

	[Fact]
	public void BikeArrowsSlideEveryBikeOneSlideAtATimeAndHideAtTheEnds()
	{
		Program.Play("OnupGrade");
		Assert.True(Shown(ui.bikeSelectionPanel));
		Assert.False(Shown(ui.bikeLeftArrow));
		// A second click half a second into the slide is ignored, so the counter ends at 1, not 2.
		Program.Click("OnRightArrowBike");
		Program.Run(0.5f);
		Program.Click("OnRightArrowBike");
		Program.Run(10);
		Assert.Equal(1, ui.bikeCounter);
		// The last argument is the number of decimal places that are compared.
		Assert.Equal(1000, ui.Bikes[0].transform.localPosition.x, 1);
		Assert.Equal(0, ui.Bikes[1].transform.localPosition.x, 1);
		Program.Play("OnRightArrowBike");
		Assert.False(Shown(ui.bikeRightArrow));
		Program.Play("OnLeftArrowBike", "OnLeftArrowBike");
		Assert.Equal(0, ui.Bikes[0].transform.localPosition.x, 1);
		Assert.False(Shown(ui.bikeLeftArrow));
		Program.Play("OnSelectBike");
		Assert.False(Shown(ui.bikeSelectionPanel));
		Assert.True(Shown(ui.homePanel));
	}

	[Fact]
	public void MoreGamesAndReviewOpenTheStorePages()
	{
		Program.Play("OnMoreGames", "OnReview");
		Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/developer?id=", output.ToString());
		Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/details?id=", output.ToString());
	}

	[Fact]
	public void EscapeQuitsOnlyFromTheStartScene()
	{
		// In a level, Escape pauses; in the start scene it calls Application.Quit, which prints
		// that line.
		Program.Play("OnLevelSelect:Level1", "Escape");
		Assert.True(Shown(ui.pausePanel));
		Assert.DoesNotContain("Application.Quit", output.ToString());
		Program.Play("OnMenu", "Escape");
		Assert.Contains("Application.Quit", output.ToString());
	}

	[Fact]
	public void NextReplayAndMenuEachAskForAnInterstitial()
	{
		Program.Play("OnLevelSelect:Level1", "OnGameComplete", "OnNextLevel", "OnGameComplete", "OnReplay", "OnMenu");
		// Next, Replay and Menu each print one AdmobAd line, and the other steps print none.
		Assert.Equal(3, Regex.Matches(output.ToString(), "AdmobAd: interstitial").Count);
	}
}
