/*
 * Window type that adds nothing to PopupScreenWindow's own behavior.
 */
using UnityEngine;
using SmartLocalization;

public class PopupChooseLanguage : PopupScreenWindow {

}
