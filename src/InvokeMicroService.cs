/*
 * Runs an action at the end of the current frame through a coroutine. A null action is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class InvokeMicroService : MonoBehaviour
{
  public void Invoke(Action action)
  {
    StartCoroutine("InvokeCoroutine", action);
  }

  IEnumerator InvokeCoroutine(Action action)
  {
    yield return new WaitForEndOfFrame();
    if (action != null)
      action();
  }
}
