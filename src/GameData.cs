/*
 * Holds the chosen coloring, a game-complete flag and per-coloring completion counts held in
 * SerializedPrefsInt objects. The counters dictionary is filled lazily on first use by any of the
 * counting members, with one entry per ColoringID value. Each entry is keyed by the
 * EncryptToBase64 form of "<id>.CompletedCycle" and starts at 0.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameData {

	public ColoringID ChoosedColoring = ColoringID.Picnic;
	public bool GameComplete;
	private SceneManager _sceneManager;

	private Dictionary<ColoringID, string> _gamesLinksDictionary = new Dictionary<ColoringID, string>(){
		{ColoringID.Picnic, "https://redirect.appmetrica.yandex.com/serve/PICNIC_TRACKING_LINK_ID" },
		{ColoringID.shop, "https://redirect.appmetrica.yandex.com/serve/SHOP_TRACKING_LINK_ID" }
	};

	private Dictionary<ColoringID, SerializedPrefsInt> _completeCounter = new Dictionary<ColoringID, SerializedPrefsInt>();

	public string GameURL(ColoringID coloringId)
    {
        // Only IDs present in the table have a URL. Any other ID makes the dictionary indexer
        // throw KeyNotFoundException.
        return _gamesLinksDictionary[coloringId];
    }

    public string CurrentGameURL()
    {
        return GameURL(ChoosedColoring);
    }

	public int CompletedGames {
		get {

			if (_completeCounter.IsNullOrEmpty()){
				FillDictionary();
			}

			// Sums all colorings; for example, 2 Picnic and 1 shop completions give 3.
			var completedGames = 0;

			foreach (var complete in _completeCounter.Values)
			{
				completedGames += complete.Value;
			}

			return completedGames;
		}
	}
	
	public int CompleteCounter (ColoringID coloringID) {

		if (_completeCounter.IsNullOrEmpty()){
			FillDictionary();
		}
		return _completeCounter[coloringID].Value;
	}

	public void CompleteColoring () {
		if (_completeCounter.IsNullOrEmpty()){
			FillDictionary();
		}
		GameComplete = true;
		// Counts the completion against the currently chosen coloring.
		_completeCounter[ChoosedColoring].Value++;
	}

	

	private void FillDictionary () {
		List<ColoringID> allColoringsIDs = Enum.GetValues(typeof(ColoringID)).Cast<ColoringID>().ToList();
		allColoringsIDs.ForEach(id => {
			var completeCycleKey = (id.ToString() + ".CompletedCycle").EncryptToBase64();
			_completeCounter.Add(id,new SerializedPrefsInt(completeCycleKey, 0));
		});
	}

}
