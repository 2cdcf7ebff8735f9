using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Host.Build;

// The chooser's island pager, and the endless carousel as a caller would subclass it.
public class PagingTests
{
    [Fact]
    public void SwipeMovesOnePageAndOnlyThatIslandTakesTaps()
    {
        var host = new GameHost();
        host.Start(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
        var scroll = host.Find("Islands").GetComponent<SoftClosingScroll>();
        BoxCollider Hit(string island) => host.Find($"Islands/{island}/PlayButton").GetComponent<BoxCollider>();

        host.Exec("swipe 1500 500");   // a quick flick to the left: the next page
        host.Wait(0.4f);
        Assert.Equal(1, scroll.CurrentID);
        Assert.Equal(-20.48f, scroll.transform.localPosition.x, 2);
        Assert.True(Hit("shop").enabled);
        Assert.False(Hit("Picnic").enabled);
        Assert.False(host.Find("Islands/Picnic/PlayButton").GetComponent<tk2dUIItem>().HostTap());
    }

    public class Item : BaseScrollItem
    {
        public int Selected;
        public override void OnSelect() => Selected++;
    }

    public class Carousel : BaseEndlessScroll<Item>
    {
        public void Fill(List<Item> items) => _itemsInScroll = items;
    }

    [Fact]
    public void CarouselWrapsTheEndItemAndTakesOneScrollAtATime()
    {
        Engine.Reset();
        Carousel carousel;
        tk2dUIItem rightButton, background;
        List<Item> items;
        List<Transform> slots;
        using (Engine.DeferAwake())
        {
            Obj("UIManager").AddComponent<tk2dUIManager>();
            var cam = Obj("Camera", (Transform)null, 0, 0, -10).AddComponent<Camera>();
            cam.orthographic = true;
            cam.gameObject.AddComponent<tk2dUICamera>();
            var root = Obj("Carousel");
            background = Add<tk2dUIItem>(Obj("Background", root));
            slots = Enumerable.Range(0, 5).Select(i => Obj("Slot" + i, root, (i - 2) * 3).transform).ToList();
            items = Enumerable.Range(0, 5).Select(i => Obj("Item" + i, root).AddComponent<Item>()).ToList();
            carousel = Add<Carousel>(root, ("_scrollPositions", slots), ("_backgroundUIItem", background));
            rightButton = Add<tk2dUIItem>(Obj("Right", root));
            Add<BaseScrollButton>(rightButton.gameObject, ("_scroll", carousel), ("_toRight", true));
        }
        Engine.RunFrame(0.02f);
        carousel.Fill(items);
        carousel.Init();   // item 0 in the middle slot; slot i holds item -(i - 2), wrapped
        int SlotOf(int item) => slots.IndexOf(items[item].transform.parent);
        Assert.Equal(new[] { 2, 1, 0, 4, 3 }, Enumerable.Range(0, 5).Select(SlotOf));

        Assert.True(rightButton.HostTap());
        Assert.True(rightButton.HostTap());   // a second scroll while the first runs is not taken up
        Engine.RunFrame(0.1f);
        Assert.Equal(0, SlotOf(3));   // the end item wraps to the first slot at once
        Assert.Equal(Vector3.zero, items[3].transform.localPosition);
        Assert.NotEqual(Vector3.zero, items[2].transform.localPosition);   // the others slide one slot
        Assert.Equal(0, items[1].Selected);
        for (var i = 0; i < 30; i++) Engine.RunFrame(0.02f);
        Assert.Same(items[1], carousel.CurrentlySelectedItem);
        Assert.Equal(1, items[1].Selected);
        Assert.True(items.All(i => i.transform.localPosition == Vector3.zero));

        // A drag to the left on the background scrolls the other way: back to item 0, item 3 wraps to the last slot.
        Action press = () => background.HostPress();
        Input.SetTouch(new Vector2(600, 300), TouchPhase.Began);
        Engine.Updating += press;
        Engine.RunFrame(0.02f);
        Engine.Updating -= press;
        Input.SetTouch(new Vector2(500, 300), TouchPhase.Moved);
        for (var i = 0; i < 30; i++) Engine.RunFrame(0.02f);
        background.HostRelease();
        Assert.Same(items[0], carousel.CurrentlySelectedItem);
        Assert.Equal(4, SlotOf(3));
    }
}
