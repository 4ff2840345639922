using Talmenix.GoogleBannerLimit;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// Job 31: LimitAD (placed) sizes and places the banner placeholder; LimitLateUpdate and LimitDrag2D keep objects below the strip.
public class BannerLimitTests : GameTest
{
    [Fact]
    public void PlaceholderSitsInTheStripAndObjectsArePushedBelowIt()
    {
        Player.DebugBuild = true;
        try
        {
            var cam = new GameObject("BannerCamera").AddComponent<Camera>();
            cam.orthographic = true;
            cam.transform.position = new Vector3(0, 0, -10);
            var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
            canvas.worldCamera = cam;
            var ad = new GameObject("LimitAD", typeof(RectTransform));
            ad.SetActive(false);
            ad.transform.SetParent(canvas.transform, false);
            new GameObject("Tip", typeof(RectTransform)).transform.SetParent(ad.transform, false);
            var image = ad.AddComponent<Image>();
            var limit = ad.AddComponent<LimitAD>();
            limit.IsTest = true;
            limit._isTestShowAd = true;
            ad.SetActive(true);
            var high = new GameObject("high");
            high.transform.position = new Vector3(0, 4.8f, 0);
            high.AddComponent<LimitLateUpdate>().Init(Vector3.zero, cam);
            var low = new GameObject("low");
            low.AddComponent<LimitLateUpdate>().Init(Vector3.zero, cam);
            var piece = new GameObject("piece", typeof(RectTransform), typeof(Image));
            piece.transform.SetParent(canvas.transform, false);
            ((RectTransform)piece.transform).sizeDelta = new Vector2(20, 20);
            piece.transform.position = new Vector3(0, 4.8f, 0);
            piece.AddComponent<LimitDrag2D>();

            Player.Step();
            // 1920x1080 at 320 dpi: the 320x50 dp strip is 640x100 px, 455x71 units of a 768-high screen.
            var rt = (RectTransform)ad.transform;
            Assert.Equal(455.11f, rt.sizeDelta.x, 1);
            Assert.Equal(71.11f, rt.sizeDelta.y, 1);
            Assert.Equal(4.537f, rt.position.y, 2);
            Assert.False(image.enabled || cam.enabled || ad.transform.GetChild(0).gameObject.activeSelf);
            Assert.Equal(4.074f, high.transform.position.y, 2);
            Assert.Equal(0f, low.transform.position.y);
            // A dragged 20-unit piece is kept with its top edge below the strip.
            UIInput.Drag(new Vector2(960, 1058), new Vector2(960, 1070));
            Assert.Equal(3.944f, piece.transform.position.y, 2);

            // Test mode on a debug build asks UNI.Ads every 2 s; the banner was shown in Start.
            Player.Run(2.1f);
            Assert.True(image.enabled && cam.enabled && ad.transform.GetChild(0).gameObject.activeSelf);
        }
        finally { Player.DebugBuild = false; }
    }
}
