/*
 * Shows a static controls picture with a B-button "Back" hint, and closes when the controlling
 * player cancels. LoadContent has to run before Draw, because Draw uses the textures and the glyph
 * that LoadContent creates. HandleInput raises Cancelled with the pad that pressed cancel, then
 * calls ExitScreen.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GarlaRa
{
    class ControlsScreen : GameScreen
    {
        public event EventHandler<PlayerIndexEventArgs> Cancelled;
        
        Texture2D backgroundTexture,
                  buttonBack,
                  blankTexture;
        private XBox360TextGlyph x360TxtGlyphB;

        public ControlsScreen()
            : base()
        {
          
        }

        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            backgroundTexture = content.Load<Texture2D>("Large/Menu/controlScreen");
            blankTexture = content.Load<Texture2D>("blank");

            // The glyph gets the screen manager's sprite batch, font and content, and loads its
            // own assets before its position, scale and text are set.
            x360TxtGlyphB =
                    new XBox360TextGlyph(ScreenManager.SpriteBatch,
                    ScreenManager.Font, ScreenManager.Game.Content);
            x360TxtGlyphB.LoadContent();
            // The hint sits at x 1000, with its top on the bottom edge of the title-safe area, so
            // it is drawn just below the controls picture.
            x360TxtGlyphB.Position = new Vector2(1000, ScreenManager.TitleSafe.Y +
                                 ScreenManager.TitleSafe.Height);
            x360TxtGlyphB.Scale = Vector2.One;
            x360TxtGlyphB.Text = "$XBOX360_B$ Back";
            buttonBack = content.Load<Texture2D>("Large/Menu/" + "buttonBackground");
        }


                

        public override void HandleInput(InputState input)
        {
            // Filled by IsMenuCancel with the pad that pressed cancel, and passed on to Cancelled
            // listeners.
            PlayerIndex playerIndex;
            // handle input from the selected player
            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                // Raise the cancelled event,
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                // and close the menu.
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Color color = Color.White * (TransitionAlpha / 255f);

            spriteBatch.Begin();

            // An opaque black fill covers the whole screen first, then the controls picture is
            // stretched to the title-safe rectangle on top of it.
            spriteBatch.Draw(blankTexture, ScreenManager.ScreenRect,
                               Color.Black);
            spriteBatch.Draw(backgroundTexture, ScreenManager.TitleSafe,
                               Color.White);
            
            // The button background starts 3 px above the glyph's top and is 135 by 100 px. It is
            // drawn before the glyph so that the text lands on it.
            spriteBatch.Draw(buttonBack, new Rectangle((int)x360TxtGlyphB.Position.X, (int)x360TxtGlyphB.Position.Y - 3, 135, 100), Color.White);
            x360TxtGlyphB.Draw(Color.Black);

            spriteBatch.End();
        }
    }
}
