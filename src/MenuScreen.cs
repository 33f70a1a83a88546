/*
 * Base for menu screens that keep a list of MenuEntry items, move a selection through it from
 * controller input, and draw it over a scrolling cloud backdrop. LoadContent must run before input
 * or drawing, because it loads the sounds, button captions and button backdrop that those paths
 * use. Each frame, HandleInput changes selectedEntry and forwards select or cancel to the virtual
 * handlers. Update scrolls the clouds, advances the intro fade and tells each entry whether it is
 * selected. Draw lays the entries out in one column, in two columns or in a description layout, as
 * chosen by the constructor flags. On the intro path the screen fades to white and then pushes a
 * MainMenuScreen.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

#endregion

namespace GarlaRa
{
    internal abstract class MenuScreen : GameScreen
    {
        #region Vars
        
        /// <summary>
        /// Index into menuEntries of the highlighted entry. HandleInput wraps or clamps it at the
        /// list bounds, and Update and Draw compare each entry's index against it.
        /// </summary>
        public int selectedEntry = 0;
        private String menuTitle;
        /// <summary>
        /// Horizontal offsets of the two cloud layers, moved and leapfrogged by Update.
        /// </summary>
        private float cloud1Position = 0;
        private float cloud2Position = 0;
        /// <summary>
        /// Read only in LoadContent, so it must be set before the screen's content loads for the
        /// menu song to start.
        /// </summary>
        public bool playMusic = false;
        /// <summary>
        /// When set, cancelling resumes the paused media player before the screen exits.
        /// </summary>
        public bool isPauseMenu = false;
        public bool showHelp = false;
        GamePadState prevGps = GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), GamePadDeadZone.Circular);

        private Texture2D buttonBack;

        /// <summary>
        /// Intro fade level, which Update keeps in 0..255. Draw divides it by 255 to get the
        /// opacity of a white overlay.
        /// </summary>
        public float transition = 0;
        public Color color;
        // Are we in the menu or intro?
        private bool showMenu;
        /// <summary>
        /// When true, Update drives the fade and the hand-over to MainMenuScreen, and Draw shows
        /// the blimp and overlay. HandleInput then plays no sounds and ignores cancel.
        /// </summary>
        private bool playIntro;

        //String type show we need two columns
        public bool multipleColumns;
        /// <summary>
        /// Chooses a single offset column layout in Draw. Like multipleColumns, it suppresses the
        /// menu background, clouds and foreground art.
        /// </summary>
        public bool showDescription;

        //Buttons
        public XBox360TextGlyph textGlyphA;
        public XBox360TextGlyph textGlyphB;
        public XBox360TextGlyph textGlyphX;
        public XBox360TextGlyph textGlyphY;

        //Sounds
        SoundEffect menuMove, menuSelect, menuBack;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the list of menu entries, so derived classes can add
        /// or change the menu contents.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        /// <summary>
        /// Backing list that derived screens fill through MenuEntries. Its order is both the
        /// navigation order and the drawing order.
        /// </summary>
        private List<MenuEntry> menuEntries = new List<MenuEntry>();

        /// <summary>
        /// Ready-made entries for derived menus to add and hook up; this class never adds them to
        /// menuEntries itself.
        /// </summary>
        public MenuEntry newGameMenuEntry = new MenuEntry("New Game");
        public MenuEntry trialGameMenuEntry = new MenuEntry("Trial Game");
        public MenuEntry continueMenuEntry = new MenuEntry("Continue");
        public MenuEntry coopMenuEntry = new MenuEntry("Coop");
        public MenuEntry creditsMenuEntry = new MenuEntry("Credits");
        public MenuEntry purchaseMenuEntry = new MenuEntry("Purchase");
        public MenuEntry exitMenuEntry = new MenuEntry("Exit");

        /// <summary>
        /// Start position of the blimp drawn during the intro, drawn at the given scale. Update
        /// waits for its X to pass -100 before the fade starts.
        /// </summary>
        public Vector2 blimpPosition = new Vector2(1140, 600);
        public float scale = .25f;

        public int levelToLoad;

        #endregion

        #region constructor

        /// <summary>
        /// The flags are fixed here: showMenu and playIntro choose between menu and intro
        /// behaviour, and multipleColumns and showDescription choose the layout. Both transitions
        /// last half a second.
        /// </summary>
        public MenuScreen(String menuTitle, bool showMenu, bool playIntro,bool multipleColumns, bool showDescription)
        {
            this.menuTitle = menuTitle;
            this.showMenu = showMenu;
            this.playIntro = playIntro;
            this.multipleColumns = multipleColumns;
            this.showDescription = showDescription;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        #endregion
        #region Content
        /// <summary>
        /// Load graphics content for the game screen.
        /// </summary>
        public override void LoadContent()
        {
            // MediaPlayer is static, so this repeat setting applies to whatever song plays next,
            // not only the menu song.
            MediaPlayer.IsRepeating = true;
            if (playMusic)
            {
                MediaPlayer.Play(ScreenManager.Game.Content.Load<Song>("Sounds/Music/SynenorMenu"));
            }

            //Sounds
            menuMove = ScreenManager.Game.Content.Load<SoundEffect>("Sounds/Move");
            menuSelect = ScreenManager.Game.Content.Load<SoundEffect>("Sounds/Select");
            menuBack = ScreenManager.Game.Content.Load<SoundEffect>("Sounds/Back");

            // Each caption glyph loads its own content before its scale and text are set.
            textGlyphA = new XBox360TextGlyph(ScreenManager.SpriteBatch, ScreenManager.Font, ScreenManager.Game.Content);
            textGlyphA.LoadContent();
            textGlyphA.Scale = Vector2.One;
            textGlyphA.Text = "$XBOX360_A$ Select";

            textGlyphB = new XBox360TextGlyph(ScreenManager.SpriteBatch, ScreenManager.Font, ScreenManager.Game.Content);
            textGlyphB.LoadContent();
            textGlyphB.Scale = Vector2.One;
            textGlyphB.Text = "$XBOX360_B$ Back";

            textGlyphX = new XBox360TextGlyph(ScreenManager.SpriteBatch, ScreenManager.Font, ScreenManager.Game.Content);
            textGlyphX.LoadContent();
            textGlyphX.Scale = Vector2.One;
            textGlyphX.Text = "$XBOX360_X$ Help";

            textGlyphY = new XBox360TextGlyph(ScreenManager.SpriteBatch, ScreenManager.Font, ScreenManager.Game.Content);
            textGlyphY.LoadContent();
            textGlyphY.Scale = Vector2.One;
            textGlyphY.Text = "$XBOX360_Y$ Tell a Friend";

            // Places the B, A and X captions right to left along the bottom of the title-safe
            // area, with the Y caption 100 pixels higher. Draw sizes the button backdrop from A's
            // or X's position.
            textGlyphB.Position = new Vector2(1000, ScreenManager.TitleSafe.Y + ScreenManager.TitleSafe.Height);
            textGlyphA.Position = new Vector2(800, ScreenManager.TitleSafe.Y + ScreenManager.TitleSafe.Height);
            textGlyphX.Position = new Vector2(600, ScreenManager.TitleSafe.Y + ScreenManager.TitleSafe.Height);
            textGlyphY.Position = new Vector2(500, ScreenManager.TitleSafe.Y+ScreenManager.TitleSafe.Height-100);

            buttonBack = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/buttonBackground");
        }


        #endregion

        #region Handle Input




        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Each new press of X flips showHelp; no sound plays for it.
            PlayerIndex playerIndex;
            if (input.IsNewButtonPress(Buttons.X, ControllingPlayer, out playerIndex))
            {
                if (!showHelp)
                {
                    showHelp = true;
                }
                else
                {
                    showHelp = false;
                }
            }
            
            // Move to the previous menu entry?
            if (input.IsMenuUp(ControllingPlayer))
            {
                // Up wraps from the first entry to the last: with 5 entries, up from 0 gives 4.
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
                // Navigation sounds play only when showMenu is set and no intro is playing.
                if (!playIntro&&showMenu)
                {
                    menuMove.Play();
                }
            }

            // Move to the next menu entry?
            if (input.IsMenuDown(ControllingPlayer))
            {
                // Down wraps from the last entry back to 0.
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
                if (!playIntro&&showMenu)
                {
                    menuMove.Play();
                }
            }
             

            if (multipleColumns)
            {
                // Move to the next multi column menu entry?
                if (input.IsMenuRight(ControllingPlayer))
                {
                    // Right jumps by the length of the first column, ceil(Count/2), matching the
                    // layout in Draw. With 7 entries the step is 4: from 2 it reaches 6, and from
                    // 3 it would reach 7, so it is clamped to 6.
                    selectedEntry += menuEntries.Count / 2 + menuEntries.Count % 2;
                    if (selectedEntry >= menuEntries.Count)
                        selectedEntry = menuEntries.Count - 1;
                    if (!playIntro&&showMenu)
                    {
                        menuMove.Play();
                    }
                }

                // Move to the previous multi column menu entry?
                if (input.IsMenuLeft(ControllingPlayer))
                {
                    // Left jumps back by the same step and clamps at 0: with 7 entries, 5 goes to
                    // 1 and 2 goes to 0.
                    selectedEntry -= menuEntries.Count / 2 + menuEntries.Count % 2;
                    if (selectedEntry < 0)
                        selectedEntry = 0;
                    if (!playIntro&&showMenu)
                    {
                        menuMove.Play();
                    }
                }
            }

            // Accept or cancel the menu? We pass in our ControllingPlayer, which may
            // either be null (to accept input from any player) or a specific index.
            // If we pass a null controlling player, the InputState helper returns to
            // us which player actually provided the input. We pass that through to
            // OnSelectEntry and OnCancel, so they can tell which player triggered them.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                // Select is checked before cancel, so a frame that reports both only selects.
                // Player.jumpDelay is set to 1 on every select, whichever entry was chosen.
                OnSelectEntry(selectedEntry, playerIndex);
                Player.jumpDelay = 1;
                if (!playIntro&&showMenu)
                {
                    menuSelect.Play();
                }
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                // Cancel does nothing at all during the intro or when showMenu is false, and the
                // back sound is gated the same way.
                if (!playIntro&&showMenu)
                {
                    OnCancel(playerIndex);
                }
                if (!playIntro&&showMenu)
                {
                    menuBack.Play();
                }
            }


       
        }


        #endregion

        #region Select And Cancel

        /// <summary>
        /// Handler for when the user has choosen a menu entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            // Forwards the select to the highlighted entry. The guard skips the call when the list
            // is empty or the index is at or past Count.
            if(menuEntries.Count >0 && selectedEntry<menuEntries.Count)
                menuEntries[selectedEntry].OnSelectEntry(playerIndex);
        }

        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            // A pause menu resumes the music it paused, and then the screen is removed.
            if (isPauseMenu)
            { MediaPlayer.Resume(); }
            ExitScreen();
        }


        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            // Lets a MenuEntry's Selected event close the screen, as the pause menu's Resume entry
            // does.
            OnCancel(e.PlayerIndex);
        }

        #endregion






        #region Update and Draw

        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            
            // Both layers move one pixel left per update. Once cloud1 is left of the viewport,
            // cloud2 is placed one viewport width to its right. Once cloud2 passes the edge,
            // cloud1 is placed one width to its right, so one layer always trails the other. With
            // a 1280-wide viewport at X 0, the first update gives cloud1 -1 and cloud2 1279.
            cloud1Position -= 1f;
            cloud2Position -= 1f;
            if (cloud1Position < ScreenManager.Game.GraphicsDevice.Viewport.X)
            {
                cloud2Position = cloud1Position + ScreenManager.Game.GraphicsDevice.Viewport.Width;
            }
            if (cloud2Position < ScreenManager.Game.GraphicsDevice.Viewport.X)
            {
                cloud1Position = cloud2Position + ScreenManager.Game.GraphicsDevice.Viewport.Width;
            }
            // The fade advances by 10 per update only while playIntro is set and the blimp is more
            // than 100 pixels past the left edge.
            if (playIntro)
            {
                if (blimpPosition.X < -100)
                {
                    transition += 10f;
                }
            }

            transition = MathHelper.Clamp(transition, 0, 255);

            // Steps of 10 from 0 land exactly on 250 on the 25th advancing update, which pushes
            // MainMenuScreen. The next step clamps to 255, so the equality is not met again unless
            // transition is changed elsewhere.
            if (playIntro && transition == 250)
            {
                ScreenManager.AddScreen(new MainMenuScreen(), ControllingPlayer);
            }

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Entries are told they are selected only while this screen is active, so a
                // covered menu shows no highlight.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }


        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Vector2 position;
            if (showMenu)
            {
                position = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - 60, ScreenManager.GraphicsDevice.Viewport.Height / 2 + 20);
            }
            else
            {
                position = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - 60, ScreenManager.GraphicsDevice.Viewport.Height / 2 + 20);
            }

            // for the magic of the transition
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;
            spriteBatch.Begin();
            // StartMenu is drawn whenever showMenu is false. The menu background, clouds and
            // foreground are drawn only for the single-column layout.
            if (!showMenu)
            {
                spriteBatch.Draw(ScreenManager.StartMenu, Vector2.Zero, Color.White);
            }else if(!multipleColumns&&!showDescription)
            {
                spriteBatch.Draw(ScreenManager.MenuBack, Vector2.Zero, Color.White);
            }
            
            if(!multipleColumns&&!showDescription)
            {
                spriteBatch.Draw(ScreenManager.CloudTexture1, new Vector2(cloud1Position, 0), Color.White);
                spriteBatch.Draw(ScreenManager.CloudTexture2, new Vector2(cloud2Position, 0), Color.White);
            }
            if(showMenu && !multipleColumns && !showDescription)
            {
                spriteBatch.Draw(ScreenManager.MenuFront, Vector2.Zero, Color.White);
            }
            if (playIntro)
            {
                spriteBatch.Draw(ScreenManager.Blimp, blimpPosition, null, Color.White, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
                
                // Overlay opacity is transition/255: transition 120 gives about 47% white over the
                // full 1280x720 area.
                color = Color.White * (transition / 255f);
                spriteBatch.Draw(ScreenManager.BlankTexture, new Rectangle(0, 0, 1280, 720), color);
            }



            // Draw each menu entry in turn.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];
                bool isSelected = IsActive && (i == selectedEntry);
                if (!showMenu)
                {
                    // Without showMenu, the single-column layout moves X a further 50 pixels left
                    // for each entry, cumulatively. The Y change here is overwritten below.
                    position = new Vector2(position.X - 50, position.Y - 50);
                }
                if (multipleColumns)
                {
                    // col1 is floor(Count/2), and col2 is 1 when Count is odd. With 7 entries,
                    // col1 = 3 and col2 = 1. Entries 0-2 go in the left column, entry 3 stays left
                    // as row 3, and entries 4-6 go right as rows 0-2. The left column thus holds
                    // ceil(Count/2), matching the step in HandleInput. With 6 entries, entry 3
                    // starts the right column.
                    int col1 = (int)Math.Floor(menuEntries.Count / 2.0f);
                    int col2 = menuEntries.Count % 2;

                    if (i < col1)//column 1
                    {
                        position.Y = ScreenManager.GraphicsDevice.Viewport.Height / 2 - 250;
                        position.Y += menuEntry.GetHeight(this) + (100 * i); //gapped out the textures so for each string we have to gap them out
                        position.X = ScreenManager.GraphicsDevice.Viewport.Width / 2 + 120;
                    }
                    else if (i == col1)
                    {
                        if (col2 == 0)
                        {
                            position.Y = ScreenManager.GraphicsDevice.Viewport.Height / 2 - 250;
                            position.Y += menuEntry.GetHeight(this) + (100 * (i - col1));
                            position.X = ScreenManager.GraphicsDevice.Viewport.Width / 2 + 360;
                        }
                        else
                        {
                            position.Y = ScreenManager.GraphicsDevice.Viewport.Height / 2 - 250;
                            position.Y += menuEntry.GetHeight(this) + (100 * (i));
                            position.X = ScreenManager.GraphicsDevice.Viewport.Width / 2 + 120;
                        }
                    }
                    else//column 2
                    {
                        position.Y = ScreenManager.GraphicsDevice.Viewport.Height / 2 - 250;
                        position.Y += menuEntry.GetHeight(this) + (100 * (i - col1 - col2));
                        position.X = ScreenManager.GraphicsDevice.Viewport.Width / 2 + 360;
                    }
                }
                else if (showDescription)
                {
                    // Description layout: rows 100 pixels apart, starting 300 above the vertical
                    // centre and 220 right of the horizontal centre.
                    position.Y = ScreenManager.GraphicsDevice.Viewport.Height / 2 - 300;
                    position.Y += menuEntry.GetHeight(this) + (100 * i);
                    position.X = ScreenManager.GraphicsDevice.Viewport.Width / 2 + 220;
                }
                else
                {
                    // Single column: rows are spaced by each entry's own height, starting at the
                    // vertical centre.
                    position.Y = ScreenManager.GraphicsDevice.Viewport.Height / 2;
                    position.Y += menuEntry.GetHeight(this) * i;
                }
                
                menuEntry.Draw(this, position, isSelected, gameTime);
            }
            // The button backdrop sits 3 pixels above the captions. In the two-column layout it
            // starts at the X caption and is wider, so it also covers the Help prompt, which is
            // drawn only in that layout.
            if (!multipleColumns)
            { spriteBatch.Draw(buttonBack, new Rectangle((int)(textGlyphA.Position.X), (int)(textGlyphA.Position.Y) - 3, 350, 200), Color.White); }
            else
            {
                spriteBatch.Draw(buttonBack, new Rectangle((int)(textGlyphX.Position.X), (int)(textGlyphX.Position.Y) - 3, 535, 200), Color.White);
                textGlyphX.Draw(Color.Blue);
            }
            if (textGlyphA != null)
            { textGlyphA.Draw(Color.Black); }
            if (textGlyphB != null)
            { textGlyphB.Draw(Color.Black); }
            spriteBatch.End();
        }

        #endregion
    }
}
