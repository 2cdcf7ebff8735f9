using UnityEngine;

/// <summary>
/// Logs the press and hands it to the RateController singleton's RateNow.
/// </summary>
public class RateButton : AbstractButton
{
	protected override void ButtonAction()
	{
        Debug.Log("rate button pressed");
        RateController.Instance.RateNow();
	}
}
