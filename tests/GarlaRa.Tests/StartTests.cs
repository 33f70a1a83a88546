/*
 * Checks the game's start-up flow and that the engine shares the running game. The first test
 * clears the save device, stacks the start screens and advances frames until the trial main menu
 * is on top.
 */
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GarlaRa.Tests
{
    public class StartTests
    {
        [Fact]
        public void SplashThenPressStartThenBlimpIntroThenTrialMainMenu()
        {
            TestGame.Do(() =>
            {
                TestGame.Reset();
                // Clearing the save device first means the later NotNull check can only pass if
                // the Enter press chose one.
                Engine.SaveDevice = null;
                ScreenManager manager = TestGame.ScreenManager;
                // The splash screen is added last so it sits on top, with the press-start screen
                // waiting beneath it for when the splash ends.
                manager.AddScreen(new PressStartScreen(), null);
                manager.AddScreen(new SplashScreen(), null);

                Assert.IsType<SplashScreen>(TestGame.Top);
                TestGame.Frames(240);
                Assert.IsType<PressStartScreen>(TestGame.Top);

                // Enter passes the press-start screen and the save device is chosen at once.
                TestGame.Top.HandleInput(TestGame.Keys(Keys.Enter));
                Assert.NotNull(Engine.SaveDevice);
                Assert.IsType<MenuTransitionScreen>(TestGame.Top);

                // The expected entries pin both the trial-mode labels and their order, since
                // Assert.Equal compares the arrays element by element.
                TestGame.Frames(150);
                GameScreen menu = TestGame.Top;
                Assert.IsType<MainMenuScreen>(menu);
                Assert.Equal(new[] { "Trial Game", "Coop", "Credits", "Awards", "Stats", "Exit" }, TestGame.Entries(menu));
            });
        }

        [Fact]
        public void EngineSharesTheRunningGameWithItsDeviceAndContent()
        {
            TestGame.Do(() =>
            {
                // Assert.Same checks reference identity, so Engine.game must be the very instance
                // the harness runs, not an equal one.
                Assert.Same(TestGame.Game, Engine.game);
                Assert.Same(TestGame.ScreenManager.GraphicsDevice, Engine.game.GraphicsDevice);
                Assert.NotNull(Engine.game.Content.Load<Texture2D>("blank"));
            });
        }
    }
}
