/*
 * Fades a full-screen UI Image between clear and black by animating its alpha over a given number
 * of seconds, one MEC coroutine per fade, reached through the static instance. Both fades share
 * fadeCancel: CancelFades stops whichever fade is running, and starting a fade clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using MEC;

public class SceneFader : MonoBehaviour
{
	// Singleton
	private static SceneFader S = null;
	public static SceneFader instance { get { return S; } }

	private Image blackPanel;
	private bool fadeCancel;

	void Awake ()
	{
		S = this;
	}

	void Start()
	{
		blackPanel = this.GetComponent<Image> ();
	}

	public void StartFadeFromBlack(float sec)
	{
		Timing.RunCoroutine (FadeFromBlack (sec));
	}

	public void StartFadeToBlack(float sec)
	{
		Timing.RunCoroutine (FadeToBlack (sec));
	}

	public void CancelFades()
	{
		fadeCancel = true;
	}
	
	private IEnumerator<float> FadeFromBlack(float fadeSeconds)
	{
		fadeCancel = false;
		float startTime = Time.time;
		float endTime = startTime + fadeSeconds;
		
		Color c = blackPanel.color;
		while (c.a != 0.0f && !fadeCancel)
		{
			float tempA = c.a;
			// InverseLerp clamps progress to 0..1, so alpha reaches exactly 0 once Time.time
			// passes endTime; the fade always starts from full black. With 1.5 s, at 0.75 s
			// progress is 0.5 and alpha is 0.5.
			float progress = Mathf.InverseLerp (startTime, endTime, Time.time);
			tempA = Mathf.Lerp (1f, 0f, progress);
			if (tempA < 0f)
			{
				tempA = 0f;
			}
			c.a = tempA;
			blackPanel.color = c;
			yield return Timing.WaitForOneFrame;
		}
		// Make sure it doesn't lag past its due time.
		c.a = 0.0f;
		// This also runs after a cancel, so cancelling snaps the panel fully clear.
		blackPanel.color = c;
	}

	private IEnumerator<float> FadeToBlack(float fadeSeconds)
	{
		fadeCancel = false;
		float startTime = Time.time;
		float endTime = startTime + fadeSeconds;
		
		Color c = blackPanel.color;
		while (c.a != 1.0f && !fadeCancel)
		{
			float tempA = c.a;
			// This mirrors the fade from black: alpha climbs from 0 no matter where it stands now,
			// and reaches exactly 1 at endTime.
			float progress = Mathf.InverseLerp (startTime, endTime, Time.time);
			tempA = Mathf.Lerp (0f, 1f, progress);
			if (tempA > 1f)
			{
				tempA = 1f;
			}
			c.a = tempA;
			blackPanel.color = c;
			yield return Timing.WaitForOneFrame;
		}
		// Make sure it doesn't lag past its due time.
		c.a = 1.0f;
		// A cancelled fade to black likewise snaps the panel fully black.
		blackPanel.color = c;
	}
}
