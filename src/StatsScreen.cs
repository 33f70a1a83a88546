/*
 * Shows the saved kill and death totals over a menu background, with a back-button prompt in the
 * corner. LoadContent loads the art and the prompt text, then reads the save through
 * Engine.SaveDevice. If there is no device or no save file, both counts stay 0. A cancel from the
 * controlling player raises Cancelled before the screen exits.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace GarlaRa
{
    class StatsScreen : GameScreen
    {
        XBox360TextGlyph x360TxtGlyph;

        Texture2D background;
        Texture2D buttonBack;

        int killCount;
        int deathCount;

        /// <summary>
        /// Event raised when the user cancels the menu.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        public StatsScreen()
        {
        }

        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;

            background = content.Load<Texture2D>("Large/Menu/Main_Background");

            x360TxtGlyph = new XBox360TextGlyph(ScreenManager.SpriteBatch, ScreenManager.Font, ScreenManager.Game.Content);
            x360TxtGlyph.LoadContent();
            x360TxtGlyph.Scale = Vector2.One;
            x360TxtGlyph.Text = "$XBOX360_B$ Back";

            buttonBack = content.Load<Texture2D>("Large/Menu/buttonBackground");

            LoadGame();
        }

        void LoadGame()
        {
            // The null check covers a missing storage device, and FileExists skips loading when no
            // save exists.
            if (Engine.SaveDevice != null && Engine.SaveDevice.FileExists(Engine.fileName))
            {
                // The counts are copied from Engine.loadData, which DeserializeSaveData fills from the
                // stream EasyStorage passes in.
                Engine.SaveDevice.Load(Engine.fileName, DeserializeSaveData);
                killCount = Engine.loadData.killCount;
                deathCount = Engine.loadData.deathCount;
            }
        }

        void DeserializeSaveData(System.IO.Stream stream)
        {
            // The save is read as SaveGameDataNew XML and stored in the shared Engine.loadData,
            // not in this screen.
            XmlSerializer serializer = new XmlSerializer(typeof(SaveGameDataNew));
            Engine.loadData = (SaveGameDataNew)serializer.Deserialize(stream);
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex player;
            if (input.IsMenuCancel(ControllingPlayer, out player))
            {
                // Listeners receive the player who pressed cancel before the screen removes
                // itself.
                if (Cancelled != null)
                {
                    Cancelled(this, new PlayerIndexEventArgs(player));
                }

                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Darkens the screen underneath to two thirds of the transition alpha, so the
            // darkening fades with the transition. Example: a full alpha of 255 gives 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            Color color = Color.White * (TransitionAlpha / 255f);

            spriteBatch.Begin();

            spriteBatch.Draw(background, Vector2.Zero, Color.White);

            // Totals are drawn in black at fixed positions 100 pixels apart. They show what
            // LoadContent read and do not refresh while the screen is open.
            spriteBatch.DrawString(font, "Kills: " + killCount, new Vector2(200, 300), Color.Black);
            spriteBatch.DrawString(font, "Deaths: " + deathCount, new Vector2(200, 400), Color.Black);
            spriteBatch.DrawString(font, "More to come...", new Vector2(200, 500), Color.Black);

            // The prompt sits at x 1000 on the bottom edge of the title-safe area. Its 135 by 100
            // background is drawn 3 pixels higher and before the text, so the text lands on top.
            x360TxtGlyph.Position = new Vector2(1000, ScreenManager.TitleSafe.Y + (ScreenManager.TitleSafe.Height)); //bottom right
            spriteBatch.Draw(buttonBack, new Rectangle((int)x360TxtGlyph.Position.X, (int)x360TxtGlyph.Position.Y - 3, 135, 100), null, Color.White);
            x360TxtGlyph.Draw(Color.Black);

            spriteBatch.End();
        }
    }
}
