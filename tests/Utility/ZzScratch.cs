using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UtilityTools;
using Xunit;
using Xunit.Abstractions;
public class ZzScratchTests : UtilityTest
{
    enum E { A }
    readonly ITestOutputHelper o;
    public ZzScratchTests(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void S()
    {
        int unloads = 0;
        SceneManager.sceneUnloaded += s => unloads++;
        SceneManager.LoadScene(0); Player.Step();
        o.WriteLine("active " + SceneManager.GetActiveScene().name + " unloads " + unloads);
        var m = NotificationManager<E, int, int>.Instance;
        m.AddEventListener(E.A, (a, b, c) => { });
        SceneManager.LoadScene(0); Player.Step();
        o.WriteLine("active " + SceneManager.GetActiveScene().name + " unloads " + unloads + " same " + (m == NotificationManager<E, int, int>.Instance));
        foreach (var l in Logs) o.WriteLine(l.type + " " + l.text);
    }
}
