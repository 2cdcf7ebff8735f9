/*
 * Recommendation popup for the chosen coloring. On start it shows only the filler whose id matches
 * the chosen coloring. On hide, if the push checker asks for it, the push request popup is opened
 * after the base hide and is given a callback that loads the coloring chooser. Otherwise the
 * coloring chooser is loaded directly once the hide ends.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using Zenject;

public class PopupRecomend : PopupScreenWindow
{
	[Inject] private LevelChanger _levelChanger;
	[Inject] private PopupManager _popupManager;
	[Inject] private GameData _gameData;
	[Inject] private ColoringPushRequestChecker _pushRequestChecker;
	[Inject] private InvokeMicroService _invokeMicroService;

	[SerializeField] private List<PopupRecommendFiller> _fillers;

	void Start()
	{
		if (_fillers.IsNullOrEmpty() == false)
		{
            // Every filler is toggled, so fillers for other colorings are switched off, and if
            // none matches, all of them are hidden.
            _fillers.ForEach(obj => obj.Filler.gameObject.SetActive(obj.ColoringId == _gameData.ChoosedColoring));
        }
	}

    protected override void OnHide(Action callback)
	{
        if (_pushRequestChecker.CheckPushRequest())
        {
            base.OnHide(() => 
            {
                if (callback != null)
                    callback();

                // The caller's callback runs first; the push popup is then opened through the
                // invoke service, and the checker is told the popup was shown.
                _invokeMicroService.Invoke(() =>
                {
                    // The Action in the one-element argument array carries the coloring-chooser
                    // load to the push popup.
                    _popupManager.ShowPopup(PopupId.Push, null, new object[1] { new Action(() => { _levelChanger.StartLoadLevel(LevelId.ColoringChoose, true); }) });
                    _pushRequestChecker.RequestPopupWasShown();
                });
            });
        }
        else
        {
            base.OnHide(() => 
            {
                if (callback != null)
                    callback();

                _levelChanger.StartLoadLevel(LevelId.ColoringChoose, true);
            });
        }
    }
}
