/*
 * Singleton that opens the voting URL and sets IsVotingAvailibale to false; the flag starts as
 * true and is created in OnAwake.
 */
using UnityEngine;

/// <summary>
/// Основная логика показа рейта.
/// </summary>
public class RateController : SingletonMonoBehaviour<RateController>
{
	public SerializedPrefsBool IsVotingAvailibale;

	protected override void OnAwake()
	{
		IsVotingAvailibale = new SerializedPrefsBool("RateController.IsVotingAvailibale_01".EncryptToBase64(), true);
	}

	public void RateNow()
	{
		Transition();
	}

	void Transition()
	{
		RateController.Instance.IsVotingAvailibale.Value = false;
		Application.OpenURL(ServicesIds.VotingURL);
	}
}
