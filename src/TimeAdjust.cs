/*
 * Static helpers pause the game by muting audio and zeroing time scale, and unpause it by unmuting
 * and restoring normal timing; the pause flag pauses at Start.
 */
using System;
using UnityEngine;
public class TimeAdjust : MonoBehaviour
{
	public bool pause;
	private void Start()
	{
		if (this.pause)
		{
			TimeAdjust.setPause();
		}
	}
	public static void setPause()
	{
		TimeAdjust.mute(true);
		Time.timeScale = 0f;
	}
	public static void setUnPause()
	{
		TimeAdjust.mute(false);
		TimeAdjust.resetTime();
	}
	public static void resetTime()
	{
		Time.timeScale = 1f;
		// Restores the fixed timestep and the frame-delta cap along with normal speed.
		Time.fixedDeltaTime = 0.01f;
		Time.maximumDeltaTime = 0.3333333f;
	}
	public static void mute(bool v)
	{
		foreach (AudioSource audioSource in UnityEngine.Object.FindObjectsOfType<AudioSource>())
		{
			if (audioSource != null)
			{
				audioSource.mute = v;
			}
		}
		if (PlayerManager.audioGame != null)
		{
			PlayerManager.audioGame.mute = v;
		}
	}
}
