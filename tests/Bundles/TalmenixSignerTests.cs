using Talmenix.Uno.AssetBundleManager;
using Xunit;

// Job 24: signed resource URLs (TalmenixSigner with the keys of KeyValueList) answered by the server stand-in.
public class TalmenixSignerTests : GameTest
{
    const string Path = "Public/U3Dfile/Characters/AssetBundle/Android/extra_1";

    [Fact]
    public void SignedRequestIsAnsweredWithTheFilesUrl()
    {
        using (new ServerScope())
        {
            Assert.Equal(Path, TalmenixSigner.GetTrueUrl(Path));

            var www = TalmenixSigner.CreateWWW(Path, 60);   // the form the bundle downloads send
            Assert.True(BundleSetup.Await(() => www.isDone));
            Assert.Equal(Path, JSONNode.Parse(www.text)["data"][0]["url"].Value);
        }
    }
}
