/*
 * Checks that each TransitionController entry point loads its scene within one frame: the search
 * menu, the first online level and the first solo level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TransitionTests : TestScene
{
    [Fact]
    public void SceneButtonsLoadSearchFirstOnlineAndFirstSoloLevel()
    {
        TransitionController transition = Add<TransitionController>("Transition");

        transition.StartSearch();
        Engine.Run(1);
        Assert.Equal("MainMenuSearch", SceneManager.GetActiveScene().name);

        // A new controller is added before each call, so every load starts from an object in the
        // scene that is active at that moment.
        transition = Add<TransitionController>("Transition");
        transition.StartMultiLevel();
        Engine.Run(1);
        Assert.Equal("MP_Level1", SceneManager.GetActiveScene().name);

        transition = Add<TransitionController>("Transition");
        transition.StartSinglLevel();
        Engine.Run(1);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }
}
