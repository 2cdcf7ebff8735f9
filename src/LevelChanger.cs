/*
 * Runs scene changes in three steps. StartLoadLevel can show the LoadscreenManager first.
 * LoadLevel records the previous scene and loads the target by its enum name. OnLevelLoaded,
 * hooked to SceneManager.sceneLoaded in the constructor, hides the screen and announces
 * completion. The IsLoadingStarted flag blocks new requests from the first accepted call until the
 * next scene-loaded notification.
 */
using System;
using UnityEngine;
using Zenject;
using UnityEngine.SceneManagement;
 
public class LevelChanger
{
    [Inject] 
    private readonly LoadscreenManager _loadscreen;
    
    // Callback for level changing
    public event Action<LevelId> OnStartLoad;

    public event Action<LevelId> OnEndLoad; 
    
    /// <summary>
    /// Set on the first accepted StartLoadLevel and cleared only in OnLevelLoaded; while it is
    /// true, further requests are dropped, not queued.
    /// </summary>
    protected bool IsLoadingStarted;
    
    public event Action OnLoadScreenHide;
    public event Action OnLoadScreenShow;
 
    public LevelChanger()
    {
        SceneManager.sceneLoaded += OnLevelLoaded;
    }   
    
    // Return current Level
    public LevelId CurrentLevel
    {
        // Enum.Parse throws ArgumentException when the active scene's name is not a LevelId
        // member, so every scene read here must be named after one.
        get { return (LevelId)Enum.Parse(typeof(LevelId), SceneManager.GetActiveScene().name); }
    }
 
    public LevelId PreviousScene { get; private set; }
 
    protected virtual void OnLevelLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        IsLoadingStarted = false;
        
        if (_loadscreen.IsLoadScreenShowed)
        {
            // OnLoadScreenHide fires only after the LoadscreenManager hide delay, so it arrives
            // after OnEndLoad below; loads without a shown screen never raise it.
            _loadscreen.Hide(() =>
            {
                if (OnLoadScreenHide != null)
                {
                    OnLoadScreenHide();
                }    
            });
        }
        
        // all changed event
        if (OnEndLoad != null)
        {
            OnEndLoad(CurrentLevel);
        }
    }
 
    public virtual void StartLoadLevel(LevelId level, bool withLoadScreen)
    {
        if (IsLoadingStarted)
        {
            return;
        }
        
        // Set before any event or screen call, so a second click during the show delay is already
        // rejected.
        IsLoadingStarted = true;        
        
        if (withLoadScreen)
        {
            // before load event
            if (OnLoadScreenShow != null)
            {
                OnLoadScreenShow();
            }
            
            // LoadLevel is deferred to the Show callback, which runs after LoadScreenShowTime (0.1
            // s by default); the returned duration is not used.
            _loadscreen.Show(level, () =>
            {
                LoadLevel(level);
            });
        }
        else 
        {
            LoadLevel(level);
        }
    }

    protected virtual void LoadLevel(LevelId level)
    {
        // Captured before SceneManager.LoadScene replaces the active scene; reloading the same
        // level stores that same level here.
        PreviousScene = CurrentLevel;
        
        // before load event
        if (OnStartLoad != null)
        {
            OnStartLoad(level);
        }
        
        SceneManager.LoadScene(level.ToString());
    }
}
