/*
 * Button that reloads the active scene by passing LevelChanger.CurrentLevel back into
 * StartLoadLevel with the load screen.
 */
using UnityEngine;
using Zenject;

public class LevelChangerReloadSceneButton : AbstractButton
{
    [Inject] 
    private readonly LevelChanger _levelCanger;

    protected override void ButtonAction()
    {
        _levelCanger.StartLoadLevel(_levelCanger.CurrentLevel, true);
    }
}
