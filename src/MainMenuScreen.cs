/*
 * Builds the first menu shown at start-up and sends each entry to the screen it opens. The
 * constructor picks entries based on trial state, whether a save file exists and player one's Live
 * purchase rights, and wires each entry's Selected event to a handler here. Continue and co-op
 * read the saved game through DeserializeSaveData, which fills Engine.loadData before the level
 * number is taken from it. Update rebuilds the list once after the game leaves trial mode. Both
 * the Exit entry and cancelling the menu go through OnCancel to a confirmation box that ends the
 * game.
 */
#region Using Statements
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace GarlaRa
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        #region Fields

        /// <summary>
        /// Set once Update has rebuilt the menu for the full version, so that rebuild happens at
        /// most once per screen instance.
        /// </summary>
        bool gamePurchased;

        MenuEntry awardsMenuEntry = new MenuEntry("Awards");
        MenuEntry statsMenuEntry = new MenuEntry("Stats");

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public MainMenuScreen()
            : base("", true, false, false, false)
        {
            // Sets every signed-in gamer's Live presence to show they are on the main menu.
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                gamer.Presence.PresenceMode = GamerPresenceMode.MainMenu;
            }

            // The full version offers New Game and the trial offers the trial start entry instead,
            // so only one of the two ever appears.
            if (!Guide.IsTrialMode)
            {
                newGameMenuEntry.Selected += NewGameMenuEntrySelected;
                MenuEntries.Add(newGameMenuEntry);
            }
            else
            {
                trialGameMenuEntry.Selected += TrialGameMenuEntrySelected;
                MenuEntries.Add(trialGameMenuEntry);
            }
            // The handler is attached even when the entry is left out, so Update can add the entry
            // later without wiring it again. Continue only appears when a save file exists and the
            // game is not a trial.
            continueMenuEntry.Selected += ContinueMenuEntrySelected;
            if (Engine.SaveDevice.FileExists(Engine.fileName) && !Guide.IsTrialMode)
                MenuEntries.Add(continueMenuEntry);

            coopMenuEntry.Selected += CoopMenuEntrySelected;
            MenuEntries.Add(coopMenuEntry);

            creditsMenuEntry.Selected += CreditsMenuEntrySelected;
            MenuEntries.Add(creditsMenuEntry);

            awardsMenuEntry.Selected += AwardsMenuEntrySelected;
            MenuEntries.Add(awardsMenuEntry);

            statsMenuEntry.Selected += StatsMenuEntrySelected;
            MenuEntries.Add(statsMenuEntry);

            purchaseMenuEntry.Selected += PurchaseMenuEntrySelected;
            // The purchase entry needs player one signed in, connected to Live, allowed to buy
            // content, and the game still in trial mode. If any check fails, the entry is hidden.
            if (Gamer.SignedInGamers[LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)] != null && Gamer.SignedInGamers[LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)].IsSignedInToLive
                && Gamer.SignedInGamers[LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)].Privileges.AllowPurchaseContent 
                && Guide.IsTrialMode)
                MenuEntries.Add(purchaseMenuEntry);

            // Exit and cancelling the menu share OnCancel, so both ask for confirmation before
            // quitting.
            exitMenuEntry.Selected += OnCancel;
            MenuEntries.Add(exitMenuEntry);

            playMusic = true;
        }

        public override void HandleInput(InputState input)
        {
            // Base input handling runs first. Then Y from the controlling player opens a
            // compose-message panel for player one with fixed text, unless a Guide panel is
            // already showing.
            base.HandleInput(input);
            PlayerIndex playerIndex;
            if (input.IsNewButtonPress(Buttons.Y, ControllingPlayer, out playerIndex))
            {
                // Any exception from the Guide call is swallowed and input handling simply ends.
                try
                {
                    if (!Guide.IsVisible)
                    {
                        Guide.ShowComposeMessage(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), "I just played Synenor: Legacy Islands in the Indie Games, check it out!", null);
                    }
                }
                catch
                {
                    return;
                }
            }
        }

        #endregion

        #region Handle Input

        void NewGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // With no save device, nothing happens. If a save file exists, a confirmation box
            // warns that old data will be erased, and only its Accepted event starts the story.
            // Otherwise the story screen opens directly.
            if (Engine.SaveDevice != null)
            {
                if (Engine.SaveDevice.FileExists(Engine.fileName))
                {
                    MessageBoxScreen newGame = new MessageBoxScreen("Starting a new game will erase old data, \nare you sure you want to continue?", false);
                    newGame.Accepted += NewGameAccepted;
                    ScreenManager.AddScreen(newGame, ControllingPlayer);
                }
                else
                {
                    ScreenManager.AddScreen(new StoryScreen(), ControllingPlayer);
                }
            }
        }

        void NewGameAccepted(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new StoryScreen(), ControllingPlayer);
        }

        void TrialGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The trial start goes straight to the story screen, with no erase warning, as long as
            // a save device exists.
            if (Engine.SaveDevice != null)
            {
                ScreenManager.AddScreen(new StoryScreen(), ControllingPlayer);
            }
        }

        /// <summary>
        /// Event handler deserializes the saved game stored in the SaveGameDevice.
        /// </summary>
        void DeserializeSaveData(Stream stream)
        {
            // Reads the stream as XML into SaveGameDataNew and stores it in Engine.loadData, which
            // the continue and co-op handlers read the current level from.
            XmlSerializer serializer = new XmlSerializer(typeof(SaveGameDataNew));
            Engine.loadData = (SaveGameDataNew)serializer.Deserialize(stream);
        }

        void ContinueMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            //Get the saved games
            if (Engine.SaveDevice != null && Engine.SaveDevice.FileExists(Engine.fileName))
            {
                // The level is read right after Load returns, so this relies on the callback
                // having already filled Engine.loadData. With no save file, levelToLoad keeps
                // whatever value it held.
                Engine.SaveDevice.Load(Engine.fileName, DeserializeSaveData);
                levelToLoad = Engine.loadData.currentLevel;
            }
            // Single-player mode is set before the gameplay screen is built, so a previous co-op
            // session does not carry over.
            GameplayScreen.IsCoop = false;

            // Goes through the loading screen and hands the chosen level to a new GameplayScreen.
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                new GameplayScreen(null, levelToLoad, true));
        }

        void CoopMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // In trial mode or without a save device the save is not read, so the co-op screen
            // receives levelToLoad unchanged.
            if (Engine.SaveDevice != null && !Guide.IsTrialMode)
            {
                if (Engine.SaveDevice.FileExists(Engine.fileName))
                {
                    Engine.SaveDevice.Load(Engine.fileName, DeserializeSaveData);
                    levelToLoad = Engine.loadData.currentLevel;
                }
            }
            ScreenManager.AddScreen(new CoopScreen(levelToLoad), ControllingPlayer);
        }

        void CreditsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Credits are shown in a message box, with the newlines putting each credit and
            // contact on its own line.
            String creditsText = "Alex Carter - Programmer\nSam Reed - Level Design\n" +
                "Jordan Blake - Artist\nCasey Morgan - Designer\n" +
                "   studio.example\n   alex.carter@studio.example";

            ScreenManager.AddScreen(new MessageBoxScreen(creditsText), e.PlayerIndex);
        }

        void AwardsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new AwardScreen(), e.PlayerIndex);
        }

        void StatsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new StatsScreen(), e.PlayerIndex);
        }

        void PurchaseMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            try
            {
                // Opens the Marketplace for player one. If that throws, the sign-in panel is shown
                // instead for one pane, not limited to online profiles.
                Guide.ShowMarketplace(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
            }
            catch
            {
                Guide.ShowSignIn(1, false);
            }
        }
        #endregion

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {   
             // Runs once the trial has ended: the list is cleared and refilled without the trial
             // and purchase entries, in the constructor's order. If the game started as the full
             // version, this still runs once and rebuilds the same list.
             if (!gamePurchased && purchaseMenuEntry != null && !Guide.IsTrialMode)
             {
                 MenuEntries.Clear();

                 MenuEntries.Add(newGameMenuEntry);
                 // The continue entry's handler was already attached in the constructor, so adding
                 // the entry here is enough.
                 if (Engine.SaveDevice.FileExists(Engine.fileName))
                     MenuEntries.Add(continueMenuEntry);
                 MenuEntries.Add(coopMenuEntry);
                 MenuEntries.Add(creditsMenuEntry);
                 MenuEntries.Add(awardsMenuEntry);
                 MenuEntries.Add(statsMenuEntry);
                 MenuEntries.Add(exitMenuEntry);

                 gamePurchased = true;
             }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        /// <summary>
        /// When the user cancels the main menu, ask if
        /// they want to exit the sample.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            const string message = "Are you sure you want to exit?";

            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message, false);

            // Only the Accepted event is handled; nothing is wired to declining, so the menu stays
            // as it is.
            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }
        public override void Draw(GameTime gameTime)
        {
            // The menu draws first. The glyph text is drawn after it in its own Begin/End pass, so
            // it sits on top in black.
            base.Draw(gameTime);

            ScreenManager.SpriteBatch.Begin();
            textGlyphY.Draw(Color.Black);
            ScreenManager.SpriteBatch.End();
        }
        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to exit" message box.
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Ends the whole game, not just this screen.
            ScreenManager.Game.Exit();
        }
    }
}
