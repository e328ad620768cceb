using UnityEngine;

public class LevelComplete : MonoBehaviour
{
	public static LevelComplete instance;
	// Each star's lit image is its child 0.
	public GameObject[] stars;
	public UILabel score;

	void Awake()
	{
		instance = this;
	}
}
