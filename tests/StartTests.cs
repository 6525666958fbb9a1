/*
 * Checks that the game stays on the intro scene through 2.9 seconds and shows the main menu by
 * 3.1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void IntroPlaysTheClipThenLoadsTheMainMenu()
    {
        GameWorld.Start();
        UnityHost.Wait(2.9f);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        UnityHost.Wait(0.2f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
