/*
 * Creates the start scene in code: each object gets a name, an optional parent and the components
 * that code looks up, and GameObject.Find can reach each one by name. Children are added in the
 * order in which their readers index them. The referenced values then go into a new UIManager's
 * public fields by reflection, matched by field name. The behaviours added here only run Awake and
 * Start on the next Engine.Frame, after Build has returned.
 */
using System.Collections.Generic;
using UnityEngine;

// The start scene, built as its scene file would hold it: an object for each thing that UIManager's fields
// reference, with the components that the code looks up on it, then UIManager with those fields set.
public static class StartScene
{
	public static void Build()
	{
		var homePanel = Panel("HomePanel", true);
		homePanel.gameObject.AddComponent<TweenPosition>();
		var levelPanel = Panel("LevelPanel", false);
		levelPanel.gameObject.AddComponent<TweenPosition>();
		// Starts 1550 to the right, off screen; the tests expect OnBack to bring it back to this
		// x.
		levelPanel.transform.localPosition = new Vector3(1550, 0, 0);
		var mainPanel = Panel("MainPanel", true);
		var loadingpanel = Panel("LoadingPanel", false);
		// Active but with alpha 0, so it is in the hierarchy yet invisible until something raises
		// the alpha.
		var levelCompletePanel = Panel("LevelCompletePanel", true, 0);
		var instructionPanel = Panel("InstructionPanel", false);
		Add("Instructions", instructionPanel.transform);
		Add("HelpBack", instructionPanel.transform).SetActive(false);
		var setting = Add("Settings");
		setting.SetActive(false);
		var levelScrollView = Add("LevelScrollView", levelPanel.transform);
		levelScrollView.AddComponent<SpringPanel>();

		var screens = new GameObject[3];
		var levels = new GameObject[30];
		var minScore = new int[30];
		var coinsPerLevel = new int[30];
		for (int i = 0; i < 30; i++) {
			// ??= makes a screen only at the first level of each ten: i 0, 10 and 20 create
			// LevelScreen1, 2 and 3, and the other levels reuse them.
			screens[i / 10] ??= Add("LevelScreen" + (i / 10 + 1), levelScrollView.transform);
			levels[i] = Button("Level" + (i + 1), screens[i / 10]);
			// Stars is added before Lock, so Lock is child 1, which DataManager.OnStart and the
			// tests read as the lock marker.
			Add("Stars", levels[i].transform);
			Add("Lock", levels[i].transform);
			// Level1 needs 1000 and Level30 needs 3900; Level1 has 10 coins and Level30 has 39.
			minScore[i] = 1000 + 100 * i;
			coinsPerLevel[i] = 10 + i;
		}
		var bikes = new List<GameObject>();
		for (int i = 0; i < 3; i++) {
			bikes.Add(Add("BikeModel" + (i + 1)));
			// The bikes sit 1000 apart to the left, at x 0, -1000 and -2000.
			bikes[i].transform.localPosition = new Vector3(-1000 * i, 0, 0);
		}

		var levelComplete = levelCompletePanel.gameObject.AddComponent<LevelComplete>();
		levelComplete.stars = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			levelComplete.stars[i] = Add("Star" + (i + 1), levelCompletePanel.transform);
			// Lit is each star's only child, so it is child 0; it starts hidden, and
			// Program.StarsLit counts it only when it is active with an x scale above 0.
			var lit = Add("Lit", levelComplete.stars[i].transform);
			lit.AddComponent<TweenScale>();
			lit.SetActive(false);
		}
		levelComplete.score = Label("Score", levelCompletePanel);
		var sound = Add("SoundManger");
		sound.AddComponent<AudioSource>();
		var soundManger = sound.AddComponent<SoundManger>();
		soundManger.engineSound = new AudioClip { name = "Engine" };
		soundManger.starSound = new AudioClip { name = "Star" };
		Add("GameManager").AddComponent<GameManager>();
		var bike = Add("Bike").AddComponent<BikeController>();
		bike.characterRagdoll = Add("Ragdoll", bike.transform);
		Add("Camera");

		var inGamePlayPanel = Panel("InGamePlayPanel", false);
		// Each key must be the exact name of a public field of UIManager, because GetField returns
		// null for any other name and SetValue on null throws. home and homePanelGO get the same
		// object.
		var fields = new Dictionary<string, object> {
			["levelScrollView"] = levelScrollView.AddComponent<UIScrollView>(),
			["homePanel"] = homePanel,
			["levelPanel"] = levelPanel,
			["mainPanel"] = mainPanel,
			["loadingpanel"] = loadingpanel,
			["inGamePlayPanel"] = inGamePlayPanel,
			["pausePanel"] = Panel("PausePanel", false),
			["levelCompletePanel"] = levelCompletePanel,
			["gameOverPanel"] = Panel("GameOverPanel", false),
			["fadepanel"] = Panel("FadePanel", false, 0),
			["bikeSelectionPanel"] = Panel("BikeSelectionPanel", false),
			["instructionPanel"] = instructionPanel,
			["setting"] = setting,
			["home"] = homePanel.gameObject,
			["homePanelGO"] = homePanel.gameObject,
			["levelPanelGO"] = levelPanel.gameObject,
			["mainPanelGO"] = mainPanel.gameObject,
			["loadingPanelGO"] = loadingpanel.gameObject,
			["checkmarkON"] = Button("ON", setting).AddComponent<UISprite>(),
			["checkmarkOFF"] = Button("OFF", setting).AddComponent<UISprite>(),
			["Levels"] = levels,
			["minScore"] = minScore,
			["coinsPerLevel"] = coinsPerLevel,
			["clickSound"] = new AudioClip { name = "Click" },
			["Bikes"] = bikes,
			["flipLabel"] = Label("Flip", inGamePlayPanel),
			["levelDisplay"] = Label("LevelDisplay", inGamePlayPanel),
			["collectedCoins"] = Label("CollectedCoins", inGamePlayPanel),
			["scoreDisplay"] = Label("ScoreDisplay", inGamePlayPanel),
			["coinImage"] = Add("CoinImage", inGamePlayPanel.transform).transform,
			["levelScreen1"] = screens[0],
			["levelScreen2"] = screens[1],
			["levelScreen3"] = screens[2],
			["loadingSlider"] = Add("LoadingBar", loadingpanel.transform).AddComponent<UISlider>(),
			["leftArrow"] = Add("LeftArrow", levelPanel.transform).transform,
			["rightArrow"] = Add("RightArrow", levelPanel.transform).transform,
			["bikeLeftArrow"] = Add("BikeLeftArrow").transform,
			["bikeRightArrow"] = Add("BikeRightArrow").transform,
			["play"] = Add("Play", homePanel.transform).AddComponent<TweenPosition>().transform,
			["settings"] = Add("Setting", homePanel.transform).AddComponent<TweenPosition>().transform,
			["upgrades"] = Add("Upgrades", homePanel.transform).AddComponent<TweenPosition>().transform,
			["NextlevelButton"] = Add("Next", levelCompletePanel.transform),
			["newBikePos"] = new Vector3(0, 2, 0),
			["Temp"] = Add("Temp").AddComponent<UISlider>(),
		};
		// UIManager is the last object added, and its fields are set right after, before any frame
		// calls its Awake or Start.
		var ui = Add("UIManager").AddComponent<UIManager>();
		foreach (var field in fields) {
			typeof(UIManager).GetField(field.Key).SetValue(ui, field.Value);
		}
	}

	/// <summary>
	/// With no parent the object stays at the root, where activeInHierarchy depends only on its own
	/// flag.
	/// </summary>
	static GameObject Add(string name, Transform parent = null)
	{
		var gameObject = new GameObject(name);
		if (parent != null) {
			gameObject.transform.SetParent(parent);
		}
		return gameObject;
	}

	static UIPanel Panel(string name, bool active, float alpha = 1)
	{
		var panel = Add(name).AddComponent<UIPanel>();
		panel.gameObject.SetActive(active);
		panel.alpha = alpha;
		return panel;
	}

	static UILabel Label(string name, Component parent)
	{
		return Add(name, parent.transform).AddComponent<UILabel>();
	}

	/// <summary>
	/// The UIButton lets Program.Click find the object by name and set it as UIButton.current.
	/// </summary>
	static GameObject Button(string name, GameObject parent)
	{
		var button = Add(name, parent.transform);
		button.AddComponent<UIButton>();
		return button;
	}
}
