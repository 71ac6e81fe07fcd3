/*
 * Hold-to-reset button. Pressing shows a slider that fills over the set number of seconds, and
 * only a full hold calls resetSceneControl. That call switches the menu to panel 5 and asks
 * RunManager to reset the scene. Releasing early stops the timer, hides and zeroes the slider, and
 * sets timeScale to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ResetScene : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
	public Slider ResetSceneSlider;
	public GameObject HoldIndicator;
	[Range(1f, 10f)]
	public float seconds = 1;
	public Menu menu;

	#region EventTrigger_Methods

	public void OnPointerEnter (PointerEventData eventData){
		HoldIndicator.SetActive(true);
	}
	public void OnPointerExit(PointerEventData eventData){
		HoldIndicator.SetActive(false);
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
		ResetSceneSlider.gameObject.SetActive(true);
		// Time has to run while the button is held, because the timer below advances by
		// Time.deltaTime, which is 0 when paused.
		Time.timeScale = 1;
		StartCoroutine(TrackTimePressed());
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		// StopAllCoroutines also ends any other coroutine running on this component.
		StopAllCoroutines();
		ResetSceneSlider.gameObject.SetActive(false);
		ResetSceneSlider.value = 0;
		Time.timeScale = 0f;
    }
	IEnumerator TrackTimePressed()
	{
		float time = 0;
		while (time < seconds)
		{
			// With seconds = 2, holding for 1 second fills the slider to 0.5.
			ResetSceneSlider.value = time / seconds;
			time += Time.deltaTime;
			yield return null;
		}

		resetSceneControl();
		
	}
	#endregion
	public void resetSceneControl()
	{
		ResetSceneSlider.value = 0;

        menu.OpenPanel(5);
        RunManager.instance.resetScene();
	}
}
