/*
 * On dependency-injection initialization, stops the device screen from dimming or going to sleep.
 */
using Zenject;
using UnityEngine;

public class NeverSleepScreen : IInitializable
{
	public void Initialize()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
}
