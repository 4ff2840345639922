using System.Linq;
using System.Reflection;
using Talmenix.Uno.Lib;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// Job 35: ScrollPanel with its controllers, selector and a data source (the scene's asset: ten words, 100 units each).
public class ScrollPanelTests : GameTest
{
    class Words : ScrollDataSourceBase
    {
        public override int DataLength => 10;
        public override void SetData(GameObject scrollItem, int index) { scrollItem.name = "word" + index; }
    }

    ScrollPanel sp;
    ScrollPanel.ScrollMode mode;
    ScrollPanel.DataArrangeMode arrange;
    ScrollPanelItem[] Views => sp.Container.GetComponentsInChildren<ScrollPanelItem>();

    // A horizontal panel 300 wide (a vertical one 300 high) in the middle of an overlay canvas (x 810..1110, y 490..590), placed as a scene holds it.
    ScrollPanel Place(params System.Type[] controllers)
    {
        new GameObject("EventSystem", typeof(EventSystem));
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        var panel = new GameObject("Panel", typeof(RectTransform));
        panel.SetActive(false);
        panel.transform.SetParent(canvas.transform, false);
        panel.transform.position = new Vector3(960, 540, 0);
        ((RectTransform)panel.transform).sizeDelta = mode == ScrollPanel.ScrollMode.Horizontal ? new Vector2(300, 100) : new Vector2(100, 300);
        panel.AddComponent<Image>();
        var content = new GameObject("Content", typeof(RectTransform));
        content.transform.SetParent(panel.transform, false);
        var words = ScriptableObject.CreateInstance<Words>();
        words.itemSize = 100;
        words.templatePrefab = new GameObject("word", typeof(RectTransform), typeof(Image));
        sp = panel.AddComponent<ScrollPanel>();
        Set("container", content.transform);
        Set("scrollDataSourceObject", words);
        Set("scrollMode", mode);
        Set("dataArrangeMode", arrange);
        foreach (var c in controllers) panel.AddComponent(c);
        panel.SetActive(true);
        Player.Step();
        return sp;
    }

    void Set(string field, object value) => typeof(ScrollPanel).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sp, value);

    Vector2 At(int dataIndex) => Views.First(v => v.DataIndex == dataIndex).transform.position;

    [Fact]
    public void DragRecyclesTheViewsGlidesOnAndATapSelects()
    {
        Place(typeof(ScrollPanelMouseController), typeof(ScrollPanelGlideController), typeof(ScrollPanelElasticBackController));
        ScrollPanelItem selected = null;
        sp.OnItemSelect += item => selected = item;
        Assert.Equal(new[] { 0, 1, 2, 3 }, Views.Select(v => v.DataIndex));
        Assert.Equal("word3", Views[3].name);

        UIInput.Press(new Vector2(960, 540));
        UIInput.Move(new Vector2(940, 540));
        for (int x = 890; x >= 690; x -= 50) { UIInput.Move(new Vector2(x, 540)); Player.Step(); }
        Assert.Equal(-250f, sp.CurrentScrollVal, 3);
        Assert.Equal(3, sp.ItemIndex); // slip mended: the half-item offset ran against a horizontal list's direction
        Assert.Equal(new[] { 2, 3, 4, 5 }, Views.Select(v => v.DataIndex).OrderBy(i => i));
        UIInput.Release();
        Player.Run(1.5f);
        Assert.InRange(sp.CurrentScrollVal, -700f, -300f);

        int index = sp.ItemIndex;
        UIInput.Tap(At(index));
        Assert.Equal(index, selected.DataIndex);
    }

    // A descending list shows its last item first; ItemIndex ran the pivot offset the wrong way and read 0.
    [Theory]
    [InlineData(ScrollPanel.ScrollMode.Horizontal)]
    [InlineData(ScrollPanel.ScrollMode.Vertical)]
    public void ADescendingListReadsTheItemAtItsPivot(ScrollPanel.ScrollMode scrollMode)
    {
        mode = scrollMode;
        arrange = ScrollPanel.DataArrangeMode.Descend;
        Place();
        Assert.Equal(new[] { 9, 8, 7, 6 }, Views.Select(v => v.DataIndex));
        Assert.Equal(9, sp.ItemIndex);
    }

    // 004 §F: the drag clamp limited the step, not the position, so one long drag ran past the elastic edge.
    [Fact]
    public void DragStopsAtTheElasticEdgeAndSpringsBack()
    {
        Place(typeof(ScrollPanelMouseController), typeof(ScrollPanelElasticBackController));
        UIInput.Press(new Vector2(960, 540));
        UIInput.Move(new Vector2(940, 540));
        UIInput.Move(new Vector2(290, 540));
        UIInput.Move(new Vector2(-360, 540));
        Assert.Equal(-760f, sp.CurrentScrollVal, 3);
        UIInput.Release();
        Player.Run(1);
        Assert.Equal(-700f, sp.CurrentScrollVal, 0);
    }

    // 004 §F: ChangeItemSelectionMode never stored the mode, installed Drag only from Drag and added a second Click.
    [Fact]
    public void SelectionModeChangesOnceAndForAll()
    {
        Place(typeof(ScrollPanelMouseController));
        int selections = 0;
        sp.OnItemSelect += item => selections++;
        sp.ChangeItemSelectionMode(ScrollPanel.ItemSelectionMode.Click);
        UIInput.Tap(At(1));
        Assert.Equal(1, selections);
        sp.ChangeItemSelectionMode(ScrollPanel.ItemSelectionMode.Drag);
        Player.Step();
        Assert.Equal(ScrollPanel.ItemSelectionMode.Drag, sp.ItemSelectionModeValue);
        UIInput.Tap(At(1));
        UIInput.Drag(At(1), At(1) + new Vector2(0, 40));
        Assert.Equal(2, selections);
    }

    // A tap left its item in the drag selector, and a cross drag from a spot with no item selected it.
    [Fact]
    public void ACrossDragFromAnEmptySpotSelectsNothing()
    {
        Place(typeof(ScrollPanelMouseController));
        sp.ChangeItemSelectionMode(ScrollPanel.ItemSelectionMode.Drag);
        Player.Step();
        int selections = 0;
        sp.OnItemSelect += item => selections++;
        foreach (var v in Views) ((RectTransform)v.transform).sizeDelta = new Vector2(100, 50);
        UIInput.Tap(At(1));
        UIInput.Drag(new Vector2(960, 580), new Vector2(960, 620));
        Assert.Equal(0, selections);
    }

    // 004 §F: a controller with rules for two partners was compatible with neither.
    [Fact]
    public void ARuleNamingTheHolderLetsBothControllersIn()
    {
        var manager = new ScrollContrllerManager();
        var go = new GameObject("controllers");
        go.SetActive(false);
        var mouse = go.AddComponent<ScrollPanelMouseController>();
        var glide = go.AddComponent<ScrollPanelGlideController>();
        var back = go.AddComponent<ScrollPanelElasticBackController>();
        manager.CompatibleRules.Add(new ScrollContrllerManager.CompatibleRule { one = typeof(ScrollPanelGlideController), other = typeof(ScrollPanelMouseController) });
        manager.CompatibleRules.Add(new ScrollContrllerManager.CompatibleRule { one = typeof(ScrollPanelGlideController), other = typeof(ScrollPanelElasticBackController) });
        Assert.True(manager.TryTakeControll(mouse));
        Assert.True(manager.TryTakeControll(glide));
        Assert.True(manager.IsInCharge(mouse) && manager.IsInCharge(glide));
        Assert.False(manager.TryTakeControll(back));
    }
}
