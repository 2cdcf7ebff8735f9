using System;
using System.IO;
using Host;
using Store;
using TMPro;
using UnityEngine;
using Xunit;
using Zenject;

// The full-version offer's purchase button, with the store stand-in (not paid) and the editor's store.
public class StoreTests
{
    private const string Window = "ProjectContext/PopupCamera(Clone)/PopupFullVersion(Clone)/Window";

    [Fact]
    public void UnpaidPurchaseLeavesTheProductNotOwnedAndEditorStoreOwnsIt()
    {
        var host = new GameHost();
        host.Start(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
        var store = host.Find("ProjectContext/InAppController(Clone)");
        var screen = host.Find("ProjectContext/InAppController(Clone)/ConnectionToStoreScreen");
        var product = (NonConcumableProductData)ProjectContext.Instance.Container.Resolve<InAppDictionary>().GetObject(InAppProduct.FullVersion);
        // As ColoringController opens it for a picture in the InApp state: decline and pick callbacks.
        host.Find("ProjectContext/PopupCamera(Clone)").GetComponent<PopupManager>()
            .ShowPopup(PopupId.FullVersion, null, new Action(() => { }), new Action(() => { }));
        host.Wait(0.4f);
        var price = host.Find($"{Window}/BuyButton/Price").GetComponent<TextMeshPro>();
        Assert.Equal("2.99 USD", price.text);   // the price the store's product list gave

        host.Exec("network off");   // no connection: the message box and nothing else
        host.Exec($"tap {Window}/BuyButton");
        Assert.Single(host.Output, l => l.StartsWith("[dialog]"));
        Assert.DoesNotContain(host.Output, l => l.StartsWith("[store] purchase"));
        host.Exec("dialog 1");
        host.Exec("network on");

        var watch = false;
        Action<string> onPrint = line => { if (line.StartsWith("[store] purchase")) watch = screen.activeSelf; };
        Engine.Printed += onPrint;
        host.Exec($"tap {Window}/BuyButton");
        Engine.Printed -= onPrint;
        Assert.True(watch);   // the connecting screen was up while the store worked
        Assert.False(screen.activeSelf);
        Assert.False(product.IsPurchased.Value);
        Assert.Equal("2.99 USD", price.text);

        // The editor's store completes every purchase at once.
        store.SetActive(false);
        Build.Set(store.GetComponent<InAppController>(), "_inAppManager", ProjectContext.Instance.Container.Instantiate<EditorInAppManager>(new object[0]));
        store.SetActive(true);
        host.Exec($"tap {Window}/BuyButton");
        Assert.True(product.IsPurchased.Value);
        Assert.False(screen.activeSelf);
        Assert.Equal("Bought", price.text);
        Assert.False(host.Find($"{Window}/BuyButton").GetComponent<Collider>().enabled);
        Assert.DoesNotContain(host.Output, l => l.StartsWith("[exception]") || l.StartsWith("[error]"));
    }
}
