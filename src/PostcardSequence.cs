/*
 * Fades its own CanvasGroup in, then spawns each postcard prefab as a child, 2 s apart. Each one
 * grows from zero scale to its prefab scale with an overshoot ease. It fades in if it has a
 * CanvasGroup, and a sound plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PostcardSequence : MonoBehaviour
{
	public List<GameObject> postcards = new List<GameObject>();
	private const float SpawnDelay = 2f;
	private const float AnimationDuration = 0.5f;

	private void Start()
	{
		LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 1f, 0.25f)
			.setOnComplete(() => 
			{
				StartCoroutine(SpawnPostcardsSequence());
			});
	}

	private IEnumerator SpawnPostcardsSequence()
	{
		for (int i = 0; i < postcards.Count; i++)
		{
			// The delay comes only between postcards: with three entries, spawns happen at 0, 2
			// and 4 s.
			if (i > 0)
			{
				yield return new WaitForSeconds(SpawnDelay);
			}

			GameObject postcard = postcards[i];
			// A null entry is skipped after its wait, so it still takes up its 2 s slot.
			if (postcard == null) continue;

			GameObject instance = Instantiate(postcard, transform);
			// The instantiated scale is kept as the target of the grow tween.
			Vector3 originalScale = instance.transform.localScale;
			instance.transform.localScale = Vector3.zero;

			CanvasGroup canvasGroup = instance.GetComponent<CanvasGroup>();
			if (canvasGroup != null)
			{
				canvasGroup.alpha = 0f;
				LeanTween.alphaCanvas(canvasGroup, 1f, AnimationDuration);
			}

			GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("Postcard").GetComponent<AudioSource>());
			LeanTween.scale(instance, originalScale, AnimationDuration)
				.setEaseOutBack();
		}
	}
}
