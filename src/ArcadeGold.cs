/*
 * Adds its value to the Spawner's score, plays the coin sound and destroys itself when an object
 * tagged "ball" hits it.
 */
using UnityEngine;

public class ArcadeGold : MonoBehaviour
{
	public int value = 10;

	private Spawner spawner;

	private void Awake()
	{
		spawner = FindObjectOfType<Spawner>();
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.gameObject.CompareTag("ball"))
		{
			spawner.PlayCoinSound();
			spawner.totalScore += value;
			Destroy(gameObject);
		}
	}
}
