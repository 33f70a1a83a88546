#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
#endregion

namespace GarlaRa
{
    /// <summary>
    /// The pause menu comes up over the top of the game,
    /// giving the player options to resume or quit.
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {

        #region Vars

        private NetworkSession networkSession;
        private Player player;

        #endregion

        #region Constructor

        /// <summary>
        /// No title, menu shown, no intro, single column, no description.
        /// </summary>
        public PauseMenuScreen(NetworkSession networkSession,Player player)
            : base("", true, false, false, false)
        {
            this.networkSession = networkSession;
            this.player = player;

            // Every signed-in gamer's presence shows as paused while this menu exists.
            foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
            {
                gamer.Presence.PresenceMode = GamerPresenceMode.Paused;
            }

            // A popup drawn over the gameplay screen, which Draw darkens to at most two thirds
            // (TransitionAlpha 255 gives 170).
            IsPopup = true;





            // Create our menu entries.
            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume");
            MenuEntry upgradeMenuEntry = new MenuEntry("Upgrade");
            MenuEntry shopMenuEntry = new MenuEntry("Shop");
            MenuEntry treasureMapMenuEntry = new MenuEntry("Treasure map");
            MenuEntry worldMapMenuEntry = new MenuEntry("World Map");
            MenuEntry controlsMenuEntry = new MenuEntry("Controls");
            MenuEntry quitGameMenuEntry = new MenuEntry("Quit");

            // Hook up menu event handlers.
            resumeGameMenuEntry.Selected += OnCancel;
            upgradeMenuEntry.Selected += UpgradeMenuEntrySelected;
            shopMenuEntry.Selected += ShopMenuEntrySelected;
            treasureMapMenuEntry.Selected += TreasureMenuEntrySelected;
            worldMapMenuEntry.Selected += WorldMapMenuEntrySelected;
            controlsMenuEntry.Selected += ControlsMenuEntrySelected;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(upgradeMenuEntry);
            MenuEntries.Add(shopMenuEntry);
            MenuEntries.Add(treasureMapMenuEntry);
            // On level 0 the world map entry is left out, so the entries after it shift up one
            // index. Handlers are tied to entries, not to positions.
            if (GameplayScreen.currentLevelNum != 0)
                MenuEntries.Add(worldMapMenuEntry);
            MenuEntries.Add(controlsMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);

            // isPauseMenu makes OnCancel resume the music. The Resume entry goes through OnCancel,
            // so it resumes the music as well.
            isPauseMenu = true;
            MediaPlayer.Pause();
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Event handler for when the Quit Game menu entry is selected.
        /// </summary>
        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            const string message = "Are you sure you want to quit? \nAny progress since the last\nlevel will NOT "
                                    +"be saved.";


            // The box is added for ControllingPlayer, while the other sub-screens get the index of
            // the player who selected.
            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(message, false);

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }
        void UpgradeMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new UpgradeScreen(player), e.PlayerIndex);
        }
        void ShopMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ShopScreen(true,player), e.PlayerIndex);
        }
        void TreasureMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new TreasureMapScreen(player), e.PlayerIndex);
        }
        void WorldMapMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new WorldMapScreen(), e.PlayerIndex);
        }
        void ControlsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ControlsScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to quit" message box. This uses the loading screen to
        /// transition from the game back to the main menu screen.
        /// </summary>
        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Only acceptance is handled here. It replaces the screens with a background and the
            // main menu through the loading screen.
            LoadingScreen.Load(ScreenManager, false,null, new BackgroundScreen(), new MainMenuScreen());
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the pause menu screen. This darkens down the gameplay screen
        /// that is underneath us, and then chains to the base MenuScreen.Draw.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Draw the menu.
            base.Draw(gameTime);
        }

        #endregion
    }
}
