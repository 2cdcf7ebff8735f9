/*
 * Sets the application's target frame rate to 60 when the object starts.
 */
using UnityEngine;

public class FrameRateUnlocker : MonoBehaviour
{
	void Start()
	{
		Application.targetFrameRate = 60;
	}
}
