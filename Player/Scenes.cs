// The scenes' part: engine scenes are not written, so the start places in each loaded scene the components that the
// scene would hold (the loading scenes' loading screen; the picture picker of the main scene; the number puzzle with its
// coin counter, level end and its own picker in the start scene and in the scene that the puzzle's Back leads to, where
// a chosen picture starts in place). Inactive "Prefabs" hold the scenes' prefabs.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MathStartNum;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UtilityTools;
using UtilityTools.Project.Base;

public static class Scenes
{
    /// <summary>
    /// Program adds this to Player.SceneBuilding; the switch compares scene.name with SceneName
    /// member names through nameof, so renaming a member changes which scene matches, and a scene
    /// with no case is left untouched.
    /// </summary>
    public static void Place(Scene scene)
    {
        switch (scene.name)
        {
            case nameof(SceneName.Loading):
            case nameof(SceneName.Menu):
            case nameof(SceneName.PuzzleEntrance):
                // The three loading scenes get just the loading component: no canvas, camera or
                // prefab holder.
                new GameObject("QiMiaoLoading").AddComponent<QiMiaoLoading>();
                break;
            case nameof(SceneName.主场景):
                Picker(UIRoot());
                break;
            case nameof(SceneName.StartScene):
            case nameof(SceneName.PuzzleEditor):
                // UIRoot must come first: it sets the static prefabs holder and creates the CoinUI
                // that Puzzle and Picker both look up on this canvas.
                var canvas = UIRoot();
                Puzzle(canvas);
                Picker(canvas);
                break;
        }
    }

    static Transform prefabs;
    static GameObject Go(string name, Transform parent = null, bool active = true, params System.Type[] types)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        // Components are added after SetActive, so with active false their Awake waits for
        // activation; callers fill fields on such objects first and activate them last.
        go.SetActive(active);
        foreach (var t in types) go.AddComponent(t);
        return go;
    }
    // Art that is only drawn: no collider, so that a tap goes through it.
    static GameObject Quad(string name, Transform parent, Vector3 pos, Vector3 scale)
    {
        var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        // DestroyImmediate removes the primitive's collider at once, where Destroy would leave it
        // in place until the end of the frame.
        Object.DestroyImmediate(go.GetComponent<Collider>());
        go.name = name;
        go.transform.SetParent(parent, false);
        go.transform.localPosition = pos;
        go.transform.localScale = scale;
        return go;
    }
    static RectTransform UI(string name, Transform parent, Vector2 pos, Vector2 size, bool active = true, params System.Type[] types)
    {
        // RectTransform is placed ahead of the other types so it has replaced the plain Transform
        // before Canvas, Image or layout components are added.
        var rt = Go(name, parent, active, types.Prepend(typeof(RectTransform)).ToArray()).GetComponent<RectTransform>();
        rt.anchoredPosition = pos;
        rt.sizeDelta = size;
        return rt;
    }
    /// <summary>
    /// Each call adds a further GameObjectInfo, giving the same objects both with descriptions
    /// (Infos) and without (InfosNoDes); a host called several times carries several of them in
    /// call order.
    /// </summary>
    static void Info(GameObject host, string desc, params (string desc, GameObject info)[] infos)
    {
        var i = host.AddComponent<GameObjectInfo>();
        i.Desc = desc;
        i.Infos = infos.Select(x => new GameObjectInfo.Information { Desc = x.desc, Info = x.info }).ToList();
        i.InfosNoDes = infos.Select(x => x.info).ToList();
    }
    static void Floats(GameObject host, params (string desc, float info)[] infos) =>
        host.AddComponent<FloatInfo>().Infos = infos.Select(x => new FloatInfo.Information { Desc = x.desc, Info = x.info }).ToList();
    /// <summary>
    /// Writes a private instance field by name; GetField finds no public or misspelt field and
    /// returns null, so SetValue then throws.
    /// </summary>
    static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);

    // A screen-space canvas on the UI camera (one world unit a pixel) with the flower-coin counter, kept current.
    static Canvas UIRoot()
    {
        // Inactive, so every template parented here is inactive in the hierarchy and its
        // components do not wake.
        prefabs = Go("Prefabs", null, false).transform;
        var cam = Go("UI Camera", null, true, typeof(Camera)).GetComponent<Camera>();
        cam.orthographic = true;
        // Orthographic size is half the view height in world units: at 1080 pixels high it is 540,
        // showing 1080 units.
        cam.orthographicSize = Screen.height / 2f;
        cam.transform.position = new Vector3(0, 0, -10);
        var canvas = UI("Canvas", null, Vector2.zero, new Vector2(Screen.width, Screen.height), true, typeof(Canvas)).GetComponent<Canvas>();
        canvas.worldCamera = cam;
        // Built inactive so CoinUI wakes only once its text and flower fields are set.
        var coin = UI("CoinUI", canvas.transform, new Vector2(-600, 460), new Vector2(200, 80), false);
        Info(coin.gameObject, "", ("小红花拖尾特效", Go("trail", coin)));
        var c = coin.gameObject.AddComponent<CoinUI>();
        c.CoinText = coin.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
        c.Flower = UI("Flower", coin, new Vector2(-60, 0), new Vector2(60, 60)).gameObject;
        c.FlowerToFly = UI("FlowerToFly", coin, Vector2.zero, new Vector2(60, 60), false, typeof(Image)).gameObject;
        coin.gameObject.SetActive(true);
        // Any CoinData dispatch refreshes the counter from CoinModel.Ins.Num, ignoring the key
        // passed; the shared string manager drops this listener with all others on scene unload
        // unless its CanCrossScene was true at its first add.
        NotificationManager<string>.Instance.AddEventListener(MathStartNum.DataDesc.CoinData, _ => c.UpdateCoin(CoinModel.Ins.Num));
        return canvas;
    }

    // The picker: a sliding panel with one label a picture category, its cells made from the cell prefab and laid out in
    // a grid.
    static void Picker(Canvas canvas)
    {
        var panel = UI("SelectPicManage", UI("SelectPic", canvas.transform, Vector2.zero, new Vector2(700, 1000)), Vector2.zero, new Vector2(700, 1000), false);
        // The cell template lives under the inactive holder; PicLabel receives it as ItemPrefab.
        var cell = UI("PicItem", prefabs, Vector2.zero, new Vector2(200, 200), true, typeof(PicItem)).GetComponent<PicItem>();
        cell.PicImage = UI("Pic", cell.transform, Vector2.zero, new Vector2(200, 200), true, typeof(Image)).GetComponent<Image>();
        cell.SelectImage = UI("Select", cell.transform, Vector2.zero, new Vector2(220, 220), false, typeof(Image)).GetComponent<Image>();
        cell.LockImage = Go("Lock", cell.transform);
        Go("Icon", cell.LockImage.transform);
        cell.StarNumText = Go("Cost", cell.transform, true, typeof(Text)).GetComponent<Text>();
        cell.ReardsStarPar = Go("Stars", cell.transform);
        cell.RewardsStars = Enumerable.Range(0, 3).Select(i => Go("Star", cell.ReardsStarPar.transform)).ToList();
        foreach (var s in cell.RewardsStars) Go("Lit", s.transform);
        cell.IingRedPoint = UI("Playing", cell.transform, new Vector2(80, 80), new Vector2(30, 30), false, typeof(Image)).GetComponent<Image>();
        var label = UI("Label", panel, Vector2.zero, new Vector2(602, 502), true, typeof(PicLabel), typeof(LayoutElement), typeof(Image)).GetComponent<PicLabel>();
        label.CurrentType = PicType.A;
        label.PutNode = label.ScaleNode = label.transform;
        var grid = label.gameObject.AddComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(200, 200);
        // With the default flexible constraint the 602-wide label fits two columns (2×200+50 =
        // 450); three would need 700.
        grid.spacing = new Vector2(50, 50);
        label.ItemPrefab = cell.gameObject;
        label.PicItems = new List<PicItem>();
        var m = panel.gameObject.AddComponent<SelectPicManage>();
        // Resources.Load returns null when no asset of this type sits at that path in a Resources
        // folder.
        m.PicConfig = Resources.Load<SelectPicConfigScritpsable>("Config/图片配置");
        m.PicLableList = new List<PicLabel> { label };
        m.CurrentShowPicLable = label;
        m.InOutObj = UI("InOut", panel, new Vector2(380, 0), new Vector2(60, 120), true, typeof(Image)).gameObject;
        m.CoinUIIns = canvas.GetComponentInChildren<CoinUI>(true);
        m.UICamera = canvas.worldCamera;
        m.LimitClickMask = UI("Mask", panel, Vector2.zero, new Vector2(700, 1000), true, typeof(Image)).GetComponent<Image>();
        // Activated last so SelectPicManage wakes with every field already assigned.
        panel.gameObject.SetActive(true);
    }

    // The puzzle: the level picture under the main camera, split into pieces from the sub-quad prefab inside the
    // limit markers; the resources it draws from; the HUD with the back button; the level end with its flowers, which
    // the main camera's physics raycaster lets the pointer tap.
    static void Puzzle(Canvas canvas)
    {
        // Created inactive so its adapter and raycaster wake only after tag, projection and
        // position are set.
        var cam = Go("Main Camera", null, false, typeof(Camera), typeof(CameraScreenAdapter), typeof(UnityEngine.EventSystems.PhysicsRaycaster));
        cam.tag = "MainCamera";
        cam.GetComponent<Camera>().orthographic = true;
        // Size 2 gives a view 4 units high: the Up and Down markers at ±1.9 sit just inside, and
        // the 8×4 background fills that height.
        cam.GetComponent<Camera>().orthographicSize = 2;
        cam.transform.position = new Vector3(0, 0, -10);
        cam.SetActive(true);

        var sub = Quad("SubQuad", prefabs, Vector3.zero, Vector3.one).AddComponent<SubQuad>();
        sub.CurSubBase = new SubBase();
        // Makes the edge lines of the unit sub-quad: Line(-.5f, 0) becomes a strip at x -0.5
        // scaled (0.05, 1), Line(0, .5f) one at y 0.5 scaled (1, 0.05).
        GameObject[] Line(float x, float y) => new[] { Quad("Line", sub.transform, new Vector3(x, y), new Vector3(x == 0 ? 1 : .05f, y == 0 ? 1 : .05f)) };
        sub.LeftDottedLine = Line(-.5f, 0);
        sub.RightDottedLine = Line(.5f, 0);
        sub.UpDottedLine = Line(0, .5f);
        sub.DownDottedLine = Line(0, -.5f);
        var effect = Go("Effect", prefabs);
        var digits = Enumerable.Range(0, 10).Select(i => (i.ToString(), Go("Number" + i, prefabs))).ToArray();
        var two = Go("两位数", prefabs);
        Go("Tens", two.transform);
        Go("Units", two.transform);

        var res = Go("PuzzleResources", null, false).AddComponent<PuzzleResources>();
        Info(res.gameObject, "sprites", digits);
        Info(res.gameObject, "numbers", digits.Append(("数字底座", effect)).Append(("两位数", two)).ToArray());
        // Skip(1) drops the zero, so the stars list runs 1 to 9 and then the effect.
        Info(res.gameObject, "stars", digits.Skip(1).Append(("数字", effect)).ToArray());
        Info(res.gameObject, "effects", ("彩虹飞出", effect));
        // GetComponents gives the four infos in the order they were added, which the tuple below
        // maps to sprites, numbers, stars and effects; adding another GameObjectInfo to res
        // earlier would shift them.
        var infos = res.GetComponents<GameObjectInfo>();
        (res.spriteObjectInfo, res.NumberObjectInfo, res.TipStarEffectPrefabInfo, res.EffectPrefabInfo) = (infos[0], infos[1], infos[2], infos[3]);
        res.PuzzleBackTextureInfo = res.gameObject.AddComponent<TextureInfoNoDesc>();
        res.PuzzleBackTextureInfo.Infos = new List<Texture>();
        // GroupBy keeps first-seen order, so levels listed 1, 1, 2 give two components, the first
        // holding both level-1 textures; a name with no texture leaves a null entry.
        res.LevelTextureInfos = MathStartNum.ConfigManager.GetPuzzleLevelDatas().GroupBy(l => l.Level).Select(g =>
        {
            var t = res.gameObject.AddComponent<TextureInfoNoDesc>();
            t.Infos = g.Select(l => (Texture)Resources.Load<Texture2D>("MathStartNum/关卡/" + l.LevelName)).ToList();
            return t;
        }).ToList();
        res.gameObject.SetActive(true);

        var hud = Go("PuzzleUIController", null, false);
        Info(hud, "", ("结算特效", Go("CompleteEffect", hud.transform)));
        var ui = hud.AddComponent<PuzzleUIController>();
        ui.CoinUI = canvas.GetComponentInChildren<CoinUI>();
        ui.Back = UI("Back", canvas.transform, new Vector2(-880, 460), new Vector2(120, 120), true, typeof(Image)).gameObject;
        ui.UICamera = canvas.worldCamera;
        hud.SetActive(true);

        var end = Go("PuzzleEndShow", null, false);
        Floats(end, ("延时出现跳舞", 1), ("延时完成时间", 6), ("大小", .2f), ("最大力度", 1));
        var show = end.AddComponent<PuzzleEndShow>();
        show.FlowerPrefab = Go("Flower", prefabs, true, typeof(SphereCollider));
        var stars = Go("Stars", end.transform, false);
        // starParentObj and starObj are non-public, so they are set by name through reflection.
        Set(show, "starParentObj", stars);
        Set(show, "starObj", Go("Star", stars.transform));
        show.tipObj = Go("Tip", end.transform, false);
        end.SetActive(true);

        // The manager is created inactive under an active Puzzle root, so it wakes only at the
        // final SetActive.
        var pm = Go("PuzzlePictureManager", Go("Puzzle").transform, false);
        GameObject Mark(string name, float x, float y) { var g = Go(name); g.transform.position = new Vector3(x, y); return g; }
        Info(pm, "限制", ("左边缘", Mark("Left", -3.4f, 0)), ("右边缘", Mark("Right", 3.4f, 0)), ("上边缘", Mark("Up", 0, 1.9f)), ("下边缘", Mark("Down", 0, -1.9f)));
        Info(pm, "场景物件", ("背景", Quad("Background", null, new Vector3(0, 0, 1), new Vector3(8, 4, 1))));
        Info(pm, "特效", ("拼图成功特效", effect));
        Floats(pm, ("精灵头像大小", .5f), ("拼图最大", .4f), ("拼图最小", .1f), ("近距离判断", 1), ("近距离飞Curve", .3f), ("星星飞的时间", .5f));
        var rt = pm.AddComponent<RenderTextureCreator>();
        // RenderTextureCreator is set up while the manager is still inactive, before
        // PuzzlePictureManager is added beside it.
        rt.Init(Go("RT Camera", null, true, typeof(Camera)).GetComponent<Camera>(), Quad("RT View", null, Vector3.zero, Vector3.one).GetComponent<Renderer>());
        rt.InitRenderTexture(256, 256, 16);
        var p = pm.AddComponent<PuzzlePictureManager>();
        p.TargetObj = Quad("Target", null, Vector3.zero, Vector3.one);
        p.SubGameObject = sub.gameObject;
        // Activating now wakes the components with infos, floats, render texture, target and
        // sub-quad template all in place.
        pm.SetActive(true);
    }
}
