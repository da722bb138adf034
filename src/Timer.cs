using UnityEngine;

/// <summary>
/// Measures how long something takes: End logs the seconds since Start.
/// </summary>
public class Timer
{
	private float startTime;

	public void Start()
	{
		startTime = Time.realtimeSinceStartup;
	}

	public void End()
	{
		Debug.Log("Timer: " + (Time.realtimeSinceStartup - startTime).ToString("F2") + " s");
	}
}
