/*
 * Counts a destroyed crate when the OnObstacleBreak message sent by Break reaches this object.
 */
using UnityEngine;

public class Crate : MonoBehaviour 
{

	void OnObstacleBreak()
	{
		ScoreController.instance.cratesDestroyed ++;
	}
}
