#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace GarlaRa
{
    /// <summary>
    /// Keeps the stack of screens. Each update the topmost active screen gets the input and the
    /// screens below it learn whether they are covered; each draw runs from the bottom of the
    /// stack up. Also holds the sprite batch, fonts and menu art the screens share.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        #region Fields

        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        InputState input = new InputState();

        SpriteBatch spriteBatch;
        SpriteFont font;
        SpriteFont fontSmall;
        Texture2D blankTexture;
        Texture2D shopScreenTexture;

        //Menu art
        Texture2D startMenu;
        Texture2D menuBack;
        Texture2D menuFront;
        Texture2D cloudTexture1;
        Texture2D cloudTexture2;
        Texture2D blimp;

        bool isInitialized;

        public AwardsComponent awards;

        #endregion

        #region Properties

        /// <summary>
        /// A sprite batch shared by all the screens, so each one need not make its own.
        /// </summary>
        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }


        /// <summary>
        /// The menu font, shared by all the screens.
        /// </summary>
        public SpriteFont Font
        {
            get { return font; }
        }


        /// <summary>
        /// The small menu font.
        /// </summary>
        public SpriteFont FontSmall
        {
            get { return fontSmall; }
        }


        /// <summary>
        /// A plain white texture, tinted to fill rectangles.
        /// </summary>
        public Texture2D BlankTexture
        {
            get { return blankTexture; }
        }


        /// <summary>
        /// The backdrop of the shop and the upgrade screens.
        /// </summary>
        public Texture2D ShopScreenTexture
        {
            get { return shopScreenTexture; }
        }


        /// <summary>
        /// The art behind the press-start screen.
        /// </summary>
        public Texture2D StartMenu
        {
            get { return startMenu; }
        }

        /// <summary>
        /// The back layer of the menu art, drawn behind the clouds.
        /// </summary>
        public Texture2D MenuBack
        {
            get { return menuBack; }
        }

        /// <summary>
        /// The front layer of the menu art, drawn over the clouds.
        /// </summary>
        public Texture2D MenuFront
        {
            get { return menuFront; }
        }

        /// <summary>
        /// The first of the two clouds that scroll across the menu.
        /// </summary>
        public Texture2D CloudTexture1
        {
            get { return cloudTexture1; }
        }

        /// <summary>
        /// The second scrolling cloud.
        /// </summary>
        public Texture2D CloudTexture2
        {
            get { return cloudTexture2; }
        }

        /// <summary>
        /// The blimp that flies off in the menu intro.
        /// </summary>
        public Texture2D Blimp
        {
            get { return blimp; }
        }


        /// <summary>
        /// The title safe area: the viewport inset by a tenth on each side, so 128,72 1024x576
        /// at 1280x720. Worked out from the viewport on each read.
        /// </summary>
        public Rectangle TitleSafe
        {
            get
            {
                Viewport viewport = Game.GraphicsDevice.Viewport;

                return new Rectangle(viewport.X + viewport.Width / 10,
                                     viewport.Y + viewport.Height / 10,
                                     viewport.Width * 8 / 10,
                                     viewport.Height * 8 / 10);
            }
        }


        /// <summary>
        /// The whole viewport.
        /// </summary>
        public Rectangle ScreenRect
        {
            get
            {
                Viewport viewport = Game.GraphicsDevice.Viewport;

                return new Rectangle(viewport.X, viewport.Y, viewport.Width, viewport.Height);
            }
        }


        /// <summary>
        /// Frames drawn in the last second, set by the game.
        /// </summary>
        public int FPS
        {
            get { return fps; }
            set { fps = value; }
        }

        int fps;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructs a new screen manager component.
        /// </summary>
        public ScreenManager(Game game)
            : base(game)
        {
        }


        /// <summary>
        /// Initializes the screen manager component. Screens added from now on load their
        /// content as soon as they are added.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            isInitialized = true;
        }


        /// <summary>
        /// Loads the shared content, then the content of every screen added before the
        /// manager was initialized.
        /// </summary>
        protected override void LoadContent()
        {
            ContentManager content = Game.Content;

            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = content.Load<SpriteFont>("Fonts/MenuFont");
            fontSmall = content.Load<SpriteFont>("Fonts/MenuFontSmall");
            blankTexture = content.Load<Texture2D>("blank");
            shopScreenTexture = content.Load<Texture2D>("Large/Menu/shopScreen");

            startMenu = content.Load<Texture2D>("Large/Menu/StartMenu");
            menuBack = content.Load<Texture2D>("Large/Menu/MenuBack");
            menuFront = content.Load<Texture2D>("Large/Menu/MenuFront");
            cloudTexture1 = content.Load<Texture2D>("Large/Menu/cloud1");
            cloudTexture2 = content.Load<Texture2D>("Large/Menu/cloud2");
            blimp = content.Load<Texture2D>("Large/Menu/blimp");

            // The awards the award screen draws, with textures from the game's content, which
            // stays loaded from level to level.
            awards = new AwardsComponent(Game);
            foreach (Award award in awards.Awards)
                award.LoadTexture(content);

            // Tell each of the screens to load their content.
            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }
        }


        /// <summary>
        /// Unload your graphics content.
        /// </summary>
        protected override void UnloadContent()
        {
            // Tell each of the screens to unload their content.
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Lets each screen run its logic. Walks the stack from the top: the first screen that
        /// is on or coming on gets the input, and every screen below a non-popup is told it is
        /// covered.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Read the keyboard and gamepads.
            input.Update();

            // Make a copy of the master screen list, to avoid confusion if
            // the process of updating one screen adds or removes others.
            screensToUpdate.Clear();

            foreach (GameScreen screen in screens)
                screensToUpdate.Add(screen);

            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            // Loop as long as there are screens waiting to be updated.
            while (screensToUpdate.Count > 0)
            {
                // Pop the topmost screen off the waiting list.
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                // Update the screen.
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    // If this is the first active screen we came across,
                    // give it a chance to handle input.
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);

                        otherScreenHasFocus = true;
                    }

                    // If this is an active non-popup, inform any subsequent
                    // screens that they are covered by it.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }


        /// <summary>
        /// Tells each screen to draw itself, bottom first. Hidden screens are skipped.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds a new screen to the top of the stack. Before the manager is initialized the
        /// screen only waits in the stack; after that its content loads here and now.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            // If we have a graphics device, tell the screen to load content.
            if (isInitialized)
            {
                screen.LoadContent();
            }

            screens.Add(screen);
        }


        /// <summary>
        /// Removes a screen at once, without its transition off. Normally screens call
        /// GameScreen.ExitScreen instead, which slides them off first.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            // If we have a graphics device, tell the screen to unload content.
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }


        /// <summary>
        /// A copy of the screen stack, bottom first. It is a copy so that screens may be added
        /// or removed while the caller walks it.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }


        /// <summary>
        /// Draws black over the whole screen with the given alpha (0 to 255), to darken the
        /// screens behind a popup.
        /// </summary>
        public void FadeBackBufferToBlack(int alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin();

            spriteBatch.Draw(blankTexture,
                             new Rectangle(0, 0, viewport.Width, viewport.Height),
                             Color.Black * (alpha / 255f));

            spriteBatch.End();
        }

        #endregion
    }
}
