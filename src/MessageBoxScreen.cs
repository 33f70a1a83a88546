/*
 * Shows a popup over the current screen in one of two modes, chosen by the constructor that builds
 * it. In message mode it draws a text on a backdrop with an A prompt, plus a B prompt when OK is
 * false. It raises Accepted or Cancelled and then closes itself. In level-select mode, built with
 * a world number, it draws a diamond of controller glyphs around the backdrop centre, and a press
 * hands a GameplayScreen for the mapped level to LoadingScreen, but only for levels that
 * Engine.loadData.maxLevel has unlocked. LoadContent must run before Draw, since it creates the
 * glyphs that Draw positions. HandleInput and Draw test each button against the same maxLevel
 * thresholds, so a locked button is neither drawn nor handled.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace GarlaRa
{
    /// <summary>
    /// A popup message box screen, used to display "are you sure?"
    /// confirmation messages.
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        #region Fields
        /// <summary>
        /// Text centred on screen; its measured size also sets the backdrop rectangle, so a longer
        /// or multi-line message grows the box.
        /// </summary>
        string message;
        /// <summary>
        /// level1 is drawn left of the Y glyph, level2 left of X and level3 left of A.
        /// </summary>
        string level1, level2, level3;
        /// <summary>
        /// World from 1 to 8, read by HandleInput and Draw to pick level numbers and unlock
        /// thresholds. It stays 0 in message mode, where it is never read. In level-select mode a
        /// value outside 1 to 8 matches no branch, leaving only the Back label drawn and no button
        /// handled.
        /// </summary>
        int world;

        /// <summary>
        /// Four glyphs placed in a diamond around the backdrop centre in level-select mode;
        /// LoadContent creates them only when levelSelect is true, so they stay null in message
        /// mode.
        /// </summary>
        XBox360TextGlyph textGlyphA;
        XBox360TextGlyph textGlyphB;
        XBox360TextGlyph textGlyphX;
        XBox360TextGlyph textGlyphY;

        /// <summary>
        /// True only when the parameterless constructor runs, directly or through the level-select
        /// one; it switches HandleInput and Draw between the level diamond and the plain prompt
        /// line.
        /// </summary>
        bool levelSelect;
        Texture2D gradientTexture;
        /// <summary>
        /// Prompt line for message mode; LoadContent always creates it, but Draw only draws it when
        /// levelSelect is false.
        /// </summary>
        XBox360TextGlyph textGlyph;
        /// <summary>
        /// In message mode, true makes a single-button notice: the prompt reads Continue and cancel
        /// input is ignored, so only a select press closes the box.
        /// </summary>
        bool OK;
        #endregion

        #region Events

        /// <summary>
        /// Raised only in message mode, before the screen exits, carrying the player that actually
        /// pressed; level-select mode never raises either event.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;
        #endregion


        #region Initialization

        /// <summary>
        /// Overload for a single-button notice, since it passes true for OK.
        /// </summary>
        public MessageBoxScreen(string message)
            : this(message, true)
        { }

        /// <summary>
        /// Base setup for level-select mode; it leaves message, world and the level names unset,
        /// and the four-argument constructor fills them in.
        /// </summary>
        public MessageBoxScreen()
        {
            levelSelect = true; 
        
            IsPopup = true;

            // Both transitions take 0.2 seconds, the same values the message-mode constructor
            // sets, so the two modes fade alike.
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        /// <summary>
        /// Level-select mode. The world picks which three level numbers the Y, X and A buttons
        /// load, and level1, level2 and level3 are only the names drawn beside those buttons. OK
        /// stays false here, but its prompt glyph is never drawn while levelSelect is true.
        /// </summary>
        public MessageBoxScreen(int world, string level1, string level2, string level3)
            :this()
        {
            // The two trailing newlines count in MeasureString, so the measured text, and with it
            // the backdrop, is taller than the one visible line.
            this.message = "Choose a level to travel to \n\n";

            this.world = world;

            this.level1 = level1;
            this.level2 = level2;
            this.level3 = level3;        
        }

        
        /// <summary>
        /// Message-mode constructor; levelSelect stays false, so input goes to Accepted and
        /// Cancelled and Draw shows the single prompt line.
        /// </summary>
        public MessageBoxScreen(string message, bool OK)
        {
            this.message = message;
            this.OK = OK;

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Loads the backdrop and builds the glyph objects; it must run before the first Draw,
        /// because Draw sets their Position and draws them directly.
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            // Draw stretches this texture to backRectangle, so its pixel size need not match any
            // message.
            gradientTexture = content.Load<Texture2D>("Large/Menu/pop_up back");

            textGlyph = new XBox360TextGlyph(ScreenManager.SpriteBatch,
           ScreenManager.Font, content);
            textGlyph.LoadContent();
            textGlyph.Scale = Vector2.One;

            // OK is fixed by the constructor, so the prompt text only needs setting once here.
            // With OK false the prompt names both A for accept and B for cancel.
            if (OK)
            {
                textGlyph.Text = "$XBOX360_A$ Continue";
            }
            else if (!OK)
            {
                textGlyph.Text = "$XBOX360_A$ Accept  $XBOX360_B$ Cancel";
            }

            // Each level-select glyph holds a single button token; the level names and the Back
            // label are drawn separately beside them in Draw.
            if (levelSelect)
            {
                textGlyphY = new XBox360TextGlyph(ScreenManager.SpriteBatch,
                    ScreenManager.Font, content);
                textGlyphY.LoadContent();
                textGlyphY.Scale = Vector2.One;
                textGlyphY.Text = "$XBOX360_Y$";

                textGlyphX = new XBox360TextGlyph(ScreenManager.SpriteBatch,
                   ScreenManager.Font, content);
                textGlyphX.LoadContent();
                textGlyphX.Scale = Vector2.One;
                textGlyphX.Text = "$XBOX360_X$";

                textGlyphA = new XBox360TextGlyph(ScreenManager.SpriteBatch,
                  ScreenManager.Font, content);
                textGlyphA.LoadContent();
                textGlyphA.Scale = Vector2.One;
                textGlyphA.Text = "$XBOX360_A$";

                textGlyphB = new XBox360TextGlyph(ScreenManager.SpriteBatch,
                   ScreenManager.Font, content);
                textGlyphB.LoadContent();
                textGlyphB.Scale = Vector2.One;
                textGlyphB.Text = "$XBOX360_B$";
            }
        
        }
        /// <summary>
        /// In level-select mode, worlds 1 to 5 map Y, X and A to levels 3w-2, 3w-1 and 3w. Each
        /// button works only when maxLevel exceeds its level minus one, that is, when maxLevel is
        /// at least that level. Worlds 6 and 7 offer only Y, for levels 16 and 17; world 8 offers Y
        /// for 18 and A for 19. In every world from 1 to 8, B exits this popup.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // Each IsNewButtonPress reports which player pressed, and that playerIndex is passed
            // on to LoadingScreen.Load with the new GameplayScreen.
            if (levelSelect)
            {
                // Example: in world 2 with maxLevel 5, Y loads 4 (5 > 3) and X loads 5 (5 > 4),
                // but A, which needs maxLevel > 5 for level 6, does nothing.
                if (world == 1)
                {
                    #region level3
                    // A loads level 3, the third of world 1, once maxLevel exceeds 2.
                    if (Engine.loadData.maxLevel > 2)
                    {
                        if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                        new GameplayScreen(null, 3, true));

                        }
                    }
                    #endregion

                    #region back
                    // B needs no unlock check, so it works even when every level in the world is
                    // still locked.
                    if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out playerIndex))
                    {
                        // Exit the message box screen and go to level select
                        ExitScreen();


                    }
                    #endregion

                    #region level2
                    // X loads level 2 once maxLevel exceeds 1.
                    if (Engine.loadData.maxLevel > 1)
                    {
                        if (input.IsNewButtonPress(Buttons.X, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                        new GameplayScreen(null, 2, true));

                        }
                    }
                    #endregion

                    #region level1
                    // Y loads level 1 whenever maxLevel is above 0.
                    if (Engine.loadData.maxLevel > 0)
                    {
                        if (input.IsNewButtonPress(Buttons.Y, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                        new GameplayScreen(null, 1, true));

                        }
                    }
                    #endregion


                    
                }
                else if (world == 2)
                {
                    #region level3
                    // World 2 repeats the pattern shifted by three: A, X and Y load 6, 5 and 4
                    // with thresholds 5, 4 and 3.
                    if (Engine.loadData.maxLevel > 5)
                    {
                        if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                       new GameplayScreen(null, 6, true));

                        }
                    }
                    #endregion

                    #region back
                    if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out playerIndex))
                    {
                        // Exit the message box screen and go to level select
                        ExitScreen();


                    }
                    #endregion

                    #region level2
                    // X for level 5 requires maxLevel above 4.
                    if (Engine.loadData.maxLevel > 4)
                    {
                        if (input.IsNewButtonPress(Buttons.X, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                        new GameplayScreen(null, 5, true));

                        }
                    }
                    #endregion

                    #region level1
                    // Y for level 4 requires maxLevel above 3.
                    if (Engine.loadData.maxLevel > 3)
                    {
                        if (input.IsNewButtonPress(Buttons.Y, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                        new GameplayScreen(null, 4, true));

                        }
                    }
                    #endregion

                }
                else if (world == 3)
                {
                    #region level3
                    // World 3: A, X and Y load 9, 8 and 7 with thresholds 8, 7 and 6.
                    if (Engine.loadData.maxLevel > 8)
                    {
                        if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                      new GameplayScreen(null, 9, true));

                        }
                    }
                    #endregion

                    #region back
                    if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out playerIndex))
                    {
                        // Exit the message box screen and go to level select
                        ExitScreen();


                    }
                    #endregion

                    #region level2
                    // X for level 8 requires maxLevel above 7.
                    if (Engine.loadData.maxLevel > 7)
                    {
                        if (input.IsNewButtonPress(Buttons.X, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                        new GameplayScreen(null, 8, true));

                        }
                    }
                    #endregion

                    #region level1
                    // Y for level 7 requires maxLevel above 6.
                    if (Engine.loadData.maxLevel > 6)
                    {
                        if (input.IsNewButtonPress(Buttons.Y, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                        new GameplayScreen(null, 7, true));

                        }
                    }
                    #endregion

                }
                else if (world == 4)
                {
                    #region level3
                    // World 4: A, X and Y load 12, 11 and 10 with thresholds 11, 10 and 9.
                    if (Engine.loadData.maxLevel > 11)
                    {
                        if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                      new GameplayScreen(null, 12, true));

                        }
                    }
                    #endregion

                    #region back
                    if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out playerIndex))
                    {
                        // Exit the message box screen and go to level select
                        ExitScreen();


                    }
                    #endregion

                    #region level2
                    // X for level 11 requires maxLevel above 10.
                    if (Engine.loadData.maxLevel > 10)
                    {
                        if (input.IsNewButtonPress(Buttons.X, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                        new GameplayScreen(null, 11, true));

                        }
                    }
                    #endregion

                    #region level1
                    // Y for level 10 requires maxLevel above 9.
                    if (Engine.loadData.maxLevel > 9)
                    {
                        if (input.IsNewButtonPress(Buttons.Y, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                        new GameplayScreen(null, 10, true));

                        }
                    }
                    #endregion

                }
                else if (world == 5)
                {
                    #region level3
                    // World 5: A, X and Y load 15, 14 and 13 with thresholds 14, 13 and 12.
                    if (Engine.loadData.maxLevel > 14)
                    {
                        if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                      new GameplayScreen(null, 15, true));

                        }
                    }
                    #endregion

                    #region back
                    if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out playerIndex))
                    {
                        // Exit the message box screen and go to level select
                        ExitScreen();


                    }
                    #endregion

                    #region level2
                    if (Engine.loadData.maxLevel > 13)
                    {
                        if (input.IsNewButtonPress(Buttons.X, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                        new GameplayScreen(null, 14, true));

                        }
                    }
                    #endregion

                    #region level1
                    if (Engine.loadData.maxLevel > 12)
                    {
                        if (input.IsNewButtonPress(Buttons.Y, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                        new GameplayScreen(null, 13, true));

                        }
                    }
                    #endregion

                }
                else if (world == 6)
                {
                    #region back
                    // Worlds 6 and 7 hold one level each, bound to Y; X and A do nothing in these
                    // worlds.
                    if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out playerIndex))
                    {
                        // Exit the message box screen and go to level select
                        ExitScreen();


                    }
                    #endregion


                    #region level1
                    // Level 16 needs maxLevel of at least 16.
                    if (Engine.loadData.maxLevel > 15)
                    {
                        if (input.IsNewButtonPress(Buttons.Y, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                        new GameplayScreen(null, 16, true));

                        }
                    }
                    #endregion

                }
                else if (world == 7)
                {
                    #region back
                    if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out playerIndex))
                    {
                        // Exit the message box screen and go to level select
                        ExitScreen();


                    }
                    #endregion


                    #region level1
                    // Level 17 needs maxLevel of at least 17.
                    if (Engine.loadData.maxLevel > 16)
                    {
                        if (input.IsNewButtonPress(Buttons.Y, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                        new GameplayScreen(null, 17, true));

                        }
                    }
                    #endregion

                }

                else if (world == 8)
                {
                    #region back
                    // World 8 offers two levels, Y for 18 and A for 19, with no X binding.
                    if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out playerIndex))
                    {
                        // Exit the message box screen and go to level select
                        ExitScreen();


                    }
                    #endregion


                    #region level1
                    // Level 18 needs maxLevel of at least 18.
                    if (Engine.loadData.maxLevel > 17)
                    {
                        if (input.IsNewButtonPress(Buttons.Y, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                        new GameplayScreen(null, 18, true));

                        }
                    }
                    #endregion

                    #region level3
                    // Level 19 needs maxLevel of at least 19, one more than the Y slot above.
                    if (Engine.loadData.maxLevel > 18)
                    {
                        if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerIndex))
                        {
                            LoadingScreen.Load(ScreenManager, true, playerIndex,
                                      new GameplayScreen(null, 19, true));

                        }
                    }
                    #endregion

                }
            }
            else
            {
                // We pass in our ControllingPlayer, which may either be null (to
                // accept input from any player) or a specific index. If we pass a null
                // controlling player, the InputState helper returns to us which player
                // actually provided the input. We pass that through to our Accepted and
                // Cancelled events, so they can tell which player triggered them.
                if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
                {
                    // Raise the accepted event, then exit the message box.
                    if (Accepted != null)
                        Accepted(this, new PlayerIndexEventArgs(playerIndex));
                    // Player.jumpDelay is set to 1 on every accept, after any Accepted handlers
                    // have run and before the screen begins exiting.
                    Player.jumpDelay = 1f;

                    ExitScreen();
                }
                else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
                {
                    // With OK true the cancel press is ignored and the box stays open, matching a
                    // prompt that offers only Continue.
                    if (OK == false)
                    {
                        // Raise the cancelled event, then exit the message box.
                        if (Cancelled != null)
                            Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                        ExitScreen();
                    }
                }
            }       
        }

        #endregion

        /// <summary>
        /// Fades what lies beneath, sizes a backdrop around the measured message, then draws either
        /// the single prompt line or the level diamond with its labels. Everything is drawn between
        /// one SpriteBatch Begin and End pair.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Darkens what lies beneath to two thirds of the current transition alpha; at a fully
            // shown 255 that gives 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2/3);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            // Measures the whole message, including any newlines, so multi-line text is centred as
            // one block.
            Vector2 textSize = font.MeasureString(message);
            // Centres the text block: with a 1280x720 viewport and a 400x60 message, the text
            // starts at (440, 330).
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // The backdrop pads 128 px left and right and 48 px above. Its height is textSize.Y +
            // 188, which leaves 140 px below the text for the prompt row. For the 400x60 example
            // it is (312, 282, 656, 248), with its bottom at 530.
            Rectangle backRectangle = new Rectangle(
                (int)textPosition.X - 128, (int)textPosition.Y - 48,
                (int)textSize.X + 256, (int)textSize.Y + (128) + 60);

            // Scales white by the transition alpha, normalised from the 0 to 255 range, so the
            // backdrop fades in and out with the screen while the text stays solid black.
            Color color = Color.White * (TransitionAlpha / 255f);

            spriteBatch.Begin();

            // Draw the background rectangle.
            spriteBatch.Draw(gradientTexture, backRectangle, color);

            // Draw the message box text.
            spriteBatch.DrawString(font, message, textPosition, Color.Black);

            // Both prompt positions sit 80 px above the backdrop bottom, which is 450 in the
            // example.
            if (OK)
            {
                // Places the single Continue prompt 300 px in from the backdrop's right edge: 312
                // + 656 - 300 = 668 in the example.
                textGlyph.Position = new Vector2(backRectangle.X +
                        (backRectangle.Width - 300), backRectangle.Bottom - 80);
            }
            else if (!OK)
            {
                // Integer division measures the offset from the text start, not the backdrop edge:
                // 440 + 656 / 12 = 440 + 54 = 494 in the example.
                textGlyph.Position = new Vector2(textPosition.X + (backRectangle.Width / 12), backRectangle.Bottom - 80);
            }

            // The prompt is positioned in both modes but drawn only in message mode.
            if (!levelSelect)
            {
                textGlyph.Draw(Color.Black);
            }

            


            if (levelSelect)
            {
                #region pop up
                // Only the X and Y of this rectangle are used, and they are the backdrop centre:
                // (640, 406) in the example.
                Rectangle buttonRectangle = new Rectangle(backRectangle.Center.X, backRectangle.Center.Y,
                    100, 100);

                // A sits below the centre, X left, Y above and B right, each 50 px away: A (640,
                // 456), X (590, 406), Y (640, 356) and B (690, 406) in the example.
                textGlyphA.Position = new Vector2(buttonRectangle.X, buttonRectangle.Y + 50);

                textGlyphX.Position = new Vector2(buttonRectangle.X - 50, buttonRectangle.Y);

                textGlyphY.Position = new Vector2(buttonRectangle.X, buttonRectangle.Y -50);

                textGlyphB.Position = new Vector2(buttonRectangle.X + 50, buttonRectangle.Y);

                // Each glyph uses the same maxLevel threshold that HandleInput uses for its
                // button, so a locked level shows no button; B is drawn in every world from 1 to
                // 8.
                if (world == 1)
                {
                    if (Engine.loadData.maxLevel > 2)
                        textGlyphA.Draw(Color.Black);
                    textGlyphB.Draw(Color.Black);
                    if (Engine.loadData.maxLevel > 1)
                        textGlyphX.Draw(Color.Black);
                    if (Engine.loadData.maxLevel > 0)
                        textGlyphY.Draw(Color.Black);
                }
                else if (world == 2)
                {
                    // World 2 thresholds 5, 4 and 3 for A, X and Y, as in HandleInput.
                    if (Engine.loadData.maxLevel > 5)
                        textGlyphA.Draw(Color.Black);
                    textGlyphB.Draw(Color.Black);
                    if (Engine.loadData.maxLevel > 4)
                        textGlyphX.Draw(Color.Black);
                    if (Engine.loadData.maxLevel > 3)
                        textGlyphY.Draw(Color.Black);

                }
                else if (world == 3)
                {
                    // World 3 thresholds 8, 7 and 6 for A, X and Y.
                    if (Engine.loadData.maxLevel > 8)
                        textGlyphA.Draw(Color.Black);
                    textGlyphB.Draw(Color.Black);
                    if (Engine.loadData.maxLevel > 7)
                        textGlyphX.Draw(Color.Black);
                    if (Engine.loadData.maxLevel > 6)
                        textGlyphY.Draw(Color.Black);

                }
                else if (world == 4)
                {
                    // World 4 thresholds 11, 10 and 9 for A, X and Y.
                    if (Engine.loadData.maxLevel > 11)
                        textGlyphA.Draw(Color.Black);
                    textGlyphB.Draw(Color.Black);
                    if (Engine.loadData.maxLevel > 10)
                        textGlyphX.Draw(Color.Black);
                    if (Engine.loadData.maxLevel > 9)
                        textGlyphY.Draw(Color.Black);

                }
                else if (world == 5)
                {
                    // World 5 thresholds 14, 13 and 12 for A, X and Y.
                    if (Engine.loadData.maxLevel > 14)
                        textGlyphA.Draw(Color.Black);
                    textGlyphB.Draw(Color.Black);
                    if (Engine.loadData.maxLevel > 13)
                        textGlyphX.Draw(Color.Black);
                    if (Engine.loadData.maxLevel > 12)
                        textGlyphY.Draw(Color.Black);

                }

                else if (world == 6)
                {
                    // Worlds 6 and 7 draw only the Y and B glyphs, matching their input bindings.
                    if (Engine.loadData.maxLevel > 15)
                        textGlyphY.Draw(Color.Black);
                    textGlyphB.Draw(Color.Black);

                }

                else if (world == 7)
                {
                    if (Engine.loadData.maxLevel > 16)
                        textGlyphY.Draw(Color.Black);
                    textGlyphB.Draw(Color.Black);

                }

                else if (world == 8)
                {
                    // World 8 draws Y and A with thresholds 17 and 18, and never X.
                    if (Engine.loadData.maxLevel > 17)
                        textGlyphY.Draw(Color.Black);
                    textGlyphB.Draw(Color.Black);
                    if (Engine.loadData.maxLevel > 18)
                        textGlyphA.Draw(Color.Black);

                }

                // The Back label sits 50 px right of the B glyph and is drawn for every world
                // value, even one that no branch matches.
                spriteBatch.DrawString(ScreenManager.Font, "Back", new Vector2(textGlyphB.Position.X +50,
                    textGlyphB.Position.Y), Color.Black);

               

                // Each width includes a trailing space, and each name is drawn starting that far
                // left of its glyph, so it ends one space short of the button. For example, a 110
                // px name with a 10 px space starts 120 px left of the glyph.
                int nameLen1 = (int)ScreenManager.Font.MeasureString(level1 + " ").X;
                int nameLen2 = (int)ScreenManager.Font.MeasureString(level2 + " ").X;
                int nameLen3 = (int)ScreenManager.Font.MeasureString(level3 + " ").X;

                // Names follow the same per-world thresholds as their glyphs, each drawn at its
                // glyph's height and to its left.
                if (world == 1)
                {
                    #region level3
                    if (Engine.loadData.maxLevel > 2)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level3, new Vector2(textGlyphA.Position.X -
                            nameLen3, textGlyphA.Position.Y), Color.Black);
                    }
                    #endregion

                    textGlyphB.Draw(Color.Black);

                    #region level2
                    if (Engine.loadData.maxLevel > 1)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level2, new Vector2(textGlyphX.Position.X -
                        nameLen2, textGlyphX.Position.Y), Color.Black);
                    }
                    #endregion

                    #region level1
                    if (Engine.loadData.maxLevel > 0)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level1, new Vector2(textGlyphY.Position.X -
                        nameLen1, textGlyphY.Position.Y), Color.Black);
                    }
                    #endregion
                }
                else if (world == 2)
                {
                    #region level3
                    // World 2 labels use thresholds 5, 4 and 3, matching the glyphs.
                    if (Engine.loadData.maxLevel > 5)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level3, new Vector2(textGlyphA.Position.X -
                            nameLen3, textGlyphA.Position.Y), Color.Black);
                    }
                    #endregion

                    textGlyphB.Draw(Color.Black);

                    #region level2
                    if (Engine.loadData.maxLevel > 4)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level2, new Vector2(textGlyphX.Position.X -
                        nameLen2, textGlyphX.Position.Y), Color.Black);
                    }
                    #endregion

                    #region level1
                    if (Engine.loadData.maxLevel > 3)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level1, new Vector2(textGlyphY.Position.X -
                        nameLen1, textGlyphY.Position.Y), Color.Black);
                    }
                    #endregion

                }
                else if (world == 3)
                {
                    #region level3
                    if (Engine.loadData.maxLevel > 8)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level3, new Vector2(textGlyphA.Position.X -
                            nameLen3, textGlyphA.Position.Y), Color.Black);
                    }
                    #endregion

                    textGlyphB.Draw(Color.Black);

                    #region level2
                    if (Engine.loadData.maxLevel > 7)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level2, new Vector2(textGlyphX.Position.X -
                        nameLen2, textGlyphX.Position.Y), Color.Black);
                    }
                    #endregion

                    #region level1
                    if (Engine.loadData.maxLevel > 6)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level1, new Vector2(textGlyphY.Position.X -
                        nameLen1, textGlyphY.Position.Y), Color.Black);
                    }
                    #endregion

                }
                else if (world == 4)
                {
                    #region level3
                    if (Engine.loadData.maxLevel > 11)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level3, new Vector2(textGlyphA.Position.X -
                            nameLen3, textGlyphA.Position.Y), Color.Black);
                    }
                    #endregion

                    textGlyphB.Draw(Color.Black);

                    #region level2
                    if (Engine.loadData.maxLevel > 10)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level2, new Vector2(textGlyphX.Position.X -
                        nameLen2, textGlyphX.Position.Y), Color.Black);
                    }
                    #endregion

                    #region level1
                    if (Engine.loadData.maxLevel > 9)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level1, new Vector2(textGlyphY.Position.X -
                        nameLen1, textGlyphY.Position.Y), Color.Black);
                    }
                    #endregion

                }
                else if (world == 5)
                {
                    #region level3
                    if (Engine.loadData.maxLevel > 14)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level3, new Vector2(textGlyphA.Position.X -
                            nameLen3, textGlyphA.Position.Y), Color.Black);
                    }
                    #endregion

                    textGlyphB.Draw(Color.Black);

                    #region level2
                    if (Engine.loadData.maxLevel > 13)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level2, new Vector2(textGlyphX.Position.X -
                        nameLen2, textGlyphX.Position.Y), Color.Black);
                    }
                    #endregion

                    #region level1
                    if (Engine.loadData.maxLevel > 12)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level1, new Vector2(textGlyphY.Position.X -
                        nameLen1, textGlyphY.Position.Y), Color.Black);
                    }
                    #endregion

                }
                else if (world == 6)
                {
                    // Worlds 6 and 7 label only the Y slot, using level1; level2 and level3 are
                    // not drawn.
                    textGlyphB.Draw(Color.Black);

                    #region level1
                    // Shown once maxLevel exceeds 15, the same test that enables level 16.
                    if (Engine.loadData.maxLevel > 15)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level1, new Vector2(textGlyphY.Position.X -
                        nameLen1, textGlyphY.Position.Y), Color.Black);
                    }
                    #endregion
                }
                else if (world == 7)
                {
                    textGlyphB.Draw(Color.Black);

                    #region level1
                    // Shown once maxLevel exceeds 16, the same test that enables level 17.
                    if (Engine.loadData.maxLevel > 16)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level1, new Vector2(textGlyphY.Position.X -
                        nameLen1, textGlyphY.Position.Y), Color.Black);
                    }
                    #endregion
                }
                else if (world == 8)
                {
                    #region level3
                    // World 8 labels A with level3 and Y with level1, leaving level2 undrawn.
                    if (Engine.loadData.maxLevel > 18)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level3, new Vector2(textGlyphA.Position.X -
                        nameLen3, textGlyphA.Position.Y), Color.Black);
                    }
                    #endregion

                    textGlyphB.Draw(Color.Black);

                    #region level1
                    if (Engine.loadData.maxLevel > 17)
                    {
                        spriteBatch.DrawString(ScreenManager.Font, level1, new Vector2(textGlyphY.Position.X -
                        nameLen1, textGlyphY.Position.Y), Color.Black);
                    }
                    #endregion

                }
                #endregion
            }

            

            // The glyphs were built on this same SpriteBatch and are drawn while it is open,
            // before this End call.
            spriteBatch.End();
        }
    }
}
