/*
 * Sets up the game window and its components, then counts rendered frames to report frames per
 * second. The constructor sets a 1280x720 back buffer, registers the screen manager, message
 * display and gamer services components, queues the two opening screens, and forwards accepted
 * network invites to the session component. Draw counts each frame, and Update passes the count to
 * the screen manager once per second of game time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace GarlaRa
{
    public class GarlaRaGame : Microsoft.Xna.Framework.Game
    {
        private GraphicsDeviceManager graphics;
        private ScreenManager screenManager;

        private int frameCounter;
        private TimeSpan elapsedTime = TimeSpan.Zero;
        public GarlaRaGame()
        {
            Content.RootDirectory = "Content";

            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            screenManager = new ScreenManager(this);

            // Stored in a static field of Engine so other code can reach this game instance.
            Engine.game = this;

            Components.Add(screenManager);
            Components.Add(new MessageDisplayComponent(this));
            Components.Add(new GamerServicesComponent(this));

            screenManager.AddScreen(new PressStartScreen(), null);
            screenManager.AddScreen(new SplashScreen(), null);

            NetworkSession.InviteAccepted += delegate(object sender, InviteAcceptedEventArgs e)
            {
                NetworkSessionComponent.InviteAccepted(screenManager, e);
            };
        }

        protected override void LoadContent()
        {
            base.LoadContent();
        }

        protected override void Update(GameTime gameTime)
        {
            this.elapsedTime += gameTime.ElapsedGameTime;
            if (this.elapsedTime > TimeSpan.FromSeconds(1)) {
                // Subtracting one second instead of zeroing keeps the overshoot, so a total of
                // 1.02 s leaves 0.02 s toward the next count.
                elapsedTime -= TimeSpan.FromSeconds(1);
                screenManager.FPS = frameCounter;
                frameCounter = 0;
            }
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            frameCounter++;
            // Cleared before base.Draw so the components draw over the blue background.
            GraphicsDevice.Clear(Color.PowderBlue);
            base.Draw(gameTime);
        }
    }
}
