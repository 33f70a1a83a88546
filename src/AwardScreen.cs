/*
 * Shows which awards the player has earned, read from the saved game. LoadContent loads the
 * background and the back-button glyph, then LoadGame asks Engine.SaveDevice for the save file,
 * whose DeserializeSaveData callback puts the XML data into the shared Engine.loadData before five
 * award flags are copied out of it. Draw tints each of six award images white when earned and dark
 * slate blue when not, placing each at a fixed spot with a small tilt. HandleInput raises
 * Cancelled on a menu cancel and then closes the screen.
 */
namespace GarlaRa
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using System.Xml.Serialization;

    internal class AwardScreen : GameScreen
    {
        private XBox360TextGlyph x360TxtGlyph;
        private Texture2D background;
        private Texture2D buttonBack;
        private bool awardComplete;
        private bool awardNoShoot;
        private bool awardNoDeath;
        private bool award25Kills;
        private bool awardUpgradeOnce;

        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        public AwardScreen()
        {
        }

        public override void LoadContent()
        {
            ContentManager content = this.ScreenManager.Game.Content;
            this.background = content.Load<Texture2D>("Large/Awards/awardsBackground");

            this.x360TxtGlyph = new XBox360TextGlyph(this.ScreenManager.SpriteBatch, this.ScreenManager.Font, this.ScreenManager.Game.Content);
            this.x360TxtGlyph.LoadContent();
            this.x360TxtGlyph.Scale = Vector2.One;
            this.x360TxtGlyph.Text = "$XBOX360_B$ Back";

            this.buttonBack = content.Load<Texture2D>("Large/Menu/buttonBackground");

            this.LoadGame();
        }

        private void LoadGame()
        {
            // With no save device or no save file the flags keep their default false, so every
            // award is drawn darkened.
            if ((Engine.SaveDevice != null) && Engine.SaveDevice.FileExists(Engine.fileName))
            {
                Engine.SaveDevice.Load(Engine.fileName, this.DeserializeSaveData);
                this.awardComplete = Engine.loadData.awardComplete;
                this.awardNoDeath = Engine.loadData.awardNoDeath;
                this.awardNoShoot = Engine.loadData.awardNoShoot;
                // The 25 Kills flag comes from the save's awardKill field.
                this.award25Kills = Engine.loadData.awardKill;
                this.awardUpgradeOnce = Engine.loadData.awardUpgradeOnce;
            }
        }

        private void DeserializeSaveData(System.IO.Stream stream)
        {
            // Loading from a file
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(SaveGameDataNew));
            // Replaces Engine.loadData with the deserialized save; LoadGame reads its award fields
            // from this shared object.
            Engine.loadData = (SaveGameDataNew)xmlSerializer.Deserialize(stream);
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex index;

            if (input.IsMenuCancel(this.ControllingPlayer, out index))
            {
                if (this.Cancelled != null)
                {
                    // Cancelled is raised before ExitScreen, passing the index of the player who
                    // pressed cancel.
                    this.Cancelled(this, new PlayerIndexEventArgs(index));
                }
                this.ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
            SpriteFont font = this.ScreenManager.Font;
            // Dims the screens underneath to two thirds of the transition alpha; fully shown at
            // 255 this fades by 170.
            this.ScreenManager.FadeBackBufferToBlack(base.TransitionAlpha * 2 / 3);
            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;
            Color color = Color.White * (base.TransitionAlpha / 255f);
           
            // Index order is shared with positions and the draw calls below: 25 Kills, Upgrade,
            // Complete, No Deaths!, No Shots, Credits.
            Color[] imageColors = new Color[6];
            if (award25Kills == true)
                imageColors[0] = Color.White;
            else
                imageColors[0] = Color.DarkSlateBlue;

            if (awardUpgradeOnce == true)
                imageColors[1] = Color.White;
            else
                imageColors[1] = Color.DarkSlateBlue;

            if (awardComplete == true)
                imageColors[2] = Color.White;
            else
                imageColors[2] = Color.DarkSlateBlue;

            if (awardNoDeath == true)
                imageColors[3] = Color.White;
            else
                imageColors[3] = Color.DarkSlateBlue;

            if (awardNoShoot == true)
                imageColors[4] = Color.White;
            else
                imageColors[4] = Color.DarkSlateBlue;

            // Nothing in the save earns the Credits award.
            imageColors[5] = Color.DarkSlateBlue;

            // One default batch draws in call order, so the background goes first and the award
            // images and button sit on top of it.
            spriteBatch.Begin();
            spriteBatch.Draw(this.background, Vector2.Zero, Color.White);

            Vector2[] positions = new Vector2[6];
                positions[0] = new Vector2(375.0f, 220.0f);
                positions[1] = new Vector2(600.0f, 220.0f);
                positions[2] = new Vector2(880.0f, 230.0f);
                positions[3] = new Vector2(390.0f, 470.0f);
                positions[4] = new Vector2(620.0f, 450.0f);
                positions[5] = new Vector2(870.0f, 470.0f);

                // Rotation is degrees times Pi over 180, here 2 degrees; with a zero origin each
                // image turns about its top-left corner at its position and is scaled to three
                // quarters. Only this image is mirrored.
                spriteBatch.Draw(this.ScreenManager.awards.GetAwardByName("25 Kills").Texture, positions[0], null, imageColors[0], MathHelper.Pi / 180 * 2, Vector2.Zero, 0.75f, SpriteEffects.FlipHorizontally, 0f);
                spriteBatch.Draw(this.ScreenManager.awards.GetAwardByName("Upgrade").Texture, positions[1], null, imageColors[1], MathHelper.Pi / 180 * 5, Vector2.Zero, 0.75f, SpriteEffects.None, 0f);
                spriteBatch.Draw(this.ScreenManager.awards.GetAwardByName("Complete").Texture, positions[2], null, imageColors[2], -MathHelper.Pi / 180 * 5, Vector2.Zero, 0.75f, SpriteEffects.None, 0f);
                spriteBatch.Draw(this.ScreenManager.awards.GetAwardByName("No Deaths!").Texture, positions[3], null, imageColors[3], -MathHelper.Pi / 180 * 5, Vector2.Zero, 0.75f, SpriteEffects.None, 0f);
                spriteBatch.Draw(this.ScreenManager.awards.GetAwardByName("No Shots").Texture, positions[4], null, imageColors[4], -MathHelper.Pi / 180 * 10, Vector2.Zero, 0.75f, SpriteEffects.None, 0f);
                spriteBatch.Draw(this.ScreenManager.awards.GetAwardByName("Credits").Texture, positions[5], null, imageColors[5], -MathHelper.Pi / 180 * 5, Vector2.Zero, 0.75f, SpriteEffects.None, 0f);

            // The glyph sits at x 1000 on the bottom edge of the title-safe area.
            this.x360TxtGlyph.Position = new Vector2(1000f, this.ScreenManager.TitleSafe.Y + this.ScreenManager.TitleSafe.Height);
            // The button background is drawn 3 pixels above the glyph at 135 by 100, before the
            // text, so the text lands on top of it.
            spriteBatch.Draw(this.buttonBack, new Rectangle((int)x360TxtGlyph.Position.X, (int)x360TxtGlyph.Position.Y - 3, 135, 100), null, Color.White);
            this.x360TxtGlyph.Draw(Color.Black);
            spriteBatch.End();
        }
    }
}
