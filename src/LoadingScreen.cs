using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;

namespace GarlaRa
{
    /// <summary>
    /// Exits every current screen and waits until it is the only screen left, then adds the target
    /// screens. In slow mode it draws a loading message until the load begins; all drawing stays
    /// on the main thread, which owns the graphics device.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        private bool loadingIsSlow;

        private bool otherScreensAreGone;

        private GameScreen[] screensToLoad;

        private Thread backgroundThread;
        private EventWaitHandle backgroundThreadExit;

        private GraphicsDevice graphicsDevice;
        private NetworkSession networkSession;

        private IMessageDisplay messageDisplay;

        private GameTime loadStartTime;

        private TimeSpan loadAnimationTimer = TimeSpan.Zero;

        Texture2D backgroundTexture;

        #region Initialization

        /// <summary>
        /// Created only through Load. The graphics device, network session and message display are
        /// cached here because the worker thread uses them.
        /// </summary>
        private LoadingScreen(ScreenManager screenManager, bool loadingIsSlow,
                              GameScreen[] screensToLoad)
        {
            // Store the loading screen state for use in our methods.
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            // Configure the transition timing.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);

            // Slow setup caches what the load animation draws with. The graphics device may only
            // be used from the main thread, so no worker thread is started: the main thread draws
            // the animation until the load begins.
            if (loadingIsSlow)
            {
                backgroundThreadExit = new ManualResetEvent(false);

                graphicsDevice = screenManager.GraphicsDevice;

                // Cache any network session and message display components
                // that will be needed by our background thread.

                IServiceProvider services = screenManager.Game.Services;

                networkSession = (NetworkSession)services.GetService(typeof(NetworkSession));

                messageDisplay = (IMessageDisplay)services.GetService(typeof(IMessageDisplay));
            }
        }

        /// <summary>
        /// Null entries in screensToLoad are skipped when the screens are added.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                PlayerIndex? controllingPlayer,
                                params GameScreen[] screensToLoad)
        {
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();
            
            LoadingScreen loadingScreen = new LoadingScreen(screenManager, loadingIsSlow, screensToLoad);
            
            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            backgroundTexture = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/controlScreen");
        }

        #endregion
        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                    bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // If all the previous screens have finished transitioning
            // off, it is time to actually perform the load.
            if (otherScreensAreGone)
            {
                // The worker starts before the new screens are added, so the animation keeps
                // running during that blocking work. loadStartTime seeds the worker's game time.
                if (backgroundThread != null)
                {
                    loadStartTime = gameTime;
                    backgroundThread.Start();
                }

                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                {
                    if (screen != null)
                    {
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                    }
                }

                // If we have a background thread, complete it now.
                if (backgroundThread != null)
                {
                    // Signals the worker, then waits for it to finish. This ensures it has stopped
                    // using the graphics device before the main thread draws again.
                    backgroundThreadExit.Set();
                    backgroundThread.Join();
                }

                // Some screens uses a different timing system than others.
                // When we load a new screen, we need to reset the timers
                // to make sure it behaves correctly.
                ScreenManager.Game.ResetElapsedTime();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // If we are the only active screen, that means all the previous screens
            // must have finished transitioning off. We check for this in the Draw
            // method, rather than in Update, because it isn't enough to just test
            // ScreenState == TransitionOn. Demanding that we are the only screen is a
            // more strict test, and prevents false positives due to how the first
            // screen transition can overlap with the second screen starting to transition on.
            if ((ScreenState == ScreenState.Active) && (ScreenManager.GetScreens().Length == 1))
            {
                otherScreensAreGone = true;
            }

            // The gameplay screen takes a while to load, so we display a loading
            // message while that is going on, but the menus load very quickly, and
            // it would look silly if we flashed this up for just a fraction of a
            // second while returning from the game to the menus. This parameter
            // tells us how long the loading is going to take, so we know whether
            // to bother drawing the message.
            if (loadingIsSlow)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;

                string message = "Loading...";

                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
                Vector2 textSize = font.MeasureString(message);
                Vector2 textPosition = (viewportSize - textSize) / 2;

                // The background fades with the transition. The text stays fully white.
                Color color = Color.White * (TransitionAlpha / 255f);

                // Animate the loading dots.
                loadAnimationTimer += gameTime.ElapsedGameTime;

                // Adds five dots per second and wraps after nine. At 1.4 s that is 7 dots.
                int dotCount = (int)(loadAnimationTimer.TotalSeconds * 5) % 10;

                message += new string('.', dotCount);

                spriteBatch.Begin();

                spriteBatch.Draw(backgroundTexture, 
                    ScreenManager.TitleSafe, color);

                spriteBatch.DrawString(font, message, new Vector2(
                    textPosition.X, textPosition.Y + viewport.Height / 3 + 50), 
                    Color.White);

                spriteBatch.End();
            }
        }

        #endregion
        #region Threading

        void BackgroundWorkerThread()
        {
            // Integer division gives 33 ms, roughly 30 frames per second.
            const int millisecondsPerFrame = 1000 / 30;

            long timestamp = Stopwatch.GetTimestamp();

            // Display the load progress animation until loading finishes.
            while (!backgroundThreadExit.WaitOne(millisecondsPerFrame, false))
            {
                GameTime gameTime = GetGameTime(ref timestamp);

                DrawLoadAnimation(gameTime);
                UpdateNetworkSession();
            }
        }

        GameTime GetGameTime(ref long lastTime)
        {
            long currentTime = Stopwatch.GetTimestamp();

            long elapsedQpcTicks = currentTime - lastTime;
            lastTime = currentTime;

            // Converts Stopwatch ticks to TimeSpan ticks. At a frequency of 3,000,000, 100,000
            // elapsed ticks is about 33 ms.
            TimeSpan elapsedGameTime = TimeSpan.FromTicks(elapsedQpcTicks * TimeSpan.TicksPerSecond / Stopwatch.Frequency);

            return new GameTime(loadStartTime.TotalGameTime + elapsedGameTime, elapsedGameTime);
        }

        void DrawLoadAnimation(GameTime gameTime)
        {
            // After any drawing exception the device reference is nulled, so the worker stops
            // drawing for the rest of this load.
            if ((graphicsDevice == null) || (graphicsDevice.IsDisposed))
                return;

            try
            {
                graphicsDevice.Clear(Color.Black);

                Draw(gameTime);

                if (messageDisplay != null)
                {
                    messageDisplay.Update(gameTime);
                    messageDisplay.Draw(gameTime);
                }

                graphicsDevice.Present();
            }
            catch
            {
                // If something goes wrong while the backgroud thread is drawing,
                // there isn't really anywhere we can display the error. Let's just
                // silently give up, and let the main thread figure it out via
                // whatever means it normally uses to handle graphics errors.
                graphicsDevice = null;
            }
        }

        void UpdateNetworkSession()
        {
            // Keeps the session pumped while the main thread is blocked. A failure drops only this
            // screen's reference, ending further updates from here.
            if ((networkSession == null) || (networkSession.SessionState == NetworkSessionState.Ended))
                return;

            try
            {
                networkSession.Update();
            }
            catch
            {
                // If something went wrong updating the network session, there
                // isn't anywhere in particular we could report the error.
                // Let's just silently give up on further updates.
                networkSession = null;
            }
        }

        #endregion
    }
}
