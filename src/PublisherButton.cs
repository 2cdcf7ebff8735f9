/*
 * A button that checks for an internet connection and, only on success, logs in the editor and
 * opens the publisher's store page.
 */
using UnityEngine;

public class PublisherButton : AbstractButton
{
	protected override void ButtonAction()
	{
		InternetConnection.CheckConnection(InternetSuccesses, null, InternetConnection.LostInternetMessage.transition);
	}

	protected void InternetSuccesses()
	{
		StringExtensions.LogEditor("Переход по ссылке на издателя", Color.green);
		Application.OpenURL("https://play.google.com/store/apps/dev?id=PUBLISHER_ID");
	}
}
