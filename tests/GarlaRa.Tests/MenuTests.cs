/*
 * Tests the menu screens by pushing screens onto the shared ScreenManager inside TestGame.Do and
 * feeding InputState objects to the top screen's HandleInput. Between inputs, TestGame.Frames
 * advances time so that transitions, loading and menu rebuilds can finish. Select, Until and Play
 * wrap the usual sequences: moving to a menu entry, waiting for a screen type, and waiting for a
 * level to load. Screen internals such as level, message, travel and lst are private, so they are
 * read through reflection. Static state like Guide.IsTrialMode, GameplayScreen.IsCoop and the
 * LogicalGamer mapping outlives each test, so any test that changes it puts it back before
 * returning.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace GarlaRa.Tests
{
    /// <summary>
    /// The screens reached from the main menu and the pause menu, driven through the real
    /// ScreenManager with keys where InputState maps them and pad buttons where only a pad works.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void TrialGameTellsTheStoryLoadsTheTutorialAndPauseQuitGoesBackToTheMenuReleasingTheLevel()
        {
            TestGame.Do(() =>
            {
                MainMenu();
                // The count of DrawableGame1 components taken before the level opens is the
                // baseline the last assert compares against once the level's screen is gone.
                int components = TestGame.Game.Components.OfType<DrawableGame1>().Count();
                // As after a co-op session: the new game is still for one player.
                GameplayScreen.IsCoop = true;
                Select("Trial Game");
                Assert.IsType<StoryScreen>(TestGame.Top);
                Press(Keys.Enter);
                Assert.IsType<LoadingScreen>(TestGame.Top);
                Play();
                // Level 0 is what a trial game loads through the story screen.
                Assert.Equal(0, GameplayScreen.currentLevelNum);
                // No second player exists even though IsCoop was left true, so starting a trial
                // game clears the coop flag.
                Assert.Null(LevelOf(TestGame.Top).Player2);
                // A reference to the level's texture is kept so its disposal can be checked after
                // the gameplay screen has been removed.
                Texture2D levelTexture = LevelOf(TestGame.Top).blankTexture;

                Press(Keys.Escape);
                // The pause menu of this trial game has no World Map entry.
                Assert.Equal(new[] { "Resume", "Upgrade", "Shop", "Treasure map", "Controls", "Quit" }, TestGame.Entries(TestGame.Top));
                Select("Quit");
                Assert.StartsWith("Are you sure you want to quit?", Message(TestGame.Top));
                Press(Keys.Enter);
                // Confirming starts a transition, so the test waits up to 300 frames for the main
                // menu to come back on top.
                Until<MainMenuScreen>();
                // Quitting rebuilds the stack with the background screen at the bottom and the
                // main menu above it.
                Assert.IsType<BackgroundScreen>(TestGame.ScreenManager.GetScreens()[0]);
                // The level's content and the components its screen added are gone with it.
                Assert.True(levelTexture.IsDisposed);
                Assert.Equal(components, TestGame.Game.Components.OfType<DrawableGame1>().Count());
            });
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void NewGameAsksBeforeErasingASaveAndTheStoryDeletesIt(bool saveExists)
        {
            TestGame.Do(() =>
            {
                // Reset(false) leaves trial mode off, so the menu shows New Game rather than Trial
                // Game.
                TestGame.Reset(false);
                if (saveExists)
                    Engine.SaveDevice.Save(Engine.fileName, stream => stream.WriteByte(1));
                TestGame.ScreenManager.AddScreen(new MainMenuScreen(), PlayerIndex.One);
                Select("New Game");
                if (saveExists)
                {
                    Assert.StartsWith("Starting a new game will erase old data", Message(TestGame.Top));
                    Press(Keys.Enter);
                }
                Assert.IsType<StoryScreen>(TestGame.Top);
                // Space advances the story screen just as Enter does in the trial test.
                Press(Keys.Space);
                Assert.IsType<LoadingScreen>(TestGame.Top);
                // By the time the loading screen is on top, the save file has already been
                // deleted.
                Assert.False(Engine.SaveDevice.FileExists(Engine.fileName));
                // Trial mode is switched back on because the Guide flag is static and the other
                // tests start from a trial game.
                Guide.IsTrialMode = true;
            });
        }

        [Fact]
        public void CreditsBoxIgnoresBackAndClosesOnSelect()
        {
            TestGame.Do(() =>
            {
                MainMenu();
                Select("Credits");
                Assert.StartsWith("Alex Carter - Programmer", Message(TestGame.Top));
                // Escape does nothing here, and the 20 frames give any closing transition time to
                // finish before the box is checked again.
                Press(Keys.Escape);
                TestGame.Frames(20);
                Assert.IsType<MessageBoxScreen>(TestGame.Top);
                Press(Keys.Enter);
                Until<MainMenuScreen>();
            });
        }

        [Fact]
        public void ExitAndBackAskFirstAndAcceptingEndsTheGame()
        {
            TestGame.Do(() =>
            {
                MainMenu();
                // Escape on the main menu asks the same question as the Exit entry; a second
                // Escape declines and leaves the menu open.
                Press(Keys.Escape);
                Assert.Equal("Are you sure you want to exit?", Message(TestGame.Top));
                Press(Keys.Escape);
                Until<MainMenuScreen>();

                Select("Exit");
                Assert.Equal("Are you sure you want to exit?", Message(TestGame.Top));
                // Game keeps the exit request in a private field, so reflection is the only way to
                // check it or clear it.
                FieldInfo shouldExit = typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);
                Press(Keys.Enter);
                // Game.Exit only asks the next tick to close the window; the shared game never
                // ticks again, and the request is withdrawn so it stays open for the other tests.
                Assert.True((bool)shouldExit.GetValue(TestGame.Game));
                shouldExit.SetValue(TestGame.Game, false);
                // Draw suppression is cleared as well, so later frames of the shared game still
                // draw.
                typeof(Game).GetField("_suppressDraw", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(TestGame.Game, false);
            });
        }

        [Fact]
        public void TellAFriendAndPurchaseBuyNothingAndABoughtGameRebuildsTheMenu()
        {
            TestGame.Do(() =>
            {
                MainMenuScreen menu = MainMenu();
                // Y opens tell-a-friend, and, as with purchase, the main menu is still on top two
                // frames later.
                menu.HandleInput(TestGame.Buttons(Buttons.Y));
                // The stand-in profile is not on Live, so Purchase is not listed; its handler
                // still opens the marketplace stand-in, which buys nothing.
                menu.purchaseMenuEntry.OnSelectEntry(PlayerIndex.One);
                TestGame.Frames(2);
                Assert.Same(menu, TestGame.Top);
                // The main menu in trial mode offers Trial Game, and Purchase is absent because
                // the profile is not on Live.
                Assert.Equal(new[] { "Trial Game", "Coop", "Credits", "Awards", "Stats", "Exit" }, TestGame.Entries(menu));

                Guide.IsTrialMode = false;
                // A single frame with trial mode off lets the menu rebuild its entries, turning
                // Trial Game into New Game. The flag is restored before any further frame runs, so
                // the rebuilt list is still the one being checked.
                TestGame.Frames(1);
                Guide.IsTrialMode = true;
                Assert.Equal(new[] { "New Game", "Coop", "Credits", "Awards", "Stats", "Exit" }, TestGame.Entries(menu));
            });
        }

        [Fact]
        public void CoopStartsTheLevelForTwoPlayersOnceTwoPadsAreReady()
        {
            TestGame.Do(() =>
            {
                try
                {
                    MainMenu();
                    Select("Coop");
                    Assert.IsType<CoopScreen>(TestGame.Top);
                    // The keyboard readies nobody; each pad readies itself.
                    Press(Keys.Enter);
                    // Pad One and pad Three each press A to mark themselves ready; while no
                    // further A arrives, the coop screen stays on top.
                    TestGame.Top.HandleInput(Pad(PlayerIndex.One, Buttons.A));
                    TestGame.Top.HandleInput(Pad(PlayerIndex.Three, Buttons.A));
                    Assert.IsType<CoopScreen>(TestGame.Top);
                    // The second pad to get ready, pad Three, becomes logical gamer Two, whatever
                    // its physical index.
                    Assert.Equal(PlayerIndex.Three, LogicalGamer.GetPlayerIndex(LogicalGamerIndex.Two));

                    // Another A from a pad that is already ready starts the level now that two
                    // pads are ready.
                    TestGame.Top.HandleInput(Pad(PlayerIndex.One, Buttons.A));
                    Assert.IsType<LoadingScreen>(TestGame.Top);
                    Play();
                    Assert.NotNull(LevelOf(TestGame.Top).Player2);
                }
                finally
                {
                    // The finally block restores the coop flag and the default mapping of gamer
                    // Two to pad Two even when an assert fails, because both are static.
                    GameplayScreen.IsCoop = false;
                    LogicalGamer.SetPlayerIndex(LogicalGamerIndex.Two, PlayerIndex.Two);
                }
            });
        }

        [Theory]
        [InlineData("Resume", typeof(BackgroundScreen))]
        [InlineData("Upgrade", typeof(UpgradeScreen))]
        [InlineData("Shop", typeof(ShopScreen))]
        [InlineData("Treasure map", typeof(TreasureMapScreen))]
        [InlineData("World Map", typeof(WorldMapScreen))]
        [InlineData("Controls", typeof(ControlsScreen))]
        public void PauseMenuEntriesOpenTheirScreensAndBackReturns(string entry, Type screen)
        {
            TestGame.Do(() =>
            {
                // The player comes from a level built without a gameplay screen, so the pause
                // menu's first argument can be null.
                Player player = NewPlayer(1);
                // The map of level 1 is owned, so the treasure map draws it.
                player.industrialMapPurchased = true;
                TestGame.ScreenManager.AddScreen(new PauseMenuScreen(null, player), PlayerIndex.One);
                Select(entry);
                // Forty frames let the chosen screen finish opening before the top of the stack is
                // checked.
                TestGame.Frames(40);
                Assert.IsType(screen, TestGame.Top);
                // Resume closes the pause menu, leaving only the background screen that NewPlayer
                // added.
                if (entry == "Resume")
                    return;

                // One back input carries both Escape and pad B on pad One, so that screens reading
                // either input return to the pause menu.
                InputState back = TestGame.Keys(Keys.Escape);
                back.CurrentGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.B);
                TestGame.Top.HandleInput(back);
                Until<PauseMenuScreen>();
            });
        }

        [Theory]
        [InlineData(false, 0, 20, 15, 0, 30, "Upgrade to level 1 pistol?", true)]
        [InlineData(false, 0, 20, 15, 0, 30, "Upgrade to level 1 pistol?", false)]
        [InlineData(true, 3, 300, 75, 20, 1000, "Upgrade to level 4 shotgun?", true)]
        [InlineData(false, 3, 350, 100, 24, 2000, "Not enough resources!", true)]
        [InlineData(true, 4, 999, 999, 999, 9999, "All upgrades purchased!", true)]
        public void UpgradeBuysTheNextLevelOnlyWithEveryResourceAndAfterConfirming(bool shotgun, int weaponLevel,
            int medals, int steel, int platinum, int money, string box, bool accept)
        {
            TestGame.Do(() =>
            {
                Player player = NewPlayer(1);
                player.pistolLevel = player.shotgunLevel = weaponLevel;
                player.medals = medals;
                player.steel = steel;
                player.platinum = platinum;
                player.money = money;
                // Clearing the award flag first lets the last assert show that only a completed
                // purchase sets it.
                player.AwardUpgradeOnce = false;
                TestGame.ScreenManager.AddScreen(new UpgradeScreen(player), PlayerIndex.One);
                if (shotgun)
                    TestGame.Top.HandleInput(TestGame.Buttons(Buttons.RightShoulder));

                Press(Keys.Enter);
                Assert.Equal(box, Message(TestGame.Top));
                Press(accept ? Keys.Enter : Keys.Escape);

                // A purchase happens only when the box offered an upgrade and it was accepted;
                // declining, or any other box, leaves levels and resources untouched.
                bool bought = accept && box.StartsWith("Upgrade");
                Assert.Equal(weaponLevel + (bought ? 1 : 0), shotgun ? player.shotgunLevel : player.pistolLevel);
                Assert.Equal(bought ? new[] { 0, 0, 0, 0 } : new[] { medals, steel, platinum, money },
                             new[] { player.medals, player.steel, player.platinum, player.money });
                Assert.Equal(bought, player.AwardUpgradeOnce);
            });
        }

        [Theory]
        [InlineData("Health", "Health +1", "MaxHealth", 3, 150, "Increase max health by 1 for 150 Money ?", 4, 0)]
        [InlineData("Health", "Health +1", "MaxHealth", 5, 499, "Not enough resources!", 5, 499)]
        [InlineData("Stealth", "Stealth +2", "maxStealthTime", 6, 400, "Increase stealth by 2 seconds for 400 Money ?", 8, 0)]
        [InlineData("Lives", "Lives +1", "currentLives", 9, 100, "Buy 1 life for 100 Money ?", 10, 0)]
        [InlineData("Lives", "Lives +1", "currentLives", 10, 100, "Lives maxed out!", 10, 100)]
        [InlineData("Lives", "Lives +3", "currentLives", 8, 250, "Not enough space!", 8, 250)]
        [InlineData("Ammo", "Ammo +6", "maxAmmo", 24, 700, "Increase max ammo by 6 for 700 Money ?", 30, 0)]
        [InlineData("Conversions", "Platinum", "platinum", 0, 75, "Convert 75 money \ninto 1 platinum ?", 1, 0)]
        [InlineData("Treasure Maps", "Industrial", "industrialMapPurchased", 0, 10, null, 1, 0)]
        [InlineData("Change Underwear", null, "money", 5, 5, "Would you like to change\nyour underwear for $5 ?", 0, 0)]
        public void ShopSellsWithinPriceAndCapAfterConfirming(string shopEntry, string item, string field, float start,
            int money, string box, float expected, int expectedMoney)
        {
            TestGame.Do(() =>
            {
                Player player = NewPlayer(1);
                player.money = money;
                // Set accepts both fields and properties; for example, MaxHealth is set through
                // the property branch, which takes an int.
                Set(player, field, start);
                TestGame.ScreenManager.AddScreen(new ShopScreen(true, player), PlayerIndex.One);
                Select(shopEntry);
                if (item != null)
                    Select(item);
                if (box != null)
                {
                    Assert.Equal(box, Message(TestGame.Top));
                    Press(Keys.Enter);
                }
                // Convert.ToSingle brings int, float and bool fields to one type, so a single
                // expected float covers every row.
                Assert.Equal(expected, Convert.ToSingle(Get(player, field)));
                Assert.Equal(expectedMoney, player.money);
            });
        }

        [Fact]
        public void WorldMapSailsToAnUnlockedIslandWhoseLevelSelectLoadsOnlyUnlockedLevels()
        {
            TestGame.Do(() =>
            {
                TestGame.Reset();
                // With maxLevel 4 and the current level 4, level 4 is both unlocked and the one
                // the level select should load.
                Engine.loadData.maxLevel = 4;
                GameplayScreen.currentLevelNum = 4;
                TestGame.ScreenManager.AddScreen(new BackgroundScreen(), PlayerIndex.One);
                TestGame.ScreenManager.AddScreen(new WorldMapScreen(), PlayerIndex.One);
                // The map gets 120 frames to settle before A opens the level select on the current
                // island.
                TestGame.Frames(120);
                TestGame.Top.HandleInput(TestGame.Buttons(Buttons.A));
                Assert.StartsWith("Choose a level to travel to", Message(TestGame.Top));
                // After X the level select is still open two frames later; after Y the loading
                // screen starts, and the level played is 4.
                TestGame.Top.HandleInput(TestGame.Buttons(Buttons.X));
                TestGame.Frames(2);
                Assert.IsType<MessageBoxScreen>(TestGame.Top);

                TestGame.Top.HandleInput(TestGame.Buttons(Buttons.Y));
                Assert.IsType<LoadingScreen>(TestGame.Top);
                Play();
                Assert.Equal(4, GameplayScreen.currentLevelNum);
            });
        }

        [Theory]
        [InlineData(16, Buttons.RightTrigger, "SeaFloor")]
        [InlineData(17, Buttons.LeftTrigger, "Industrial")]
        [InlineData(18, Buttons.LeftTrigger, "Shadow")]
        public void WorldMapTriggersSailOnlyToUnlockedSeaFloorAndShadow(int maxLevel, Buttons trigger, string destination)
        {
            TestGame.Do(() =>
            {
                TestGame.Reset();
                Engine.loadData.maxLevel = maxLevel;
                GameplayScreen.currentLevelNum = 1;
                WorldMapScreen map = new WorldMapScreen();
                TestGame.ScreenManager.AddScreen(map, PlayerIndex.One);
                map.HandleInput(TestGame.Buttons(trigger));
                // The travel destination is private, so it is read through reflection and compared
                // by its string form.
                Assert.Equal(destination, typeof(WorldMapScreen).GetField("travel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(map).ToString());
            });
        }

        [Fact]
        public void AButtonPromptGivenNewTextHoldsOnlyTheNewText()
        {
            TestGame.Do(() =>
            {
                ScreenManager screens = TestGame.ScreenManager;
                XBox360TextGlyph glyph = new XBox360TextGlyph(screens.SpriteBatch, screens.Font, screens.Game.Content);
                glyph.Scale = Vector2.One;
                glyph.Text = "$XBOX360_B$ Back";
                // Setting a second text checks that the runs built for the first text are replaced
                // rather than kept alongside the new ones.
                glyph.Text = "$XBOX360_A$ Select";
                // The empty run before the A icon, the icon and " Select".
                Assert.Equal(3, ((System.Collections.IList)typeof(XBox360TextGlyph).GetField("lst", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(glyph)).Count);
            });
        }

        [Fact]
        public void AnInviteThatFailsToJoinShowsTheNetworkError()
        {
            TestGame.Do(() =>
            {
                MainMenu();
                // Accepting an invite here fails to join with the network unavailable, and the
                // component shows a NetworkErrorScreen in place of a session.
                NetworkSessionComponent.InviteAccepted(TestGame.ScreenManager, new InviteAcceptedEventArgs());
                Assert.IsType<NetworkErrorScreen>(TestGame.Top);
                Assert.Equal(Resources.ErrorNetworkNotAvailable, Message(TestGame.Top));
                TestGame.Frames(20);
                Press(Keys.Enter);
                // Enter closes the error box and the main menu underneath returns to the top.
                Until<MainMenuScreen>();
            });
        }

        [Theory]
        [InlineData("privilege", true, Resources.ErrorTrialMode)]
        [InlineData("privilege", false, Resources.ErrorGamerPrivilege)]
        [InlineData("full", true, Resources.ErrorSessionFull)]
        [InlineData("notfound", true, Resources.ErrorSessionNotFound)]
        [InlineData("notjoinable", true, Resources.ErrorSessionNotJoinable)]
        [InlineData("network", true, Resources.ErrorNetwork)]
        [InlineData("other", true, Resources.ErrorUnknown)]
        public void NetworkErrorNamesTheFailure(string failure, bool trial, string message)
        {
            TestGame.Do(() =>
            {
                // The trial flag matters only for the privilege row: in trial mode a
                // GamerPrivilegeException reads as the trial-mode message, and otherwise as the
                // privilege message.
                TestGame.Reset(trial);
                Exception exception =
                    failure == "privilege" ? new GamerPrivilegeException() :
                    failure == "full" ? new NetworkSessionJoinException(NetworkSessionJoinError.SessionFull) :
                    failure == "notfound" ? new NetworkSessionJoinException(NetworkSessionJoinError.SessionNotFound) :
                    failure == "notjoinable" ? new NetworkSessionJoinException(NetworkSessionJoinError.SessionNotJoinable) :
                    failure == "network" ? new NetworkException() : new InvalidOperationException();
                // The error screen is added with no controlling player.
                TestGame.ScreenManager.AddScreen(new NetworkErrorScreen(exception), null);
                Assert.Equal(message, Message(TestGame.Top));
                // Trial mode is put back on because Reset may have turned it off for the privilege
                // row.
                Guide.IsTrialMode = true;
            });
        }

        /// <summary>
        /// A trial start with the background and the main menu, as Quit and the intro leave them.
        /// </summary>
        static MainMenuScreen MainMenu()
        {
            TestGame.Reset();
            MainMenuScreen menu = new MainMenuScreen();
            // The background is added first so that it sits beneath the menu in the stack.
            TestGame.ScreenManager.AddScreen(new BackgroundScreen(), PlayerIndex.One);
            TestGame.ScreenManager.AddScreen(menu, PlayerIndex.One);
            return menu;
        }

        /// <summary>
        /// A player of a level built from its map file, as GameplayScreen builds it.
        /// </summary>
        static Player NewPlayer(int levelNumber)
        {
            TestGame.Reset();
            // The current level number is set to match the map file being loaded, so that
            // level-dependent state such as the treasure map refers to the same level.
            GameplayScreen.currentLevelNum = levelNumber;
            Level level = new Level(TestGame.Game.Services, "Content/Levels/" + levelNumber + ".txt", TestGame.Game);
            // Only a background screen is added, since the level itself has no screen, and each
            // caller pushes its own screen on top.
            TestGame.ScreenManager.AddScreen(new BackgroundScreen(), PlayerIndex.One);
            return level.Player;
        }

        static void Press(Keys key)
        {
            TestGame.Top.HandleInput(TestGame.Keys(key));
        }

        /// <summary>
        /// Moves down the top menu to the entry with the given text and selects it.
        /// </summary>
        static void Select(string entry)
        {
            // The cast fails at once if the top screen is not a menu, which points straight at the
            // wrong screen.
            MenuScreen menu = (MenuScreen)TestGame.Top;
            int index = Array.IndexOf(TestGame.Entries(menu), entry);
            // The entry text is the assert's message, so a missing entry is named in the failure.
            Assert.True(index >= 0, entry);
            // Each Down moves the selection by one; for the first entry, no moves are needed.
            while (menu.selectedEntry != index)
                menu.HandleInput(TestGame.Keys(Keys.Down));
            menu.HandleInput(TestGame.Keys(Keys.Enter));
        }

        static InputState Pad(PlayerIndex pad, Buttons button)
        {
            InputState input = new InputState();
            // Only the given pad's slot is filled, so every other pad reads as a default state
            // with nothing pressed.
            input.CurrentGamePadStates[(int)pad] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, button);
            return input;
        }

        static void Until<T>() where T : GameScreen
        {
            // The wait is capped at 300 frames, and the final assert reports which screen was on
            // top when the cap was reached.
            for (int i = 0; i < 300 && !(TestGame.Top is T); i++)
                TestGame.Frames(1);
            Assert.IsType<T>(TestGame.Top);
        }

        /// <summary>
        /// Runs frames until the loading screen has added the level, then closes any hint box.
        /// </summary>
        static void Play()
        {
            // The first wait runs until no LoadingScreen is left anywhere in the stack, capped at
            // 300 frames.
            for (int i = 0; i < 300 && TestGame.ScreenManager.GetScreens().Any(s => s is LoadingScreen); i++)
                TestGame.Frames(1);
            TestGame.Frames(5);
            // Levels can open with hint boxes stacked on top; each one is closed with Enter and
            // then given 15 frames to finish its transition.
            while (TestGame.Top is MessageBoxScreen)
            {
                Press(Keys.Enter);
                TestGame.Frames(15);
            }
            Assert.IsType<GameplayScreen>(TestGame.Top);
        }

        static Level LevelOf(GameScreen gameplay)
        {
            return (Level)typeof(GameplayScreen).GetField("level", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gameplay);
        }

        static string Message(GameScreen box)
        {
            return (string)typeof(MessageBoxScreen).GetField("message", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        static void Set(Player player, string name, float value)
        {
            // Public fields take the float through Convert.ChangeType into their own type, such as
            // int, float or bool; names without a field are int properties.
            FieldInfo field = typeof(Player).GetField(name);
            if (field != null)
                field.SetValue(player, Convert.ChangeType(value, field.FieldType));
            else
                typeof(Player).GetProperty(name).SetValue(player, (int)value);
        }

        static object Get(Player player, string name)
        {
            FieldInfo field = typeof(Player).GetField(name);
            return field != null ? field.GetValue(player) : typeof(Player).GetProperty(name).GetValue(player);
        }
    }
}
