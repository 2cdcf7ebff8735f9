/*
 * Button whose ButtonAction asks the injected LevelChanger to load the serialized _levelId with
 * the load screen; LoadLevel is virtual for subclasses.
 */
using UnityEngine;
using Zenject;

public class LevelChangerButton : AbstractButton
{
    [Inject] 
    private readonly LevelChanger levelCanger;  
    
    [SerializeField]
    private LevelId _levelId;

    protected override void ButtonAction()
    {
        LoadLevel();
    }   
    
    protected virtual void LoadLevel()
    {    
        levelCanger.StartLoadLevel(_levelId, true);
    }
}
