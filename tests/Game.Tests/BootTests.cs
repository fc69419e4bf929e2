using UnityEngine;
using Xunit;

public class BootTests : HostTest
{
    [Fact]
    public void IntroBootsAndLoadsTheTutorialOnTheFirstRun()
    {
        Host.LoadScene("Intro");
        Host.Wait(10);

        Assert.Equal("Tutorial", Host.CurrentScene);
        var log = Log.ToString();
        Assert.Contains("Autobanning loaded", log);
        Assert.Contains("FacebookHelper: initialized, logged in False", log);
        Assert.Contains("SceneLoader: load Tutorial", log);
    }

    [Fact]
    public void IntroGoesToTheMainMenuOnceTheTutorialIsDone()
    {
        AccountState.Progress.Tutorial = true;

        Host.LoadScene("Intro");
        Host.Wait(10);

        Assert.Equal("MainMenu", Host.CurrentScene);
    }
}
