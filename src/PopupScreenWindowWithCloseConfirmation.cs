using System;

//попап с эффектом смещения по вертикали и всплывающим контентом внутри
public class PopupScreenWindowWithCloseConfirmation : PopupScreenWindow
{
	/// <summary>
	/// Subclasses ask the player and call exactly one of the two actions; the manager keeps input
	/// disabled until one of them runs.
	/// </summary>
	public virtual void AskToClosePopup(Action OnSuccess, Action OnFailed)
	{	
	}
}
