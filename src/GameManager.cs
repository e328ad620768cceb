using UnityEngine;

public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	void Awake()
	{
		instance = this;
	}

	// After a crash the bike is put back at the place that UIManager holds for it.
	public void GenrateNewBike()
	{
		BikeController.instance.transform.position = UIManager.instance.newBikePos;
		UIManager.instance.isRepositionedBike = true;
	}
}
