using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ScrollTests : GameTest
{
    private ScrollRect rect;

    private ScrollRectHelper helper;

    private Scrollbar bar;

    private readonly PointerEventData data = new PointerEventData();

    // A horizontal list of five items, with a scrollbar, as a scene holds it.
    private void BuildList()
    {
        var root = new GameObject("Scroll");
        root.SetActive(false);
        rect = root.AddComponent<ScrollRect>();
        rect.vertical = false;
        rect.content = CityLevel.Add<RectTransform>(root.transform, "Content");
        for (int i = 0; i < 5; i++)
        {
            CityLevel.Add<RectTransform>(rect.content, "Item");
        }
        rect.viewport = CityLevel.Add<Image>(root.transform, "Viewport").gameObject.AddComponent<RectTransform>();
        bar = CityLevel.Add<Scrollbar>(root.transform, "Bar");
        bar.gameObject.AddComponent<ScrollbarHelper>();
        rect.horizontalScrollbar = bar;
        helper = root.AddComponent<ScrollRectHelper>();
        helper.snappToItemPos = true;
        root.SetActive(true);
    }

    [Fact]
    public void Job20_ScrollList_DragsSnapToTheNearestItemWithIndexEventsAndSetsPositions()
    {
        BuildList();
        helper.minVelocityToSnap = 0;
        float begin = -1, end = -1;
        int changed = -1, endIndex = -1;
        helper.BeginDragValueEvent += v => begin = v;
        helper.EndDragValueEvent += v => end = v;
        helper.ChangeIndexEvent += i => changed = i;
        helper.EndDragIndexEvent += i => endIndex = i;
        ScrollbarHelper barHelper = bar.GetComponent<ScrollbarHelper>();
        rect.horizontalNormalizedPosition = 0.1f;
        barHelper.OnBeginDrag(data);
        rect.horizontalNormalizedPosition = 0.3f;
        barHelper.OnDrag(data);
        Assert.Equal((0.1f, 1), (begin, changed));
        rect.horizontalNormalizedPosition = 0.55f;
        helper.OnDrag(data);
        barHelper.OnEndDrag(data);
        Assert.Equal((2, 0.55f), (endIndex, end));
        Steps(120);
        Assert.Equal(0.5f, rect.horizontalNormalizedPosition, 2);

        helper.SetPosition(9, true);
        Assert.Equal(1, rect.horizontalNormalizedPosition);
        helper.SetPosition(1, false, true);
        Steps(2);
        Assert.InRange(rect.horizontalNormalizedPosition, 0.26f, 0.99f);
        Steps(200);
        Assert.Equal(0.25f, rect.horizontalNormalizedPosition, 2);
        Assert.False(helper.enabled || rect.enabled || rect.viewport.GetComponent<Image>().raycastTarget);
        helper.SetMovementActive(true);
        Assert.True(helper.enabled && rect.enabled && rect.viewport.GetComponent<Image>().raycastTarget);
    }

    [Fact]
    public void ScrollList_SnapsOnlyOnceTheFlingSlowsAndNotWhileMovementIsOff()
    {
        BuildList();
        int endIndex = -1;
        helper.EndDragIndexEvent += i => endIndex = i;
        helper.OnBeginDrag(data);
        rect.horizontalNormalizedPosition = 0.8f;
        helper.OnDrag(data);
        rect.velocity = new Vector2(500, 0);
        helper.OnEndDrag(data);
        Steps(1);
        Assert.Equal(-1, endIndex);
        rect.velocity = new Vector2(50, 0);
        Steps(1);
        Assert.Equal(3, endIndex);
        helper.SetMovementActive(false);
        Steps(60);
        Assert.Equal(0.8f, rect.horizontalNormalizedPosition, 1);
        Assert.Equal(Vector2.zero, rect.velocity);
    }

    [Fact]
    public void ScrollClick_CountsOnlyWithoutADragOverFiftyPixels()
    {
        var item = CityLevel.Add<ScrollClickHelper>(null, "Item");
        int clicks = 0;
        item.clickEvent.AddListener(() => clicks++);
        Button button = item.GetComponent<Button>();
        foreach (float drag in new[] { 30f, 60f })
        {
            Input.SetMouse(true, Vector3.zero);
            Steps(1);
            Input.SetMouse(true, new Vector3(drag, 0, 0));
            Steps(1);
            button.onClick.Invoke();
            Input.SetMouse(false, Vector3.zero);
            Steps(1);
        }
        Assert.Equal(1, clicks);
        button.onClick.Invoke();
        Assert.Equal(2, clicks);
    }

    [Fact]
    public void ScrollItems_FadeScaleAndTurnByTheirDistance()
    {
        var list = new GameObject("List");
        list.SetActive(false);
        list.AddComponent<ScrollRect>();
        Transform item = CityLevel.Add<RectTransform>(list.transform, "Item", new Vector3(5, 0, 0));
        var fade = item.gameObject.AddComponent<ScrollFadeItemHelper>();
        fade.endValue = 1;
        fade.distanceToEndValue = 10;
        var scale = item.gameObject.AddComponent<ScrollScaleItemHelper>();
        scale.startValue = Vector3.one;
        scale.endValue = Vector3.one * 3;
        scale.distanceToEndValue = 10;
        var turn = item.gameObject.AddComponent<ScrollRotationItemHelper>();
        turn.starPosition = list.transform;
        turn.endPosition = CityLevel.Add<Transform>(list.transform, "End", new Vector3(20, 0, 0));
        turn.endValue = new Vector3(0, 0, 90);
        list.SetActive(true);
        Steps(1);
        Assert.Equal(0.5f, item.GetComponent<CanvasGroup>().alpha, 3);
        Assert.Equal(Vector3.one * 2, item.localScale);
        Assert.Equal(22.5f, item.localEulerAngles.z, 2);
        scale.useRectValue = true;
        Steps(1);
        Assert.Equal(new Vector2(2, 2), ((RectTransform)item).sizeDelta);
    }
}
