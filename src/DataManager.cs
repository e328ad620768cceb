using UnityEngine;

// The saved progress: the highest level completed ("LevelCompleted") and each level's best stars.
public static class DataManager
{
	// Shows each level button's lock marker, its second child, on the levels above the reached one.
	public static void OnStart(int reachedLevelNumber)
	{
		for (int i = 0; i < UIManager.instance.Levels.Length; i++) {
			UIManager.instance.Levels[i].transform.GetChild(1).gameObject.SetActive(i >= reachedLevelNumber);
		}
	}

	// Saves the progress and the stars, never lowering either, and returns the level now reachable.
	public static int OnLevelComplete(int reachedLevelNumber, string levelName, int stars)
	{
		int level = int.Parse(levelName.Substring(5));
		if (level > PlayerPrefs.GetInt("LevelCompleted")) {
			PlayerPrefs.SetInt("LevelCompleted", level);
		}
		if (stars > PlayerPrefs.GetInt(levelName)) {
			PlayerPrefs.SetInt(levelName, stars);
		}
		return level == reachedLevelNumber ? level + 1 : reachedLevelNumber;
	}
}
