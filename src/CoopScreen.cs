/*
 * Runs a two-slot ready lobby before a co-op level. HandleInput takes select and cancel presses,
 * SetReady toggles the two ready flags and the ready count, and Draw shows each slot's state with
 * A and B button prompts. Slot 0 belongs to the pad mapped to logical gamer One; any other pad
 * pressing Start or A takes slot 1 and becomes logical gamer Two. Once both slots are ready, the
 * next select calls StartGame, which marks gameplay as co-op and loads the stored level.
 * LoadContent must run before input or drawing, since it creates the flag array and the glyphs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GarlaRa
{
    class CoopScreen : GameScreen
    {
        XBox360TextGlyph x360TxtGlyphB;
        XBox360TextGlyph x360TxtGlyphA;

        /// <summary>
        /// One flag per slot: index 0 for logical gamer One's pad, index 1 for whichever other pad
        /// pressed last. Its length matches maxPlayersInGame.
        /// </summary>
        bool[] ReadyFlag;

        /// <summary>
        /// Number of true entries in ReadyFlag, kept in step by SetReady. HandleInput compares it
        /// with maxPlayersInGame to choose between toggling and starting.
        /// </summary>
        int playersInGame;

        private int maxPlayersInGame = 2;

        /// <summary>
        /// Level number given to the constructor and passed unchanged to the GameplayScreen built
        /// in StartGame.
        /// </summary>
        private int levelToLoad;

        Texture2D background;
        Texture2D buttonBack;
        Texture2D coopBack;

        public event EventHandler<PlayerIndexEventArgs> Accepted;

        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        public CoopScreen(int level)
        {
            levelToLoad = level;
        }
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;

            this.background = content.Load<Texture2D>("Large/Menu/Main_Background");

            this.coopBack = content.Load<Texture2D>("Large/Menu/coopBack");
            this.x360TxtGlyphB = new XBox360TextGlyph(this.ScreenManager.SpriteBatch, this.ScreenManager.Font, this.ScreenManager.Game.Content);
            this.x360TxtGlyphB.LoadContent();
            this.x360TxtGlyphB.Scale = Vector2.One;
            this.x360TxtGlyphB.Text = "$XBOX360_B$ Back";

            this.x360TxtGlyphA = new XBox360TextGlyph(this.ScreenManager.SpriteBatch, this.ScreenManager.Font, this.ScreenManager.Game.Content);
            this.x360TxtGlyphA.LoadContent();
            this.x360TxtGlyphA.Scale = Vector2.One;
            this.x360TxtGlyphA.Text = "$XBOX360_A$ Ready";

            ReadyFlag = new bool[2];

            this.buttonBack = content.Load<Texture2D>("Large/Menu/buttonBackground");
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // Passing null asks for a select from any pad, so the second player can act from a pad
            // that does not control this screen.
            if (input.IsMenuSelect(null, out playerIndex))
            {
                if (Accepted != null)
                {
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));
                }
                // While fewer than two are ready, a select toggles readiness. At two ready, the
                // same press starts the game instead, so neither player can un-ready once both are
                // ready.
                if (playersInGame < maxPlayersInGame)
                {
                    SetReady(input);
                }
                else
                {
                    StartGame();
                }
                
            }
            // Cancel is checked against ControllingPlayer rather than any pad.
            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                if (Cancelled != null)
                {
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));
                }
                ExitScreen();
            }
        }

        void StartGame()
        {
            // Set before the GameplayScreen is constructed on the next line, so the flag is
            // already true when that screen is built.
            GameplayScreen.IsCoop = true;
            // The loading screen is driven by logical gamer One's pad, the same pad that owns slot
            // 0.
            LoadingScreen.Load(this.ScreenManager, true, LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), new GameScreen[] { new GameplayScreen(null, levelToLoad, true) });
        }
        /// <summary>
        /// Reads all four pads of this frame's input rather than trusting the pad that raised the
        /// select, so two pads pressing in the same frame are both handled.
        /// </summary>
        void SetReady(InputState input)
        {
            for (PlayerIndex i = PlayerIndex.One; (int)i <= 3; i++)
            {
                if (playersInGame <= maxPlayersInGame)
                {
                    GamePadState state = input.CurrentGamePadStates[(int)i];

                    GamePadButtons buttons = state.Buttons;

                    // Example: if logical gamer One's pad holds A while slot 0 is not ready and
                    // one player is counted, slot 0 turns ready and the count becomes 2.
                    if (buttons.Start == ButtonState.Pressed || buttons.A == ButtonState.Pressed)
                    {
                        if (i == LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One))
                        {
                            if (ReadyFlag[0] == true)
                            {
                                ReadyFlag[0] = false;
                                playersInGame--;
                            }
                            else
                            {
                                // The count guard keeps playersInGame at 2 or below even when
                                // several pads toggle slots in the same frame.
                                if (playersInGame < maxPlayersInGame)
                                {
                                    ReadyFlag[0] = true;
                                    playersInGame++;
                                }

                            }
                        }
                        else
                        {
                            if (ReadyFlag[1] == true)
                            {
                                ReadyFlag[1] = false;
                                playersInGame--;
                            }
                            else
                            {
                                if (playersInGame < maxPlayersInGame)
                                {
                                    ReadyFlag[1] = true;
                                    playersInGame++;
                                }

                            }

                            // The pressing pad is recorded as logical gamer Two even when its
                            // press un-readied the slot.
                            LogicalGamer.SetPlayerIndex(LogicalGamerIndex.Two, i);
                        }
                    }
                }
            }
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
            SpriteFont font = this.ScreenManager.Font;

            // Dims whatever lies beneath to two thirds of the transition alpha. For example, a
            // full 255 gives a fade value of 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            Color color = Color.White * (TransitionAlpha / 255f);

            spriteBatch.Begin();

            spriteBatch.Draw(this.background, Vector2.Zero, Color.White);
            spriteBatch.Draw(this.coopBack, Vector2.Zero, Color.White);
            // Slot 0's status is drawn at x 250 and slot 1's at x 650, both at y 500.
            if (ReadyFlag[0] == true)
            {
                if (playersInGame <= maxPlayersInGame)
                {
                    spriteBatch.DrawString(font, "Ready", new Vector2(250, 500), Color.Black);
                }
            }
            else
            {
                spriteBatch.DrawString(font, "Not Ready", new Vector2(250, 500), Color.Black);
            }
            if (ReadyFlag[1] == true)
            {
                if (playersInGame <= maxPlayersInGame)
                {
                    spriteBatch.DrawString(font, "Ready", new Vector2(650, 500), Color.Black);
                }
            }
            else
            {
                spriteBatch.DrawString(font, "Not Ready", new Vector2(650, 500), Color.Black);
            }
            // Both prompts sit at the bottom edge of the title-safe area, with A at x 800 and B at
            // x 1000.
            this.x360TxtGlyphB.Position = new Vector2(1000, this.ScreenManager.TitleSafe.Y + this.ScreenManager.TitleSafe.Height);
            this.x360TxtGlyphA.Position = new Vector2(800, this.ScreenManager.TitleSafe.Y + this.ScreenManager.TitleSafe.Height);
            // The 350-wide backing starts at the A prompt, 3 pixels above it, and reaches x 1150,
            // so it spans both prompts.
            spriteBatch.Draw(buttonBack, new Rectangle((int)this.x360TxtGlyphA.Position.X, (int)this.x360TxtGlyphA.Position.Y - 3, 350, 100), null, Color.White);

            this.x360TxtGlyphB.Draw(Color.Black);
            this.x360TxtGlyphA.Draw(Color.Black);

            spriteBatch.End();
        }
    }
}
