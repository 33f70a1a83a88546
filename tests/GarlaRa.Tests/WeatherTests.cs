/*
 * Builds the weather levels one at a time and draws them over several frames. It reads each
 * level's private overlay effect by reflection, so the field names in the test data must match
 * Level's own fields.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace GarlaRa.Tests
{
    public class WeatherTests
    {
        /// <summary>
        /// Each weather level builds as GameplayScreen builds it and, on every frame Level.Draw
        /// draws, sets its overlay effect's parameter from the time and draws the overlay with it.
        /// </summary>
        [Theory]
        [InlineData(4, "snowEffect", "t")]
        [InlineData(7, "ashEffect", "t")]
        [InlineData(16, "bubbleEffect", "t")]
        [InlineData(18, "rainEffect", "foo")]
        public void LevelDrawsItsWeatherOverlayEveryFrame(int n, string effectField, string parameter)
        {
            TestGame.Do(() =>
            {
                TestGame.Reset();
                // These statics are shared by every test, so they are set again after Reset and
                // before the Level is built.
                GameplayScreen.IsCoop = false;
                GameplayScreen.currentLevelNum = n;
                Level level = new Level(TestGame.Game.Services, "Content/Levels/" + n + ".txt", TestGame.Game);
                Effect effect = (Effect)typeof(Level).GetField(effectField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(level);
                SpriteBatch spriteBatch = new SpriteBatch(TestGame.Game.GraphicsDevice);
                // Starting from NaN lets the first frame's check pass for any ordinary parameter
                // value, so only later frames must differ from the one before.
                float previous = float.NaN;
                for (int second = 1; second <= 3; second++)
                {
                    // Total time steps 1, 2, 3 seconds while the elapsed time stays at 166667
                    // ticks, about 16.7 ms or one frame at 60 fps.
                    GameTime gameTime = new GameTime(TimeSpan.FromSeconds(second), TimeSpan.FromTicks(166667));
                    level.Update(gameTime);
                    level.Draw(gameTime, spriteBatch);
                    // The value is read after Draw, so it shows what that frame set. The rain
                    // level's parameter has a different name from the others.
                    float value = effect.Parameters[parameter].GetValueSingle();
                    Assert.NotEqual(previous, value);
                    previous = value;
                }
                spriteBatch.Dispose();
            });
        }
    }
}
