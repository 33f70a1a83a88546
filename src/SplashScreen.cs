using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GarlaRa
{
    /// <summary>
    /// Splash popup showing a 10-frame logo animation with a one-time sound. It closes by itself or
    /// on a menu select.
    /// </summary>
    class SplashScreen : GameScreen
    {
        #region Fields

        public event EventHandler<PlayerIndexEventArgs> Accepted;

        Texture2D backgroundTexture;
        Texture2D logoTexture;

        #endregion

        #region Initialization

        public SplashScreen()
        {

        }

        Rectangle rect;
        Rectangle smallRect;
        float timer = 0f;
        SoundEffect sound;
        bool play;

        /// <summary>
        /// Load graphics content for the svcreen.
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            
            backgroundTexture = content.Load<Texture2D>("Large/Splash/RobotBackground");
            logoTexture = content.Load<Texture2D>("Large/Splash/Logo");

            play = true;

            sound = content.Load<SoundEffect>("Sounds/SplashSound"); 

            // Drawn at a fixed position of 450,150, whatever the viewport size.
            rect = new Rectangle(450, 150, logoTexture.Width / 10, logoTexture.Height); //the dimensions of the rectangle need to representative of the size for a single sprite


            IsPopup = true;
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
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                // On a menu select, the sound is disposed before the screen exits.
                sound.Dispose();
                // Exit the splash screen.
                ExitScreen();
            }
        }
        #endregion

        #region Draw


        /// <summary>
        /// Draws the Splash screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            var viewport = ScreenManager.GraphicsDevice.Viewport;

            Color color = Color.White * (TransitionAlpha / 255f);

            // Begin drawing
            timer += (float)gameTime.ElapsedGameTime.TotalSeconds * 8;
            int framenum = (int)Math.Floor(timer);
            // Frames are 385 px wide and laid out side by side, so frame 3 starts at x 1155. From
            // frame 10 onward, the source rectangle stays on frame 9.
            if (framenum < 10) { smallRect = new Rectangle(framenum * 385, 0, 385, 385); }
            framenum = MathHelper.Clamp(framenum, 0, 25);
            // The play flag makes the sound fire only once, at frame 2, about 0.25 s in.
            if (framenum == 2 && play) { sound.Play(); play = false; }
            // Frame 25 arrives at about 3.1 s. The clamp holds it at 25, so every later draw sets
            // the exit flag again, with a 0.2 s transition off.
            if (framenum == 25) { TransitionOffTime = TimeSpan.FromSeconds(0.2); IsExiting = true; }

            spriteBatch.Begin();
            
            spriteBatch.Draw(backgroundTexture, Vector2.Zero, color);
            spriteBatch.Draw(logoTexture, rect, smallRect, color);
            spriteBatch.End();
        }
        #endregion
    }
}
