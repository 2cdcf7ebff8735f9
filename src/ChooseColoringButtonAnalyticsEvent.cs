/// <summary>
/// Button whose press logs a fixed GAME analytics event to AppMetrica.
/// </summary>
public class ChooseColoringButtonAnalyticsEvent : AbstractButton
{
	protected override void ButtonAction()
	{
		AnalyticsEventSender.LogEventToAppMetrica("GAME", new System.Collections.Generic.List<string>()
		{
			"Tap_choose_Doctor",
		});
	}
}
