using System;
using System.IO;
using System.Linq;
using Talmenix.Uno;
using Xunit;

// Job 5: app settings kept in the saved file (main and backup copy), JSON and PlayerPrefs stores.
public class AppSettingsTests : UnoTest
{
    // A new provider of the current kind, loaded the way AppSettings.Current is at start-up.
    static IAppSettingsProvider Reload()
    {
        var p = (IAppSettingsProvider)Activator.CreateInstance(AppSettings.Current.GetType());
        Assert.True(p.Load(AppSettings.PersistProvider));
        return p;
    }

    [Fact]
    public void ValuesSurviveAReloadFromTheMainOrTheBackupFile()
    {
        AppSettingsUniApi.Set("uno.int", 42);
        AppSettingsUniApi.Set("uno.text", "好");
        Assert.Equal(42, AppSettingsUniApi.GetInt("uno.int"));
        Assert.Equal(42, Reload().GetInt("uno.int"));
        Assert.Equal("好", Reload().GetString("uno.text"));

        // A broken main file: the backup, the file as it was before the last save, is read.
        File.WriteAllBytes(AppSettings.PersistProvider.FilePaths.First(), new byte[] { 1, 2, 3 });
        var backup = Reload();
        Assert.Equal(42, backup.GetInt("uno.int"));
        Assert.False(backup.HasKey("uno.text"));

        AppSettingsUniApi.DeleteKey("uno.int");
        Assert.False(AppSettingsUniApi.HasKey("uno.int"));
        Assert.Equal(9, AppSettingsUniApi.GetInt("uno.int", 9));
        Assert.False(Reload().HasKey("uno.int"));
    }

    [Fact]
    public void JsonStoreReloadsOverTheEntriesItHolds()
    {
        var file = AppSettings.PersistProvider;
        var json = new JsonDataStorage();
        json.OnSave += (s, e) => json.Save(file);
        json.SetValue("n", 3);
        json.SetValue("f", 1.5f);
        json.SetValue("on", true);
        json.SetValue("s", "x");
        Assert.True(json.Load(file)); // the keys are already in memory
        var fresh = new JsonDataStorage();
        Assert.True(fresh.Load(file));
        foreach (var store in new[] { json, fresh })
        {
            Assert.Equal(3, store.GetInt("n"));
            Assert.Equal(1.5f, store.GetFloat("f"));
            Assert.True(store.GetBool("on"));
            Assert.Equal("x", store.GetString("s"));
        }
    }

    [Fact]
    public void PlayerPrefsStoreGivesTheDefaultForAMissingKey()
    {
        var prefs = new PlayerPrefsDataStorage();
        Assert.True(prefs.GetBool("none", true));
        Assert.Equal(7, prefs.GetInt("none", 7));
        Assert.Equal(2.5f, prefs.GetFloat("none", 2.5f));
        Assert.Equal("d", prefs.GetString("none", "d"));
        Assert.Equal(9, prefs.GetObject("none", 9));
        prefs.SetValue("b", false);
        prefs.SetValue("i", 0);
        Assert.False(prefs.GetBool("b", true));
        Assert.Equal(0, prefs.GetObject("i", 7));
    }
}
