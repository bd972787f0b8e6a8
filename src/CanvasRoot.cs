/*
 * Fades a CanvasGroup from transparent to opaque with a per-frame coroutine, or hides it at once.
 * Starting a new fade or hiding stops any fade that is still running.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CanvasRoot : MonoBehaviour 
{
	public CanvasGroup canvasGroup;
	public Coroutine canvasFadeInRoutine;

	float fadeSpeed = 10f;

	public void FadeInCanvasGroup(float? speed = 10f)
	{
		fadeSpeed = (float)speed;

		StopFadeInCanvasGroup();
		canvasFadeInRoutine = StartCoroutine (FadeInCanvasGroupRoutine());
	}

	IEnumerator FadeInCanvasGroupRoutine()
	{
		canvasGroup.alpha = 0f;

		yield return null;

		while (true) 
		{
			if (canvasGroup.alpha < 1f) 
			{
				// Closes a fraction of the remaining gap each frame. At speed 10 and 0.016 seconds
				// per frame, 16% of the gap closes per frame, so alpha approaches 1 geometrically.
				canvasGroup.alpha = Mathf.Lerp (canvasGroup.alpha, 1f, RealTime.deltaTime * fadeSpeed);
			} else 
			{
				StopCoroutine (canvasFadeInRoutine);
				canvasGroup.alpha = 1f;
			}

			yield return null;
		}

	}

	void StopFadeInCanvasGroup()
	{
		if (canvasFadeInRoutine != null) 
		{
			StopCoroutine (canvasFadeInRoutine);
		}
	}

	public void HideCanvasGroup()
	{
		StopFadeInCanvasGroup ();

		canvasGroup.alpha = 0f;
	}
}
