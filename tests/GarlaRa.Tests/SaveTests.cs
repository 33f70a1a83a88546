/*
 * Tests progress saving by opening levels through GameplayScreen, moving the player onto the exit
 * tile, and running frames until the game writes its save through Engine.SaveDevice. Saved reads
 * that file back with XmlSerializer, and Save writes a prepared SaveGameDataNew so that menus and
 * levels start from known data. Restart drops every screen and both in-memory save objects while
 * leaving the file on the device. This lets a test show that a value survived only because it came
 * from disk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GarlaRa.Tests
{
    /// <summary>
    /// Saving and loading progress through the save device, and the awards kept in the save.
    /// </summary>
    public class SaveTests
    {
        [Fact]
        public void FullCopySavesAtTheExitAndContinueLoadsTheNextLevelAfterARestart()
        {
            TestGame.Do(() =>
            {
                // The full game is used because only that mode lists Continue on the main menu.
                TestGame.Reset(false);
                Player player = StartLevel(2).Player;
                player.medals = 40;
                player.money = 120;
                player.pistolLevel = 2;
                player.MaxHealth = 4;
                player.maxAmmo = 18;
                ReachExitAndLoadNext();
                // Leaving level 2 saves level 3 as the one to continue from.
                Assert.Equal(3, Saved().currentLevel);

                Restart();
                GameScreen menu = new MainMenuScreen();
                TestGame.ScreenManager.AddScreen(menu, PlayerIndex.One);
                Select(menu, "Continue");
                // Selecting Continue loads the saved level, and 120 frames give the loading screen
                // time to finish and put the level on top.
                TestGame.Frames(120);

                Assert.Equal(3, GameplayScreen.currentLevelNum);
                player = LevelOf(TestGame.Top).Player;
                Assert.Equal(new[] { 40, 120, 2, 4, 18 },
                    new[] { player.medals, player.money, player.pistolLevel, player.MaxHealth, player.maxAmmo });
                // What the world map unlocks its islands by (Industrial above 0).
                Assert.Equal(2, Engine.loadData.maxLevel);
            });
        }

        [Fact]
        public void TrialSavesBaseValuesLoadsTrialBoostsAndListsNoContinue()
        {
            TestGame.Do(() =>
            {
                TestGame.Reset();
                Player player = StartLevel(2).Player;
                player.medals = 7;
                player.pistolLevel = 4;
                player.MaxHealth = 6;
                player.maxStealthTime = 8;
                player.maxAmmo = 30;
                ReachExitAndLoadNext();

                SaveGameDataNew saved = Saved();
                // A trial save stores base values rather than the player's own. Medals stay 7 and
                // the industrial map is marked owned, but pistol level 4 is saved as 0, health 6
                // as 3, stealth 8 as 2 and ammo 30 as 12.
                Assert.Equal(new object[] { 7, 0, 3, 2f, 12, true },
                    new object[] { saved.medals, saved.pistolLevel, saved.maxHealth, saved.maxStealth, saved.maxAmmo, saved.industrialMap });
                // The next level's player read the save on the trial path.
                player = LevelOf(TestGame.Top).Player;
                // Loading in trial mode boosts those base values: pistol 0 becomes 3, health 3
                // becomes 5, stealth 2 becomes 4 and ammo 12 becomes 18.
                Assert.Equal(new object[] { 3, 5, 4f, 18 },
                    new object[] { player.pistolLevel, player.MaxHealth, player.maxStealthTime, player.maxAmmo });
                Assert.DoesNotContain("Continue", TestGame.Entries(new MainMenuScreen()));
            });
        }

        [Fact]
        public void NewGameFromTheStoryScreenDeletesTheSaveAndItsAwards()
        {
            TestGame.Do(() =>
            {
                TestGame.Reset(false);
                Save(new SaveGameDataNew() { awardKill = true });
                // The award is set both on disk and in memory, because a new game has to clear
                // both.
                Engine.saveData.awardKill = true;

                TestGame.ScreenManager.AddScreen(new StoryScreen(), PlayerIndex.One);
                // Enter on the story screen deletes the file right away, before any frame runs.
                TestGame.Top.HandleInput(TestGame.Keys(Keys.Enter));
                Assert.False(Engine.SaveDevice.FileExists(Engine.fileName));

                // Sixty frames let level 0 load, and by then the in-memory award has been reset as
                // well.
                TestGame.Frames(60);
                Assert.Equal(0, GameplayScreen.currentLevelNum);
                Assert.False(Engine.saveData.awardKill);
            });
        }

        [Fact]
        public void TheTwentyFifthKillUnlocksItsAwardOnceAndTheExitSavesIt()
        {
            TestGame.Do(() =>
            {
                TestGame.Reset();
                Level level = StartLevel(2);
                List<string> unlocked = new List<string>();
                level.Player.awards.AwardUnlocked += (sender, e) => unlocked.Add(e.Award.Name);
                // Awards are checked during frames, so 24 kills followed by two frames proves the
                // threshold is not reached early.
                level.Player.killCount = 24;
                TestGame.Frames(2);
                Assert.Empty(unlocked);

                level.Player.killCount++; // as an enemy's OnKilled counts it
                TestGame.Frames(2);
                // The 25th kill fires the unlock event exactly once.
                Assert.Equal(new[] { "25 Kills" }, unlocked);

                ReachExit(level);
                Assert.True(Saved().awardKill);
            });
        }

        [Fact]
        public void FinishingALevelUnlocksCompleteAndTheNoDeathOrNoShotAward()
        {
            TestGame.Do(() =>
            {
                // A death loses No Deaths!, and the player respawns.
                TestGame.Reset();
                Player player = StartLevel(2).Player;
                // After the death, the player is reset at the same position so the level can
                // continue to its exit.
                player.OnKilled(true);
                player.Reset(player.Position);
                ReachExit(LevelOf(TestGame.Top));
                SaveGameDataNew saved = Saved();
                Assert.Equal(new[] { true, false, true }, new[] { saved.awardComplete, saved.awardNoDeath, saved.awardNoShoot });

                // A shot loses No Shots.
                TestGame.Reset();
                player = StartLevel(2).Player;
                // A single cannon ball is enough to lose No Shots while keeping No Deaths!.
                player.FireCannonBall(0);
                ReachExit(LevelOf(TestGame.Top));
                saved = Saved();
                Assert.Equal(new[] { true, true, false }, new[] { saved.awardComplete, saved.awardNoDeath, saved.awardNoShoot });
            });
        }

        [Fact]
        public void BuyingAnUpgradeUnlocksItsAwardAndLaterSavesKeepIt()
        {
            TestGame.Do(() =>
            {
                TestGame.Reset();
                Player player = StartLevel(2).Player;
                // With 100 of each, the level 1 pistol is affordable; the first Enter opens the
                // confirmation box and the second accepts it.
                player.medals = player.steel = player.money = 100;
                TestGame.ScreenManager.AddScreen(new UpgradeScreen(player), PlayerIndex.One);
                TestGame.Top.HandleInput(TestGame.Keys(Keys.Enter));
                TestGame.Top.HandleInput(TestGame.Keys(Keys.Enter));
                Assert.Equal(1, player.pistolLevel);
                TestGame.Frames(30);
                TestGame.Top.HandleInput(TestGame.Keys(Keys.Escape));
                TestGame.Frames(60);
                // The award reaches the in-memory save data once the upgrade screen has closed,
                // before any file is written.
                Assert.True(Engine.saveData.awardUpgradeOnce);
                ReachExit(LevelOf(TestGame.Top));
                Assert.True(Saved().awardUpgradeOnce);

                // After a restart, the next save still holds it.
                Restart();
                StartLevel(4);
                ReachExit(LevelOf(TestGame.Top));
                // Restart cleared the in-memory data, so the award in this later save can only
                // have been read back from the file.
                Assert.True(Saved().awardUpgradeOnce);
            });
        }

        [Fact]
        public void MainMenuAwardsShowsEarnedAwardsBrightAndOthersDimmed()
        {
            TestGame.Do(() =>
            {
                TestGame.Reset();
                Save(new SaveGameDataNew() { awardKill = true });
                GameScreen menu = new MainMenuScreen();
                TestGame.ScreenManager.AddScreen(menu, PlayerIndex.One);
                Select(menu, "Awards");
                Assert.IsType<AwardScreen>(TestGame.Top);
                TestGame.Frames(60);

                // The award art is one colour; the 25 Kills badge is earned, No Deaths! and
                // Credits are not.
                Color[] pixels = new Color[1280 * 720];
                TestGame.Game.GraphicsDevice.GetBackBufferData(pixels);
                Assert.Equal(new Color(0xE0, 0xB0, 0x30), pixels[268 * 1280 + 423]);
                // A dimmed badge is the art colour scaled channel by channel with integer
                // division; for red, 224 times 72 divided by 255 gives 63.
                Assert.Equal(new Color(0xE0 * 72 / 255, 0xB0 * 61 / 255, 0x30 * 139 / 255), pixels[510 * 1280 + 438]);
                Assert.Equal(new Color(0xE0 * 72 / 255, 0xB0 * 61 / 255, 0x30 * 139 / 255), pixels[510 * 1280 + 918]);
            });
        }

        [Fact]
        public void MainMenuStatsShowsTheSavedKillAndDeathTotals()
        {
            TestGame.Do(() =>
            {
                TestGame.Reset();
                Save(new SaveGameDataNew() { killCount = 30, deathCount = 4 });
                GameScreen menu = new MainMenuScreen();
                TestGame.ScreenManager.AddScreen(menu, PlayerIndex.One);
                Select(menu, "Stats");
                GameScreen stats = TestGame.Top;
                Assert.IsType<StatsScreen>(stats);
                // One frame lets the stats screen read the save into its private totals.
                TestGame.Frames(1);
                Assert.Equal(new object[] { 30, 4 }, new[] { "killCount", "deathCount" }.Select(name =>
                    typeof(StatsScreen).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(stats)));
            });
        }

        /// <summary>
        /// Opens the level as the world map does and lets its transition finish.
        /// </summary>
        static Level StartLevel(int number)
        {
            // The constructor's null and true arguments open the level as the world map does, and
            // 100 frames let its transition finish before the level is read.
            TestGame.ScreenManager.AddScreen(new GameplayScreen(null, number, true), PlayerIndex.One);
            TestGame.Frames(100);
            return LevelOf(TestGame.Top);
        }

        static Level LevelOf(GameScreen screen)
        {
            return (Level)typeof(GameplayScreen).GetField("level", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
        }

        /// <summary>
        /// Puts the player on the level's exit tile and lets the level find it.
        /// </summary>
        static void ReachExit(Level level)
        {
            Point exit = (Point)typeof(Level).GetField("exit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(level);
            // The player is placed half a tile below the exit point, and three frames let the
            // level's update detect it.
            level.Player.Position = new Vector2(exit.X, exit.Y + Tile.Height / 2);
            TestGame.Frames(3);
            Assert.True(level.ReachedExit);
        }

        /// <summary>
        /// Reaches the exit and waits until the gameplay screen has built and saved the next level.
        /// </summary>
        static void ReachExitAndLoadNext()
        {
            ReachExit(LevelOf(TestGame.Top));
            // The 100 frames cover the gameplay screen saving and building the next level.
            TestGame.Frames(100);
        }

        /// <summary>
        /// What a restarted game has: no screens and no save data in memory, the save on disk.
        /// </summary>
        static void Restart()
        {
            foreach (GameScreen screen in TestGame.ScreenManager.GetScreens())
                TestGame.ScreenManager.RemoveScreen(screen);
            Engine.saveData = new SaveGameDataNew();
            Engine.loadData = new SaveGameDataNew();
        }

        /// <summary>
        /// Moves down to the menu entry and selects it.
        /// </summary>
        static void Select(GameScreen menu, string entry)
        {
            for (int i = Array.IndexOf(TestGame.Entries(menu), entry); i > 0; i--)
                menu.HandleInput(TestGame.Keys(Keys.Down));
            menu.HandleInput(TestGame.Keys(Keys.Enter));
        }

        static void Save(SaveGameDataNew data)
        {
            // The whole object is serialized the same way the game's save is read, so menus and
            // levels load it as a real save.
            Engine.SaveDevice.Save(Engine.fileName, stream => new XmlSerializer(typeof(SaveGameDataNew)).Serialize(stream, data));
        }

        static SaveGameDataNew Saved()
        {
            SaveGameDataNew data = new SaveGameDataNew();
            // The result is a fresh SaveGameDataNew, with every award false and every count zero,
            // unless the load callback runs and replaces it.
            Engine.SaveDevice.Load(Engine.fileName, stream => data = (SaveGameDataNew)new XmlSerializer(typeof(SaveGameDataNew)).Deserialize(stream));
            return data;
        }
    }
}
