using UnityEngine;
using Xunit;

public class BootTests : HostTest
{
    // the first run without input (`< /dev/null`): the tutorial plays through to the main menu's login
    [Fact]
    public void IntroBootsAndRunsTheTutorialOnTheFirstRun()
    {
        Host.LoadScene("Intro");
        Host.Run(new System.IO.StringReader(""), new System.IO.StringWriter());

        var log = Log.ToString();
        Assert.Contains("Autobanning loaded", log);
        Assert.Contains("FacebookHelper: initialized, logged in False", log);
        Assert.Contains("SceneLoader: load Tutorial", log);
        Assert.Contains("[Dialog] 0: Rise, heroes. Your journey has only begun.", log);
        Assert.Equal("MainMenu", Host.CurrentScene);
        Assert.True(AccountState.Progress.Tutorial);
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
