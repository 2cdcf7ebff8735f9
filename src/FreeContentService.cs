/*
 * Content service where both IsPaidVersion and IsUnlockAll return true, so ad checks such as
 * banners and the interstitial button treat everything as unlocked. It subscribes to purchases but
 * its handler does nothing, and nothing in this class raises OnUnlockAll.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Zenject;

public class FreeContentService : IContentService, IInitializable, IDisposable
{
    [Inject]
    private Store.InAppController _inAppController;
    [Inject]
    private Store.InAppDictionary _inAppDictionary;

    public event Action OnUnlockAll;

    public bool IsPaidVersion { get { return true; } }
    public bool IsUnlockAll { get { return true; } }

    public void Initialize()
    {
        _inAppController.OnPurchaseSuccesses += OnPurchaseSuccess;
    }

    public void Dispose()
    {
        _inAppController.OnPurchaseSuccesses -= OnPurchaseSuccess;
    }

    void OnPurchaseSuccess(Store.InAppProduct product)
    {
    }
}
