using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using UtilityTools;
using UtilityTools.Project.Base;
using Xunit;

// Job 50: the play-time limit: the loading scene's LoadingBase puts up the rest screen (UserRest) once the allowed time
// is used up, and loading goes on after it.
public class RestScreenTests : ScreenTest
{
    static void PlaceLoadingScreen(Scene scene)
    {
        if (scene.name == nameof(SceneName.Loading)) new GameObject("QiMiaoLoading").AddComponent<QiMiaoLoading>();
    }

    // 009b §F7: the rest screen reported its end inside its Awake, before the loading screen listened, and loading hung.
    // Here no poem has its bundles (the shipped poem's recitation is taken out), so the screen ends at once.
    [Fact]
    public void AfterTheAllowedTimeTheRestScreenComesAndLoadingGoesOn()
    {
        BundleSetup.StartManager().ResourcesManifest.Data.AssetBundles.Remove("古诗/音频/咏鹅");
        long now = TimeUtility.GetCurrentTimeStamp();
        ParentCenterModel.StartTime = now - (ParentCenterModel.ParentCenterData.UseTime + 1) * 60;
        Player.SceneBuilding += PlaceLoadingScreen;
        try
        {
            SM.LoadScene(SceneName.拼图场景);
            Assert.True(Player.RunUntil(() => SceneManager.GetActiveScene().name == nameof(SceneName.拼图场景), 1f));
        }
        finally { Player.SceneBuilding -= PlaceLoadingScreen; }
        Assert.InRange(ParentCenterModel.StartTime, now, now + 5); // the rest was taken: the clock starts again
        Assert.Null(CommonUI.Instance.GetComponentInChildren<UserRest>(true));
    }

    // With the shipped poem (咏鹅, whose bundles the manifest lists) the rest screen recites it, lines with pinyin, and
    // loading goes on once the recitation ends. 009b §F8: the end-of-frame pause stopped the audio Show had just started.
    [Fact]
    public void TheRestScreenRecitesThePoemAndLoadingGoesOnWhenItEnds()
    {
        BundleSetup.StartManager();
        ParentCenterModel.StartTime = TimeUtility.GetCurrentTimeStamp() - (ParentCenterModel.ParentCenterData.UseTime + 1) * 60;
        Player.SceneBuilding += PlaceLoadingScreen;
        try
        {
            SM.LoadScene(SceneName.拼图场景);
            UserRest rest = null;
            Assert.True(Player.RunUntil(() => (rest = CommonUI.Instance.GetComponentInChildren<UserRest>()) != null, 0.5f));
            Player.Run(0.8f);
            var lines = rest.ShowContent.GetComponentsInChildren<VerseItem>().Select(v =>
                string.Concat(v.SpellingWordList.Where(w => w.gameObject.activeSelf).Select(w => w.Word.text))).ToArray();
            Assert.Equal(new[] { "鹅，鹅，鹅，", "曲项向天歌。", "白毛浮绿水，", "红掌拨清波。" }, lines);
            Assert.Equal(("鹅", "é"), (rest.PoetryTitle1.SpellingWordList[1].Word.text, rest.PoetryTitle1.SpellingWordList[1].Spelling.text));
            Assert.Equal(nameof(SceneName.Loading), SceneManager.GetActiveScene().name); // still reciting
            Assert.True(Player.RunUntil(() => SceneManager.GetActiveScene().name == nameof(SceneName.拼图场景), 1f));
        }
        finally { Player.SceneBuilding -= PlaceLoadingScreen; }
        Assert.Null(CommonUI.Instance.GetComponentInChildren<UserRest>(true));
        Assert.Empty(Exceptions);
    }

    // 009b §F12: a line without author slots threw when put away (|| for &&).
    [Fact]
    public void AVerseLineShowsPinyinOverItsWordsAndPutsThemAway()
    {
        var line = Object.Instantiate(Resources.Load<GameObject>("CommonUI/ParentCenter/VerseItem")).GetComponent<VerseItem>();
        line.SetContent("床前明月光，", "chuáng/qián/míng/yuè/guāng", true);
        var words = line.SpellingWordList;
        Assert.Equal(("光", "guāng"), (words[4].Word.text, words[4].Spelling.text));
        Assert.Equal(("，", ""), (words[5].Word.text, words[5].Spelling.text));
        Assert.False(line.LayoutElements[5].enabled);
        Assert.False(words[6].gameObject.activeSelf);
        line.SetBigColor();
        Assert.Equal(new Color32(0xF7, 0xE6, 0x80, 0xFF), (Color32)words[0].Word.color);

        line.Author = null; // a line with no author slots
        line.gameObject.SetActive(false);
        Assert.Empty(Exceptions);
        Assert.DoesNotContain(words, w => w.gameObject.activeSelf);
    }

    // 009a §F: CinemaTool's button helper never attached the action.
    [Fact]
    public void CinemaToolButtonsRunTheirActionWhenTapped()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        var go = new GameObject("Play", typeof(RectTransform), typeof(Image));
        go.transform.SetParent(canvas.transform, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(100, 100);
        go.transform.position = new Vector3(500, 500);
        int taps = 0;
        CinemaTool.Ins.AddButtonEvent(go, () => taps++);
        UIInput.Tap(new Vector2(500, 500));
        Assert.Equal(1, taps);
    }
}
