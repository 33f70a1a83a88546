#region File Description
//-----------------------------------------------------------------------------
// GameplayScreen.cs
//
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using EasyStorage;
using System.Xml.Serialization;


#endregion

namespace GarlaRa
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    internal class GameplayScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Fixed value of 60 kept with the screen's fields as its target frame rate.
        /// </summary>
        private const int TargetFrameRate = 60;

        /// <summary>
        /// Session handed in by either constructor. When it is null the screen is local and
        /// IsActive follows the base screen's focus state. Otherwise the screen keeps running while
        /// other screens cover it. The session is also passed on to the pause menu.
        /// </summary>
        NetworkSession networkSession;

        /// <summary>
        /// Created the first time LoadContent runs and released in UnloadContent. The textures
        /// below are loaded through the game's shared Content manager rather than this one.
        /// </summary>
        ContentManager content;
        SpriteBatch spriteBatch;
        public static bool showAnnouncement;
        /// <summary>
        /// Seconds of game time since the screen started drawing, advanced in Draw rather than
        /// Update. It drives the level-name scroll, which draws for the first 5 seconds and begins
        /// to fade after 3.
        /// </summary>
        float introTimer;
        Texture2D winOverlay;
        Texture2D finalOverlay;
        /// <summary>
        /// Public and static, so any code can ask for a restart. The flag is only read here, so
        /// while it stays true every Update calls Restart again.
        /// </summary>
        public static bool restartNeeded = false;
        public static bool IsCoop = false;
        /// <summary>
        /// Guards the tutorial's one-time welcome check. It is cleared on the first active frame of
        /// level 0 with the player alive, whether or not the player is on the welcome tile. The
        /// welcome box therefore only appears if that first frame finds the player on that tile.
        /// </summary>
        public bool initialHint = true;
        /// <summary>
        /// Cleared only after the trial upgrade message has been shown. On level 1 outside trial
        /// mode it stays set, and the check repeats every frame without showing anything.
        /// </summary>
        bool trialInitialHint = true;
        /// <summary>
        /// Opacity of the intro scroll, with 255 fully opaque. DrawHud lowers it on each drawn
        /// frame once introTimer passes 3 seconds.
        /// </summary>
        byte alpha = 255;

        Random random = new Random();

        /// <summary>
        /// Backdrop texture shared by the respawn countdown boxes and the quick-hint box. Its
        /// height also sets how far above the player the hint is placed.
        /// </summary>
        Texture2D respawnBackground;
        /// <summary>
        /// Set false at the start of each active Update and set true again while the tutorial
        /// player stands on a sign tile. DrawHud reads it to decide whether to draw the short hint,
        /// so the hint vanishes on the first frame off the sign.
        /// </summary>
        bool showQuickHint;
        /// <summary>
        /// Raised for one frame when Update sees trial mode switch off mid-game; the purchase
        /// message is shown and the flag cleared.
        /// </summary>
        bool trialExitHint;
        /// <summary>
        /// Holds the previous frame's Guide.IsTrialMode, so Update can spot the change from trial
        /// to full game.
        /// </summary>
        bool wasTrialMode;

        /// <summary>
        /// Scroll texture drawn behind the level name during the intro.
        /// </summary>
        Texture2D introTexture;
        /// <summary>
        /// Probe index for the file search in LoadNextLevel. It starts at -1, so the first probe
        /// checks level 0. It is separate from currentLevelNum, which picks the level file that is
        /// actually loaded.
        /// </summary>
        int levelIndex = -1;

        /// <summary>
        /// Level number passed to the constructor. It is loaded directly when worldMapAccess is
        /// true.
        /// </summary>
        public int currentLevel;
        /// <summary>
        /// Static record of the level being played. LoadNextLevel pre-increments it. The sign
        /// hints, end overlays, intro name and save data all key off it, and 19 is handled as the
        /// last level.
        /// </summary>
        public static int currentLevelNum;
        /// <summary>
        /// When true, LoadContent opens currentLevel as is. When false, it goes through
        /// LoadNextLevel, which advances currentLevelNum by one first. HandlePlayerInput sets it
        /// false before advancing past an exit.
        /// </summary>
        public bool worldMapAccess;
        /// <summary>
        /// The level being played, which owns the players, bosses, items and camera position this
        /// screen reads.
        /// </summary>
        Level level;
        /// <summary>
        /// Continue state from the previous handled input frame, so the final exit reacts only to a
        /// fresh press and not to a held button.
        /// </summary>
        bool wasContinuePressed;
        /// <summary>
        /// Two components of the same type, registered with the game in LoadContent and removed
        /// again in UnloadContent.
        /// </summary>
        DrawableGame1 drawableGame1;
        DrawableGame1 drawableGame2;

        private KeyboardState previousKeyboardState = Keyboard.GetState();

        const Buttons ContinueButton = Buttons.A;

        #endregion

        #region Properties

        /// <summary>
        /// In a networked session the screen stays active until it is exiting.
        /// </summary>
        new bool IsActive
        {
            get
            {
                // With no session, defer to the base screen, whose IsActive reflects focus and
                // transition state. With a session, the screen counts as active until it starts
                // exiting.
                if (networkSession == null)
                    return base.IsActive;

                return !IsExiting;
            }
        }

        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public GameplayScreen(NetworkSession networkSession, int currentLevel)
        {
            // This constructor always turns world-map access on, so LoadContent opens exactly the
            // requested level without saving.
            this.networkSession = networkSession;
            this.currentLevel = currentLevel;
            worldMapAccess = true;
            currentLevelNum = currentLevel;

            // Each signed-in gamer's presence is set to the raw level number, and the mode is
            // always single player, whatever the network session.
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                gamer.Presence.PresenceValue = currentLevel;
                gamer.Presence.PresenceMode = GamerPresenceMode.SinglePlayer;
            }

            // Half-second fades in both directions.
            TransitionOnTime = TimeSpan.FromSeconds(.5);
            TransitionOffTime = TimeSpan.FromSeconds(.5);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public GameplayScreen(NetworkSession networkSession, int currentLevel, bool worldMapAccess)
        {
            // Unlike the other constructor, this one leaves gamer presence alone and uses a 1.5
            // second fade-in. With worldMapAccess false, LoadContent will load the level after the
            // one given here.
            this.networkSession = networkSession;
            this.currentLevel = currentLevel;
            this.worldMapAccess = worldMapAccess;
            currentLevelNum = currentLevel;

            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            // Only created once, so a second LoadContent reuses the same manager.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // The first component is added and then the thread sleeps for a full second.
            // ResetElapsedTime afterwards keeps that second from showing up as elapsed time in the
            // next frame, which would otherwise jump timers such as introTimer and the respawn
            // countdowns.
            drawableGame1 = new DrawableGame1(ScreenManager.Game);
            ScreenManager.Game.Components.Add(drawableGame1);
            Thread.Sleep(1000);
            ScreenManager.Game.ResetElapsedTime();

            // A second instance of the same component type, added after the pause.
            drawableGame2 = new DrawableGame1(ScreenManager.Game);
            ScreenManager.Game.Components.Add(drawableGame2); 

            spriteBatch = new SpriteBatch(ScreenManager.GraphicsDevice);
            // These textures come from the game's shared content manager, not this screen's own,
            // so content.Unload does not release them.
            winOverlay = ScreenManager.Game.Content.Load<Texture2D>("Overlays/you_win");
            finalOverlay = ScreenManager.Game.Content.Load<Texture2D>("Overlays/endScreen");

            respawnBackground = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/buttonBackground");
            introTexture = ScreenManager.Game.Content.Load<Texture2D>("Gui/scroll_pop_up_blank");
           
            // With world-map access off, LoadNextLevel loads the level after currentLevelNum and
            // auto-saves; otherwise the requested file is opened directly with no save. For
            // example, built with level 4 and worldMapAccess false, currentLevelNum becomes 5 and
            // Levels/5.txt is loaded.
            if(!worldMapAccess) LoadNextLevel();
            else level = new Level(ScreenManager.Game.Services, "Content/Levels/"+ currentLevel + ".txt", ScreenManager.Game);

            // The tutorial gets one extra Item at position (800, 648), on top of whatever the
            // level file defines.
            if (currentLevelNum == 0)
            {
                level.items.Add(new Item(level, new Vector2(800, 648), 1, 1, 0,5));
            }
        }


        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            // Both components are taken off the game before the level is disposed, so the game
            // stops updating and drawing them once this screen unloads.
            ScreenManager.Game.Components.Remove(drawableGame1);
            ScreenManager.Game.Components.Remove(drawableGame2);
            level.Dispose();
            content.Unload();
        }


        /// <summary>
        /// Begins exiting this screen and pushes a fresh PressStartScreen for logical player one.
        /// Update calls it while restartNeeded is set, and LoadNextLevel calls it when the
        /// auto-save throws.
        /// </summary>
        public void Restart()
        {
            ExitScreen();
            ScreenManager.AddScreen(new PressStartScreen(), LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
        }

        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the state of the game. This method checks the IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // The base update runs first, so transition state and IsActive reflect this frame
            // before any game logic reads them.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // The rest of Update still runs on this frame after Restart has started exiting the
            // screen.
            if (GameplayScreen.restartNeeded == true)
            {
                Restart();
            }

            // A switch from trial to full game between two frames raises the one-time purchase
            // message shown further down. wasTrialMode is refreshed at the end of Update, so this
            // fires on a single frame.
            if (wasTrialMode && !Guide.IsTrialMode)
            {
                trialExitHint = true;
            }

            // Player one's countdown runs on game seconds only while the player is dead. It sits
            // outside the IsActive check, so it keeps counting under a pause menu.
            if (!level.Player.IsAlive)
            {
                level.Player.respawnTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                
            }

            // When the countdown runs out in solo play, the level starts a new life. In co-op, if
            // player two is still alive, player one is reset in place at its current position. If
            // both are down, the level starts a new life.
            if (level.Player.respawnTimer <= 0)
            {
                if (level.Player2 == null)
                {
                    level.StartNewLife();
                }
                if (level.Player2 != null)
                {
                    if (level.Player2.IsAlive == true)
                    {
                        level.Player.Reset(level.Player.Position);
                    }
                    else if (level.Player2.IsAlive == false)
                    {
                        level.StartNewLife();
                    }      
                }
              
            }

            // Player two's countdown only advances while player one is alive. With both down it
            // holds, and DrawHud shows the waiting message instead.
            if (level.Player2 != null)
            {
                if (level.Player2.IsAlive == false && level.Player.IsAlive == true)
                {
                    level.Player2.respawnTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
            }
            // Player two respawns in place at its current position once its timer reaches zero.
            if (level.Player2 != null)
            {
                if (level.Player2.respawnTimer <= 0)
                {
                    level.Player2.Reset(level.Player2.Position);
                }
            }
       
            


            #region Button Hints

            // Level simulation and every sign check run only while IsActive, so a pause menu over
            // a local game freezes them.
            if (IsActive)
            {
                level.Update(gameTime);
                // Cleared on every active frame; a sign check below turns it back on if the player
                // is still standing on a sign.
                showQuickHint = false;

                

                // Probe point 48 units above the player, passed to GetTileCollisionBelowPlayer to
                // find the Popup collision that marks a sign.
                var playerPos = new Vector2(level.Player.Position.X, level.Player.Position.Y - 48);
                // Tile coordinates come from flooring the pixel position over the tile size. For a
                // tile 40 wide, X = 375 floors to column 9.
                float groundCheckX = (float)Math.Floor(level.Player.Position.X / Tile.Width);
                float groundCheckY = (float)Math.Floor(level.Player.Position.Y / Tile.Height);
                var groundCheck = new Vector2(groundCheckX, groundCheckY);
                // Logical player one's pad is read directly each frame, so the sign checks test
                // whether X is held rather than whether it was just pressed.
                var gamePadState = GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), GamePadDeadZone.IndependentAxes);
                
                // The welcome box needs the exact tile (7, 15); initialHint is cleared on the
                // first qualifying frame either way.
                if (GameplayScreen.currentLevelNum == 0 && level.Player.IsAlive && level.ReachedExit == false && initialHint == true)
                {
                    if (groundCheck == new Vector2(7, 15))
                    {
                        ScreenManager.AddScreen(new MessageBoxScreen("Quick hints will auto show\nwhile standing on each sign.\n" +
                            "\nPress X while standing on a\n sign to view full description."), ControllingPlayer);
                    }
                    initialHint = false;
                }

                // Only shown during trial mode, and only once.
                if (GameplayScreen.currentLevelNum == 1 && level.Player.IsAlive && level.ReachedExit == false && trialInitialHint == true)
                {
                    if (Guide.IsTrialMode)
                    {
                        string upgradeInfo = "During the trial we've given you a little bump to " +
                                           "\nyour stats. These are all available as you play " +
                                           "\nthrough the game via the Shop in the Pause Menu " +
                                           "\nbut we're giving you a taste of what's to come!" +
                                           "\nHealth increased from 3 to 5." +
                                           "\nStealth increased from 2 seconds to 4." +
                                           "\nPistol increased to level 3." +
                                           "\nShotgun increased to level 3." +
                                           "\nMax ammo increased to 18.";

                        ScreenManager.AddScreen(new MessageBoxScreen(upgradeInfo), ControllingPlayer);
                        trialInitialHint = false;
                    }

                }

                // Shown on whichever level is being played when the purchase is detected.
                if(trialExitHint)
                {
                    string upgradeInfo = "Thanks for supporting us! Now that you have the full" +
                                        "\ngame your stats will be reset back to default. You'll" +
                                        "\nstill keep the materials you've collected, so use them" +
                                        "\nnext level to upgrade your player/weapons via the Shop!" +
                                        "\nStat reset will take place when you complete this level.";
                    ScreenManager.AddScreen(new MessageBoxScreen(upgradeInfo), ControllingPlayer);
                    trialExitHint = false;
                }

                // Each tutorial sign needs the player alive, before the exit, over a Popup tile,
                // and on one exact tile. Standing there sets showQuickHint so DrawHud shows
                // TextHint's short text, and holding X also opens the long message. The
                // coordinates here must match TextHint's, or a sign shows an empty hint box or
                // none.
                if (currentLevelNum == 0 && level.Player.IsAlive && level.ReachedExit == false && level.GetTileCollisionBelowPlayer(playerPos) == TileCollision.Popup)
                {
                    if (groundCheck == new Vector2(9,16)) //jump
                    {
                        showQuickHint = true;

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("Press A "+ "to Jump!"), ControllingPlayer);
                        }
                    }


                 

                    if (groundCheck == new Vector2(11, 14)) //junkpile
                    {
                        showQuickHint = true;
                     

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("Enemies will randomly drop junk piles when killed, " +
                            "\nthese will give you Ammo and upgrade supplies. " +
                            "\nThe contents of these junk piles are displayed " +
                            "\nunder your HUD when you collect them."), ControllingPlayer);
                        }
                    }

                    if (groundCheck == new Vector2(14, 14)) //weapons good
                    {
                        showQuickHint = true;

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("Use the " + "RightThumbstick " + "to aim, " +
                                "\nthen press " + "Right Trigger " +
                                "to fire."), ControllingPlayer);
                        }
                    }

                    if (groundCheck == new Vector2(19, 15)) //stealth
                    {
                        showQuickHint = true;

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("Press " + "Y " + "to activate Stealth mode. Press Y again to deactivate. " +
                                "\nStealth will recover when empty or deactivated. " +
                                "\nStealth can be used to dodge bullets or sneak past enemies. \nStealth doesn't work against strong Boss attacks!"), ControllingPlayer);
                        }
                    }

                    if (groundCheck == new Vector2(20, 14)) //melee
                    {
                        showQuickHint = true;

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("Press " + "X " + "for a Melee attack. Melee attacks are a 1 hit kill! " +
                                "\nCombine Stealth + Melee to kill enemies before they " +
                                "\nknow you're there!"), ControllingPlayer);
                        }
                    }

                    if (groundCheck == new Vector2(27, 14)) //switch weapons
                    {
                        showQuickHint = true;

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("Press " + "RightBumper " + "to switch through your weapons. " +
                           "\nYour active weapon shows up under the health bar."), ControllingPlayer);
                        }
                    }

                    if (groundCheck == new Vector2(26, 10)) //upgrades
                    {
                        showQuickHint = true;

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("Weapons can be upgraded through the Upgrade menu. " +
                                "\nPress Start and choose Upgrade."), ControllingPlayer);
                        }
                    }

                    // The long lives message here differs from the short version returned by
                    // TextHint for the same tile.
                    if (groundCheck == new Vector2(23, 10)) //lives
                    {
                        showQuickHint = true;

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("Dying will cause you to lose Lives. " +
                            "\nIf you have less then 1 life and you die" +
                            "\nyou will start to lose medals. Be sure to " +
                            "\nkeep your stock of lives above 0! " +
                            "\nYou can buy more Lives from the Shop menu. " +
                            "\nYour lives are displayed to the right of the HUD." +
                            "\nIn co-op, you will spawn where your body falls."), ControllingPlayer);
                        }
                    }

                    

                    if (groundCheck == new Vector2(16, 10)) //world map
                    {
                        showQuickHint = true;

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("You can travel to previous levels that you have completed. " +
                           "\nFrom the pause menu choose World Map. " +
                           "\nThis is unavailable during the tutorial."), ControllingPlayer);
                        }
                    }

                    if (groundCheck == new Vector2(10, 10)) //artifact
                    {
                        showQuickHint = true;

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("This is an Artifact. " +
                           "\nThey're usually hard to get to and may require " +
                           "\nyou to have special items to get to them. " +
                           "\nThese give you a bonus of 100 money."), ControllingPlayer);
                        }
                    }

                    if (groundCheck == new Vector2(13, 11)) //shop menu
                    {
                        showQuickHint = true;

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("Visit the Shop to buy valuable player upgrades." +
                            "\n Press Start and choose Shop." +
                            "\nTreasure maps can help you find Artifacts or the exit. " +
                            "\nYou can also buy these from the Shop menu."), ControllingPlayer);
                        }
                    }

                    if (groundCheck == new Vector2(6, 5)) //checkpoints
                    {
                        showQuickHint = true;

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("This is a Checkpoint. " +
                           "\nYour current checkpoint shows up as Green."), ControllingPlayer);
                        }
                    }

                    if (groundCheck == new Vector2(20, 4)) //more advice
                    {
                        showQuickHint = true;

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("One last note for the less-skilled players:" +
                            "\nStealth is your friend! Use it to scout new" +
                            "\nareas and if you find yourself having trouble," +
                            "\nupgrade the stealth duration from the Shop!"), ControllingPlayer);
                        }
                    }

                    if (groundCheck == new Vector2(22, 6)) //exits
                    {
                        showQuickHint = true;

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("This is the Exit. " +
                           "\nThese flags mark the end of the level, touch to continue." +
                           "\nYour game will auto-save when you touch an exit."), ControllingPlayer);
                        }
                    }

                }
                else if (GameplayScreen.currentLevelNum == 1 && level.Player.IsAlive && level.ReachedExit == false && level.GetTileCollisionBelowPlayer(playerPos) == TileCollision.Popup)
                {

                    // Outside the tutorial, signs only open their long message while X is held.
                    // showQuickHint is not set, so no short hint box is drawn.
                    if (groundCheck == new Vector2(93, 21))
                    {

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("Simon can only breathe for a set amount of time. " +
                            "\nThe O2 guage next to your HUD (in water only) " +
                            "\nshows how long you can hold your breath."), ControllingPlayer);
                        }
                    }

                    if (groundCheck == new Vector2(162, 20))
                    {

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("Find the secret access to get the artifact below. " +
                            "\nNOTE: You need to acquire the Water Breather first."), ControllingPlayer);
                        }
                    }

                    
                }
                else if (GameplayScreen.currentLevelNum == 2 && level.Player.IsAlive && level.ReachedExit == false && level.GetTileCollisionBelowPlayer(playerPos) == TileCollision.Popup)
                {

                    // Level 2 has one sign, at tile (30, 13).
                    if (groundCheck == new Vector2(30, 13))
                    {

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("Double Jump is required to access the higher platform. " +
                            "\nDouble Jump will allow you to access areas previously" +
                            "\nunreachable. Special items are acquired from boss battles."), ControllingPlayer);
                        }
                    }


                }else if (GameplayScreen.currentLevelNum == 4 && level.Player.IsAlive && level.ReachedExit == false && level.GetTileCollisionBelowPlayer(playerPos) == TileCollision.Popup)
                {

                    // Level 4 has one sign, at tile (70, 11).
                    if (groundCheck == new Vector2(70, 11))
                    {

                        if (gamePadState.IsButtonDown(Buttons.X))
                        {
                            ScreenManager.AddScreen(new MessageBoxScreen("This area contains ice that will cause you to lose control. " +
                            "\nYou can acquire the ICE CLEATS to stop from sliding on ice."), ControllingPlayer);
                        }
                    }
                    

                }
                else if (GameplayScreen.currentLevelNum == 3 && level.Player.IsAlive && level.ReachedExit == false && level.GetTileCollisionBelowPlayer(playerPos) == TileCollision.Popup)
                {
                    // The item sign only responds once a boss in level.boss1 is no longer alive.
                    // The tile check runs once for each dead boss in the list.
                    foreach (Boss1 item in level.boss1)
                    {
                        if (!item.IsAlive)
                        {
                            if (groundCheck == new Vector2(14, 14))
                            {

                                if (gamePadState.IsButtonDown(Buttons.X))
                                {
                                    ScreenManager.AddScreen(new MessageBoxScreen("This is your first item, the Water Breather! " +
                                    "\nThis allows you to breathe underwater indefinitely."), ControllingPlayer);
                                }
                            }
                        }
                    }

                }
                else if (GameplayScreen.currentLevelNum == 6 && level.Player.IsAlive && level.ReachedExit == false && level.GetTileCollisionBelowPlayer(playerPos) == TileCollision.Popup)
                {
                    // Same pattern for level 6, gated on the bosses in level.boss2.
                    foreach (Boss2 item in level.boss2)
                    {
                        if (!item.IsAlive)
                        {
                            if (groundCheck == new Vector2(12, 12))
                            {

                                if (gamePadState.IsButtonDown(Buttons.X))
                                {
                                    ScreenManager.AddScreen(new MessageBoxScreen("These are the Ice Cleats! " +
                                    "\nThese stop you from sliding while on ice. " +
                                    "\nPress Left Bumper to cycle through your items."), ControllingPlayer);
                                }
                            }
                        }
                    }
                }
                else if (GameplayScreen.currentLevelNum == 9 && level.Player.IsAlive && level.ReachedExit == false && level.GetTileCollisionBelowPlayer(playerPos) == TileCollision.Popup)
                {
                    // Same pattern for level 9, gated on the bosses in level.boss3.
                    foreach (Boss3 item in level.boss3)
                    {
                        if (!item.IsAlive)
                        {
                            if (groundCheck == new Vector2(13, 10))
                            {

                                if (gamePadState.IsButtonDown(Buttons.X))
                                {
                                    ScreenManager.AddScreen(new MessageBoxScreen("This is the Double Jump item! " +
                                    "\nWhen equipped, press A while in mid air to jump again."), ControllingPlayer);
                                }
                            }
                        }
                    }
                }
                else if (GameplayScreen.currentLevelNum == 12 && level.Player.IsAlive && level.ReachedExit == false && level.GetTileCollisionBelowPlayer(playerPos) == TileCollision.Popup)
                {
                    // Same pattern for level 12, gated on the bosses in level.boss4.
                    foreach (Boss4 item in level.boss4)
                    {
                        if (!item.IsAlive)
                        {
                            if (groundCheck == new Vector2(35, 16))
                            {

                                if (gamePadState.IsButtonDown(Buttons.X))
                                {
                                    ScreenManager.AddScreen(new MessageBoxScreen("This is the Cash Bot! " +
                                    "\nEquipping this will double ALL materials dropped by enemies."), ControllingPlayer);
                                }
                            }
                        }
                    }
                } 
     
            }

            // Recorded on every frame, active or not, so the trial check at the top always
            // compares against the previous frame.
            wasTrialMode = Guide.IsTrialMode;
            #endregion





        }

        /// <summary>
        /// Sets showQuickHint and scales a tile coordinate to pixels by Tile.Size. With a tile size
        /// of (40, 32), tile (9, 16) maps to (360, 512).
        /// </summary>
        private Vector2 ShowQuickHint(Vector2 vector2)
        {
            showQuickHint = true;

            return (vector2 * Tile.Size);
        }

        /// <summary>
        /// Loads the next level.
        /// </summary>
        public void LoadNextLevel()
        {
            // Find the path of the next level.
            string levelPath;

            // Loop here so we can try again when we can't find a level.
            while (true)
            {
                // Try to find the next level. They are sequentially numbered txt files.
                levelPath = String.Format("Levels/{0}.txt", levelIndex = levelIndex + 1);
                // Each call probes the index after the last one found, under the title's install
                // location. If that file is missing, the index wraps to -1 and the next pass
                // probes 0; only a missing level 0 throws.
                levelPath = Path.Combine(StorageContainer.TitleLocation, "Content/" + levelPath);
                if (File.Exists(levelPath))
                    break;

                // If there isn't even a level 0, give up.
                if (levelIndex == 0)
                    throw new Exception("No levels found.");

                // Start over from the first level.
                levelIndex = -1;
            }

            // Unloads the content for the current level before loading the next one.
            if (level != null)
                level.Dispose();

            // Load the level.
           
            if(!worldMapAccess) level = new Level(ScreenManager.Game.Services, "Content/Levels/" + ++currentLevelNum + ".txt", ScreenManager.Game);

            try
            {
                // This auto-saves after every level load. SerializeSaveData writes currentLevelNum,
                // which has already been incremented above, so the file records the level being
                // entered. If the save throws, the screen restarts to the press-start screen
                // rather than continuing with unsaved progress.
                Engine.SaveDevice.Save(Engine.fileName, SerializeSaveData);
            }catch{
                Restart();
            }

            

        }

        /// <summary>
        /// Callback handed to SaveDevice.Save, which supplies the stream. It writes the current
        /// level into the shared Engine.saveData and then serializes the whole object as
        /// SaveGameDataNew XML.
        /// </summary>
        private void SerializeSaveData(Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SaveGameDataNew));

            Engine.saveData.currentLevel = currentLevelNum;

            serializer.Serialize(stream, Engine.saveData);
        }


        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // A null InputState is a caller error.
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            if (ControllingPlayer.HasValue)
            {
                // Input is always read for logical player one, whatever ControllingPlayer holds.
                // ControllingPlayer only decides whether input is handled at all.
                HandlePlayerInput(input, LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
            }
        }

        private bool HandlePlayerInput(InputState input, PlayerIndex playerIndex)
        {
            // States are indexed by the player's slot. gamePadDisconnected is true only for a pad
            // that was connected before and is not now, so a pad that was never plugged in does
            // not pause the game.
            KeyboardState keyboardState = input.CurrentKeyboardStates[(int)playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[(int)playerIndex];
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[(int)playerIndex];

            // Pausing or pulling the controller pushes the pause menu with the session and player
            // one. The rest of this frame's input is skipped, including the update to
            // wasContinuePressed.
            if (input.IsPauseGame(playerIndex) || gamePadDisconnected)
            {
                ScreenManager.AddScreen(new PauseMenuScreen(this.networkSession, level.Player), playerIndex);
                return false;
            }

            // Space on the keyboard or Start on the pad counts as continue.
            bool continuePressed = keyboardState.IsKeyDown(Keys.Space) ||
                                   gamePadState.IsButtonDown(Buttons.Start);

            // After the exit is reached, nothing happens until the static Player.loadTimer runs
            // out. Below level 19 the next level loads on its own, with worldMapAccess cleared so
            // LoadNextLevel advances the level number. On level 19 the game waits for a fresh
            // continue press before leaving for the main menu.
            if (level.ReachedExit)
            {
                if (Player.loadTimer <= 0)
                {
                    if (currentLevelNum != 19)
                    {
                        worldMapAccess = false;
                        LoadNextLevel();
                    }
                    else
                    {
                        if (!wasContinuePressed)
                        {
                            if (continuePressed)
                            {
                              
                                // Hands control to a background screen and the main menu through
                                // LoadingScreen.
                                LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
                            }
                        }
                    }

                }
            }

            // Stored on every path except the pause branch, so the fresh-press check compares
            // against the last handled frame.
            wasContinuePressed = continuePressed;
            return true;

        }

        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // This game has a blue background. Why? Because!
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target,
                                               Color.PowderBlue, 0, 0);

            // introTimer grows here, so the intro's timing follows frames that are actually drawn.
            introTimer += (float) gameTime.ElapsedGameTime.TotalSeconds;

            // The level is drawn first so the HUD lands on top of it.
            level.Draw(gameTime, spriteBatch);

            DrawHud();

            // During transitions the back buffer is darkened by 255 minus TransitionAlpha; once
            // the screen is fully on, TransitionAlpha is 255 and nothing is darkened.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255-TransitionAlpha);
        }

        private void DrawHud()
        {
            spriteBatch.Begin();

            Rectangle titleSafeArea = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea;

            // Centre of the title-safe area.
            Vector2 center = new Vector2(titleSafeArea.X + titleSafeArea.Width / 2.0f,
                           titleSafeArea.Y + titleSafeArea.Height / 2.0f);

            // The quick hint is drawn above the player, relative to the camera.
            Vector2 hintLocation = new Vector2(level.Player.Position.X - level.cameraPositionX - respawnBackground.Width / 2,
                level.Player.Position.Y - level.cameraPositionY - respawnBackground.Height * 2 - respawnBackground.Height / 2);

            if (showQuickHint == true)
            {
                // The backdrop is sized from the measured text and widened by 5 on each side. Text
                // 200 by 40 gives a rectangle 210 by 40 that starts 5 left of the text.
                Vector2 textSize = ScreenManager.FontSmall.MeasureString(TextHint(hintLocation)); //calculate text width and height
                Rectangle backgroundRect = new Rectangle((int)hintLocation.X - 5, (int)hintLocation.Y, (int)textSize.X + 10, (int)textSize.Y);

                spriteBatch.Draw(respawnBackground, backgroundRect, null, Color.White);
                spriteBatch.DrawString(ScreenManager.FontSmall, TextHint(hintLocation), hintLocation, Color.Black);
            }

            // Picks the end-of-level image: winOverlay on ordinary levels and finalOverlay on
            // level 19. It stays null while the level is in progress.
            Texture2D overlay = null;
            if (level.ReachedExit)
            {
                if (currentLevelNum != 19)
                {
                    overlay = winOverlay;
                }
                else
                {
                    overlay = finalOverlay;
                }

            }else if (level.Player.IsAlive == false)
            {
                // Player one's countdown box sits 50 in from the left and 200 down. The seconds
                // are rounded up, so 2.3 seconds left reads 3.
                Rectangle bgRect = new Rectangle(ScreenManager.ScreenRect.Left + 50, ScreenManager.ScreenRect.Top + 200, 320, 50);
                spriteBatch.Draw(respawnBackground, bgRect, null, Color.White);
                spriteBatch.DrawString(ScreenManager.Font, "Respawning in... " + Math.Ceiling(level.Player.respawnTimer).ToString(), new Vector2(bgRect.X + 15, bgRect.Y + 10), Color.Black);
                
            }

           // Player two's box sits 400 in from the right edge. While player one lives it shows the
           // countdown; otherwise it widens to 350 and shows a waiting message, matching Update,
           // where player two's timer only runs while player one is alive.
           if(level.Player2 != null)
           {
               if (level.Player2.IsAlive == false)
            {
                Rectangle bgRect = new Rectangle(ScreenManager.ScreenRect.Right - 400, ScreenManager.ScreenRect.Top + 200, 320, 50);
                

                if (level.Player.IsAlive == true)
                {
                    spriteBatch.Draw(respawnBackground, bgRect, null, Color.White);
                    spriteBatch.DrawString(ScreenManager.Font, "Respawning in... " + Math.Ceiling(level.Player2.respawnTimer).ToString(), new Vector2(bgRect.X + 15, bgRect.Y + 10), Color.Black);
                }
                else
                {
                    bgRect = new Rectangle(ScreenManager.ScreenRect.Right - 400, ScreenManager.ScreenRect.Top + 200, 350, 50);
                    spriteBatch.Draw(respawnBackground, bgRect, null, Color.White); 
                    spriteBatch.DrawString(ScreenManager.Font, "Waiting for player 1", new Vector2(bgRect.X + 15, bgRect.Y + 10), Color.Black);
                }
            }
           }
            
            if (overlay != null)
            {
                Vector2 overlaySize = new Vector2(overlay.Width, overlay.Height);
                if (overlay != winOverlay && overlay != finalOverlay)
                {
                    spriteBatch.Draw(overlay, center - overlaySize / 2, Color.White);
                }
                else if (overlay != finalOverlay)
                {
                    // The win overlay is drawn at its native size from the top-left corner of the
                    // screen.
                    spriteBatch.Draw(overlay, Vector2.Zero, Color.White);
                }

                // On the last level the final overlay is stretched over the title-safe area. Kill
                // and death counts from the save data are drawn 100 above its bottom, at x 200 and
                // 400.
                if (currentLevelNum == 19)
                {
                    spriteBatch.Draw(overlay, titleSafeArea, Color.White);
                    spriteBatch.DrawString(ScreenManager.Font, "Kills: " + Engine.saveData.killCount.ToString(), new Vector2(200, ScreenManager.TitleSafe.Y + ScreenManager.TitleSafe.Height - 100), Color.Black);
                    spriteBatch.DrawString(ScreenManager.Font, "Deaths: " + Engine.saveData.deathCount.ToString(), new Vector2(400, ScreenManager.TitleSafe.Y + ScreenManager.TitleSafe.Height - 100), Color.Black);
                }
            }


            // After 3 seconds, alpha drops on each drawn frame by introTimer minus 2, truncated to
            // a byte. At 3.5 seconds that is 1 per frame; at 4.2 seconds it is 2.
            if (introTimer > 3)
            {
                alpha -= (byte)(introTimer - 2);
                if (alpha <= 0)
                {
                    alpha = 0;
                }
            }

            // The scroll is drawn at its texture's native size, with its left edge 225 left of the
            // title-safe centre and its top a third of the way down.
            Rectangle introRect = new Rectangle(ScreenManager.TitleSafe.X + ScreenManager.TitleSafe.Width / 2 - 225, ScreenManager.TitleSafe.Y + ScreenManager.TitleSafe.Height / 3, introTexture.Width, introTexture.Height);

            // Scroll and level name both stop drawing at 5 seconds, whatever alpha has reached.
            // Only the scroll is scaled by alpha/255; the name stays solid black.
            if (introTimer < 5)
            {
                spriteBatch.Draw(introTexture, introRect, Color.White * (alpha / 255f));
            }


            if (introTimer < 5)
            {
                // The name is centred on the scroll and nudged 5 units right.
                float levelMeasureX = ScreenManager.Font.MeasureString(CalculateLevel(currentLevelNum)).X;
                float levelMeasureY = ScreenManager.Font.MeasureString(CalculateLevel(currentLevelNum)).Y;

                spriteBatch.DrawString(ScreenManager.Font, CalculateLevel(currentLevelNum), new Vector2(introRect.X + introRect.Width / 2 - levelMeasureX / 2 + 5, introRect.Y + introRect.Height / 2 - levelMeasureY / 2), Color.Black);
            }

            spriteBatch.End();
        }

        /// <summary>
        /// Maps the tutorial sign under the player to its short hint, using the same floored tile
        /// coordinates as Update. Any other tile returns an empty string. The checks are separate
        /// ifs, but every coordinate is distinct, so at most one matches.
        /// </summary>
        private string TextHint(Vector2 playerPos)
        {
            float groundCheckX = (float)Math.Floor(level.Player.Position.X / Tile.Width);
            float groundCheckY = (float)Math.Floor(level.Player.Position.Y / Tile.Height);
            var groundCheck = new Vector2(groundCheckX, groundCheckY);
            string hints = "";


            if (groundCheck == new Vector2(9, 16)) //jump
            {
                hints = "Press A to Jump!";
            }

            if (groundCheck == new Vector2(11, 14)) //junkpile
            {
                hints = "Enemies drop junk that is\nused to upgrade your player/weapons.";
            }

            if (groundCheck == new Vector2(14, 14)) //weapons good
            {
                hints = "Right Thumbstick to aim\nRight Trigger to fire.";
            }

            if (groundCheck == new Vector2(19, 15)) //stealth
            {
                hints = "Press Y for Stealth.\nPress X now for more info.";
            }

            if (groundCheck == new Vector2(20, 14)) //melee
            {
                hints = "Press X for a Melee attack.\nMelee attacks are a 1 hit kill!\nCombine Stealth + Melee often!";
            }

            if (groundCheck == new Vector2(27, 14)) //switch weapons
            {
                hints = "RightBumper to change weapons.\nView active weapon in HUD.";
            }

            if (groundCheck == new Vector2(26, 10)) //upgrades
            {
                hints = "Upgrade weapons in the Upgrade menu.\nPress Start and choose Upgrade.";
            }

            if (groundCheck == new Vector2(23, 10)) //lives
            {
                hints = "You're given 10 lives per level.\nLose these 10 and you'll\nstart to lose upgrade materials!";
            }

            if (groundCheck == new Vector2(16, 10)) //world map
            {
                hints = "Use the World Map to\ntravel to previous islands.\nUnavailable during the tutorial.";
            }

            if (groundCheck == new Vector2(10, 10)) //artifact
            {
                hints = "This is an Artifact.\nThese give you a bonus of 100 money.";
            }

            if (groundCheck == new Vector2(13, 11)) //shop menu
            {
                hints = "Press Start and choose Shop\nto purchase all kinds of upgrades.";
            }

            if (groundCheck == new Vector2(6, 5)) //checkpoints
            {
                hints = "This is a Checkpoint. \nCurrent checkpoint is Green.";
            }

            if (groundCheck == new Vector2(20, 4)) //more advice
            {
                hints = "Stealth is your friend! Upgrade\nthe duration via the Shop!";
            }

            if (groundCheck == new Vector2(22, 6)) //exits
            {
                hints = "Flags mark the Exit.";
            }

            return hints;
        }

        /// <summary>
        /// Turns a level number into the intro's display name. 0 is the tutorial, 1 to 15 fall into
        /// five named islands of three levels each and show island:stage, 16 and 17 have single
        /// names, and 18 and 19 form the last island. Any other number, negative or above 19, gives
        /// an empty string.
        /// </summary>
        private string CalculateLevel(int loadedLevel)
        {
            string islandText = "";

            if (loadedLevel == 0)
            {
                islandText = "Tutorial";
            }
            else if (loadedLevel == 1 || loadedLevel == 2 || loadedLevel == 3)
            {
                // Industrial levels use the number itself as the stage, 1 to 3.
                islandText = "Industrial 1:" + loadedLevel;
            }
            else if (loadedLevel == 4 || loadedLevel == 5 || loadedLevel == 6)
            {
                islandText = "Frostbite 2:" + (loadedLevel - 3);
            }
            else if (loadedLevel == 7 || loadedLevel == 8 || loadedLevel == 9)
            {
                // The offset turns the level number into a stage: level 8 gives "Black Ash 3:2",
                // since 8 - 6 = 2.
                islandText = "Black Ash 3:" + (loadedLevel - 6);
            }
            else if (loadedLevel == 10 || loadedLevel == 11 || loadedLevel == 12)
            {
                islandText = "Tropical 4:" + (loadedLevel - 9);
            }
            else if (loadedLevel == 13 || loadedLevel == 14 || loadedLevel == 15)
            {
                islandText = "High Pass 5:" + (loadedLevel - 12);
            }
            else if (loadedLevel == 16)
            {
                islandText = "Sea Floor";
            }
            else if (loadedLevel == 17)
            {
                islandText = "Sky City";
            }
            else if (loadedLevel == 18 || loadedLevel == 19)
            {
                // Levels 18 and 19 become stages 1 and 2.
                islandText = "Shadow 6:" + (loadedLevel - 17);
            }

            return islandText;
        }

        #endregion
    }
}
