/*
 * Holds score and coins as statics; instance is the last bike woken.
 */
using UnityEngine;

public class BikeController : MonoBehaviour
{
	public static BikeController instance;
	public static int score;
	public static int coinsCollected;
	public GameObject characterRagdoll;

	void Awake()
	{
		instance = this;
	}
}
