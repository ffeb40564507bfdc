// Jobs 4 to 11: the flight level's interface, sound, language, interface base, social buttons, fade.
using System.Linq;
using UnityEngine;
using Xunit;

public class InterfaceTests
{
    [Fact]
    public void EscapePausesAndResumesTheFlightLevel()
    {
        Game.Load(1);
        Assert.NotNull(Game.Drawn("PauseButton"));
        Host.Tap(KeyCode.Escape);
        Host.Frames(1);
        Assert.Equal(UserInterface.Instance.PauseTimeScale, Time.timeScale);
        Assert.Equal(InterfaceMode.GameMenu, UserInterface.Instance.Mode);
        Assert.NotNull(Game.Drawn("MenuButton"));
        Assert.NotNull(Game.Drawn("RestartButton"));
        Assert.NotNull(Game.Drawn("PlayButton"));
        Host.Tap(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(InterfaceMode.Game, UserInterface.Instance.Mode);
    }
}
