/*
 * Shows and hides a load screen object together with a collider, each after a configurable delay,
 * and reports completion through callbacks. Show turns the screen on at once and calls back after
 * LoadScreenShowTime. Hide waits LoadScreenHideTime, turns it off, then calls back. Every
 * visibility change goes through IsLoadScreenShowed, which keeps _screen and _collider in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class LoadscreenManager : MonoBehaviour
{
    [SerializeField]
    protected bool _loadScreenDefaultState;

    [SerializeField]
    protected GameObject _screen;
    
    [SerializeField]
    protected Collider _collider;

    protected bool isLoadScreenShowed;
      
    [SerializeField]
    protected float LoadScreenShowTime = 0.1f;
    
    [SerializeField]
    protected float LoadScreenHideTime = 0.1f;

    public virtual bool IsLoadScreenShowed {
        get
        {
            return isLoadScreenShowed;
        } 
        protected set
        {
            isLoadScreenShowed = value;

            // Both objects are touched on every set, including the one in Start, so each must be
            // assigned in the inspector.
            _screen.SetActive(IsLoadScreenShowed);
            _collider.enabled = IsLoadScreenShowed;
        }
    }
    
    protected virtual void Start()
    {
        IsLoadScreenShowed = _loadScreenDefaultState;
    }

    public float Show(LevelId nextLevel, Action callback)
    {
        StartCoroutine(ShowCoroutine(nextLevel, callback));

        return LoadScreenShowTime;
    }
    
    protected virtual IEnumerator ShowCoroutine(LevelId nextLevel, Action callback)
    {  
        IsLoadScreenShowed = true;
        
        // WaitForSeconds counts scaled time, so with Time.timeScale at 0 the callback does not
        // run.
        yield return new WaitForSeconds(LoadScreenShowTime);

        if (callback != null)
        {
            callback();
        }
    }

    public float Hide(Action callback)
    {
        StartCoroutine(HideCoroutine(callback));

        return LoadScreenHideTime;
    }
    
    protected virtual IEnumerator HideCoroutine(Action callback)
    {  
        yield return new WaitForSeconds(LoadScreenHideTime);

        IsLoadScreenShowed = false;

        if (callback != null)
        {
            callback();
        }
    }
}
