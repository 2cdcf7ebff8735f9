/*
 * Window type that adds nothing to PopupScreenWindow's own behavior.
 */
using UnityEngine;

public class PopupConfirmExitFromGameplay : PopupScreenWindow {

}
