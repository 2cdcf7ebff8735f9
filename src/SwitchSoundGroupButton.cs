/*
 * Button that toggles one or more sound groups through SoundManager and shows the matching on or
 * off sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwitchSoundGroupButton : AbstractButton
{
    [SerializeField]
    private List<GameObject> activatedSprite = new List<GameObject>();

    [SerializeField]
    private List<GameObject> deactivatedSprite = new List<GameObject>();

    [SerializeField]
    private List<SoundGroup> groups;

    protected override void Awake()
    {
        base.Awake();

        Refresh();
    }

    protected override void ButtonAction()
    {
        // Each group is toggled on its own, so groups that start in different states stay
        // different after the press.
        groups.ForEach(a => SoundManager.SwitchSoundGroupState(a));
        Refresh();
    }

    private void Refresh()
    {
        if(groups.IsNullOrEmpty())
        {
            return;
        }

        // The sprites follow the first group's state only; an empty or null list leaves them
        // untouched.
        var state = SoundManager.GetSoundGroupState(groups[0]);
        activatedSprite.ForEach(a => a.SetActive(state));
        deactivatedSprite.ForEach(a => a.SetActive(!state));
    }
}
