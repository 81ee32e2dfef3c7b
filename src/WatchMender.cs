/*
 * Runs a 60-second countdown bar. Every 0.05 seconds it cuts an equal slice from width so the bar
 * reaches zero after 60 seconds. It counts whole seconds down and raises nearTimeOn below ten.
 */
using UnityEngine;
using System.Collections;

public class WatchMender : Singleton<WatchMender> 
{
	public static bool IsTimerOn = false;
	
	private const float MAX_TIME = 60.0f;
	private const float TICKTIME = 1.0f;
	private const float FLOWTIME = 0.05f;
	private const float NEARTIME = 10.0f;

	public static float width;
	private static float width_origin;
	private static System.TimeSpan timer;

	public static bool nearTimeOn = false;

	private static int totalSeconds;

	public static IEnumerator TimerStart( float _barWidth )
	{
		IsTimerOn = true;

		width_origin = _barWidth;
		width = width_origin;

		timer = System.TimeSpan.FromSeconds( MAX_TIME );
		nearTimeOn = false;
		totalSeconds = 0;

		float tick = 0.0f;
		// For a 300-wide bar: 300 / 60 * 0.05 = 0.25 per step, 1200 steps.
		float tickWidth = (width_origin / MAX_TIME) * FLOWTIME;
		
		while (timer.TotalSeconds > 0)
		{
			yield return new WaitForSeconds(FLOWTIME);

			tick += FLOWTIME;
			width -= tickWidth;

			if(timer.TotalSeconds < NEARTIME && !nearTimeOn)
			{
				nearTimeOn = true;
			}

			// IsTimerOn is cleared only here, when the bar passes zero.
			if( width < 0 )
			{
				tick = 0.0f;
				width = 0;
				IsTimerOn = false;
				break;
			}

			// tick must exceed 1.0, so a second is counted after at least 20 steps of 0.05.
			if(tick > TICKTIME)
			{
				tick = 0.0f;
				timer = timer.Add(-System.TimeSpan.FromSeconds(TICKTIME));
			}
		}
	}
}
