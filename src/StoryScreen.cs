using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace GarlaRa
{
    /// <summary>
    /// Screen shown before a fresh game starts. A menu select from the controlling player starts
    /// the game.
    /// </summary>
    class StoryScreen : GameScreen
    {
        #region Fields

        Texture2D background;

        #endregion

        #region Events

        public event EventHandler<PlayerIndexEventArgs> Accepted;

        #endregion

        #region Initialization

        public StoryScreen()
        {
        }

        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public override void LoadContent()
        {
            var content = ScreenManager.Game.Content;
            background = content.Load<Texture2D>("Large/Menu/story");
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // We pass in our ControllingPlayer, which may either be null (to
            // accept input from any player) or a specific index. If we pass a null
            // controlling player, the InputState helper returns to us which player
            // actually provided the input. We pass that through to our Accepted
            // event, so it can tell which player triggered it.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                // Accepted listeners run first, before the file named by Engine.fileName is
                // deleted and the gameplay screen is loaded.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                Engine.SaveDevice.Delete(Engine.fileName);

                // A new game starts single-player, as Continue does, whatever co-op state was
                // left behind.
                GameplayScreen.IsCoop = false;

                LoadingScreen.Load(ScreenManager, true, playerIndex,
                                   new GameplayScreen(null, 0, true));
            }
        }
        #endregion

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)        
        {
            // Darken down any other screens that were drawn beneath the popup.
            var spriteBatch = ScreenManager.SpriteBatch;

            // Screens beneath are dimmed to two thirds of this screen's transition alpha.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);


            var color = Color.White * (TransitionAlpha / 255f);
            
            spriteBatch.Begin();

            // Drawing into a rectangle stretches the texture over the title-safe area. It fades
            // with the transition.
            spriteBatch.Draw(background, ScreenManager.TitleSafe, color);

            spriteBatch.End();
        }
    }
}
