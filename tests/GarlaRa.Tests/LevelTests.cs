using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GarlaRa.Tests
{
    /// <summary>
    /// Levels built from the real maps and played through Level.Update. Player.GetInput polls
    /// Keyboard.GetState and GamePad.GetState itself, so keys are held in MonoGame's own key list
    /// and buttons on an SDL virtual game controller, the devices those calls read.
    /// </summary>
    public class LevelTests
    {
        static TimeSpan total;
        static Level built;
        static SpriteBatch spriteBatch;

        /// <summary>
        /// Builds level n from its map file the way GameplayScreen does, after letting go of the
        /// level built before; in co-op with Player2 too.
        /// </summary>
        static Level Build(int n, bool coop = false)
        {
            if (built != null)
                built.Dispose();
            TestGame.Reset();
            GameplayScreen.IsCoop = coop;
            GameplayScreen.currentLevelNum = n;
            built = new Level(TestGame.Game.Services, "Content/Levels/" + n + ".txt", TestGame.Game);
            return built;
        }

        /// <summary>
        /// Updates and draws the level for the given number of 1/60 s frames.
        /// </summary>
        static void Run(Level level, int frames)
        {
            if (spriteBatch == null)
                spriteBatch = new SpriteBatch(TestGame.Game.GraphicsDevice);
            for (int i = 0; i < frames; i++)
            {
                total += TimeSpan.FromTicks(166667);
                GameTime gameTime = new GameTime(total, TimeSpan.FromTicks(166667));
                level.Update(gameTime);
                level.Draw(gameTime, spriteBatch);
            }
        }

        /// <summary>
        /// A feet position just above the floor of map cell (x, y), so that the player drops onto
        /// the tile below as from a jump, platforms included.
        /// </summary>
        static Vector2 Cell(int x, int y)
        {
            return new Vector2(x * Tile.Width + Tile.Width / 2, (y + 1) * Tile.Height - 12);
        }

        /// <summary>
        /// The cell of the first c in map n.
        /// </summary>
        static Point Find(int n, char c)
        {
            string[] lines = File.ReadAllLines("Content/Levels/" + n + ".txt");
            int y = Array.FindIndex(lines, l => l.Contains(c));
            return new Point(lines[y].IndexOf(c), y);
        }

        /// <summary>
        /// Holds exactly these keys down, as the game window would report them.
        /// </summary>
        static void Hold(params Keys[] keys)
        {
            FieldInfo field = typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static);
            List<Keys> down = (List<Keys>)field.GetValue(null);
            down.Clear();
            down.AddRange(keys);
        }

        /// <summary>
        /// Runs the body on the game's thread, and lets go of every key afterwards.
        /// </summary>
        static void Play(Action body)
        {
            TestGame.Do(() =>
            {
                try
                {
                    body();
                }
                finally
                {
                    Hold();
                }
            });
        }

        const string Sdl = "libSDL2-2.0.so.0";
        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);
        [DllImport(Sdl)] static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_JoystickGetDeviceInstanceID(int deviceIndex);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickFromInstanceID(int instanceId);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(Sdl)] static extern void SDL_GameControllerUpdate();
        [DllImport(Sdl)] static extern void SDL_FlushEvents(uint minType, uint maxType);

        /// <summary>
        /// SDL's virtual game controller lays out its buttons in this order; the right trigger is
        /// axis 5.
        /// </summary>
        static readonly Buttons[] padButtons = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton,
            Buttons.Start, Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight };

        static IntPtr pad;

        /// <summary>
        /// Plugs a virtual game controller in as the first pad for the body, then unplugs it.
        /// </summary>
        static void WithPad(Action body)
        {
            // Type 1 is SDL_JOYSTICK_TYPE_GAMECONTROLLER: 6 axes, 15 buttons, no hats.
            int index = SDL_JoystickAttachVirtual(1, 6, 15, 0);
            int id = SDL_JoystickGetDeviceInstanceID(index);
            typeof(GamePad).GetMethod("AddDevice", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { index });
            pad = SDL_JoystickFromInstanceID(id);
            try
            {
                body();
            }
            finally
            {
                typeof(GamePad).GetMethod("RemoveDevice", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { id });
                SDL_JoystickDetachVirtual(index);
                // The game never saw the pad's own device events; none are left for it to see.
                SDL_FlushEvents(0x600, 0x6FF);
                // Nor do the screens remember the pad, or the next level would pause for it as
                // for a pad pulled out.
                InputState input = (InputState)typeof(ScreenManager).GetField("input", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(TestGame.ScreenManager);
                Array.Clear(input.GamePadWasConnected);
            }
        }

        /// <summary>
        /// Holds exactly these buttons down on the virtual pad.
        /// </summary>
        static void Press(params Buttons[] buttons)
        {
            for (int i = 0; i < padButtons.Length; i++)
                SDL_JoystickSetVirtualButton(pad, i, (byte)(buttons.Contains(padButtons[i]) ? 1 : 0));
            SDL_JoystickSetVirtualAxis(pad, 4, short.MinValue);
            SDL_JoystickSetVirtualAxis(pad, 5, buttons.Contains(Buttons.RightTrigger) ? short.MaxValue : short.MinValue);
            SDL_GameControllerUpdate();
        }

        [Fact]
        public void EveryMapLoadsPlaysAndEndsAtItsExitUnlessTheBossLives()
        {
            int[] bossLevels = { 3, 6, 9, 12, 15, 19 };
            Play(() =>
            {
                for (int n = 0; n <= 19; n++)
                {
                    Level level = Build(n);
                    Run(level, 30);
                    Assert.True(level.Player.IsAlive && level.Player.IsOnGround, "start of level " + n);

                    Point exit = Find(n, 'X');
                    level.Player.Position = Cell(exit.X, exit.Y);
                    Run(level, 30);
                    Assert.True(level.ReachedExit != bossLevels.Contains(n), "exit of level " + n);
                }
            });
        }

        [Fact]
        public void KeysWalkJumpAndClimbWhileTilesHoldThePlayer()
        {
            Play(() =>
            {
                Level level = Build(0);
                Player player = level.Player;
                Run(level, 10);

                // Right walks the player into the dip at column 9, whose far wall stops it.
                Hold(Keys.Right);
                Run(level, 60);
                Assert.True(player.IsOnGround);
                Assert.Equal(new Vector2(10 * Tile.Width - player.BoundingRectangle.Width / 2, 16 * Tile.Height), player.Position);

                // Space jumps it out onto the higher floor beyond.
                Hold(Keys.Right, Keys.Space);
                Run(level, 10);
                Assert.False(player.IsOnGround);
                Hold(Keys.Right);
                Run(level, 30);
                Assert.True(player.IsOnGround && player.Position.X > 11 * Tile.Width);
                Assert.Equal(14 * Tile.Height, player.Position.Y);

                // Up climbs the ladder at column 28 to stand on its top; Down climbs back down.
                player.Position = Cell(28, 13);
                Hold();
                Run(level, 10);
                Hold(Keys.Up);
                Run(level, 20);
                Assert.True(player.Position.Y < 13 * Tile.Height && !player.IsOnGround);
                Run(level, 60);
                Hold();
                Run(level, 10);
                Assert.True(player.IsOnGround);
                Assert.Equal(10 * Tile.Height, player.Position.Y);
                Hold(Keys.Down);
                Run(level, 40);
                Assert.Equal(14 * Tile.Height, player.Position.Y);
            });
        }

        /// <summary>
        /// Pulls or presses on the virtual pad for one frame and lets go the next.
        /// </summary>
        static void Tap(Level level, Buttons button)
        {
            Press(button);
            Run(level, 1);
            Press();
            Run(level, 1);
        }

        [Fact]
        public void PadFiresPistolAndShotgunByTheirUpgradeLevels()
        {
            Play(() =>
            {
                Level level = Build(0);
                Player player = level.Player;
                Cop cop = level.cop[0];
                Run(level, 10);
                WithPad(() =>
                {
                    // A pistol round costs one; at level 0 it wounds the two-hit cop, at level 2
                    // it kills it.
                    player.Position = cop.Position + new Vector2(200, -12);
                    Run(level, 5);
                    Tap(level, Buttons.RightTrigger);
                    Run(level, 20);
                    Assert.Equal(11, player.currentAmmo);
                    Assert.Equal(1, cop.CurrentHealth);
                    player.pistolLevel = 2;
                    player.Position = cop.Position + new Vector2(200, -12);
                    Run(level, 5);
                    Tap(level, Buttons.RightTrigger);
                    Run(level, 20);
                    Assert.False(cop.IsAlive);

                    // The right shoulder switches to the shotgun, whose volley costs 3, 3, 4 and 2
                    // at levels 0 to 3; short of that it only clicks.
                    Tap(level, Buttons.RightShoulder);
                    int[] costs = { 3, 3, 4, 2 };
                    for (int upgrade = 0; upgrade < 4; upgrade++)
                    {
                        player.shotgunLevel = upgrade;
                        player.currentAmmo = 12;
                        Tap(level, Buttons.RightTrigger);
                        Assert.Equal(12 - costs[upgrade], player.currentAmmo);
                    }
                    player.shotgunLevel = 2;
                    player.currentAmmo = 3;
                    Tap(level, Buttons.RightTrigger);
                    Assert.Equal(3, player.currentAmmo);

                    // It switches back to the pistol.
                    Tap(level, Buttons.RightShoulder);
                    Tap(level, Buttons.RightTrigger);
                    Assert.Equal(2, player.currentAmmo);
                });
            });
        }

        [Fact]
        public void PadStealthHidesMeleeKillsAndShoulderCyclesUnlockedItems()
        {
            Play(() =>
            {
                Level level = Build(0);
                Player player = level.Player;
                Cop cop = level.cop[0];
                // Stealth starts empty and recharges.
                Run(level, 120);
                WithPad(() =>
                {
                    // Y hides the player: the cop's touch does no harm. X cuts the cop down.
                    player.Position = cop.Position + new Vector2(30, -12);
                    Tap(level, Buttons.Y);
                    Assert.True(player.isStealth);
                    Run(level, 5);
                    Assert.Equal(player.MaxHealth, player.CurrentHealth);
                    Tap(level, Buttons.X);
                    Assert.True(player.isAttacking);
                    Assert.False(cop.IsAlive);
                    // Stealth runs out by itself.
                    Run(level, 60);
                    Assert.False(player.isStealth);

                    // The left shoulder does nothing with no item unlocked, and cycles through
                    // the unlocked ones.
                    Tap(level, Buttons.LeftShoulder);
                    Assert.Equal(CurrentItem.None, player.currentItem);
                    player.itemsUnlocked = 4;
                    foreach (CurrentItem item in new[] { CurrentItem.WaterBreather, CurrentItem.SnowCleats, CurrentItem.DoubleJump, CurrentItem.CashBot, CurrentItem.WaterBreather })
                    {
                        Tap(level, Buttons.LeftShoulder);
                        Assert.Equal(item, player.currentItem);
                    }
                });
            });
        }

        [Fact]
        public void ItemsLetThePlayerBreatheGripTheIceAndJumpTwice()
        {
            Play(() =>
            {
                // Under water the player drowns after 8 seconds, unless it has the water
                // breather. (The pool's climber, whose touch would kill first, is taken away.)
                Level level = Build(14);
                Player player = level.Player;
                level.climber.Clear();
                player.Position = Cell(10, 13);
                player.currentItem = CurrentItem.WaterBreather;
                Run(level, 510);
                Assert.True(player.IsAlive && player.isInWater);
                player.currentItem = CurrentItem.None;
                Run(level, 510);
                Assert.False(player.IsAlive);

                // A step onto the ice slides the player on, unless it wears the snow cleats.
                level = Build(4);
                player = level.Player;
                float[] slides = new float[2];
                foreach (CurrentItem item in new[] { CurrentItem.SnowCleats, CurrentItem.None })
                {
                    player.currentItem = item;
                    player.Position = Cell(8, 12);
                    Run(level, 20);
                    Hold(Keys.Right);
                    Run(level, 5);
                    Hold();
                    float x = player.Position.X;
                    Run(level, 10);
                    slides[item == CurrentItem.None ? 1 : 0] = player.Position.X - x;
                }
                Assert.True(slides[0] < Tile.Width / 4 && slides[1] > Tile.Width * 3 / 4);

                // A second Space in the air jumps again only with the double jump.
                level = Build(0);
                player = level.Player;
                float[] tops = new float[2];
                foreach (CurrentItem item in new[] { CurrentItem.None, CurrentItem.DoubleJump })
                {
                    player.currentItem = item;
                    Run(level, 30);
                    float top = player.Position.Y;
                    foreach (Keys[] keys in new[] { new[] { Keys.Space }, new Keys[0], new[] { Keys.Space } })
                    {
                        Hold(keys);
                        for (int i = 0; i < padButtons.Length; i++)
                        {
                            Run(level, 1);
                            top = Math.Min(top, player.Position.Y);
                        }
                    }
                    Hold();
                    tops[(int)item / 3] = top;
                }
                Assert.True(tops[1] < tops[0] - Tile.Height);
            });
        }

        [Fact]
        public void ArtifactsPayMoneyAndTheCashBotDoublesAJunkPile()
        {
            Play(() =>
            {
                Level level = Build(0);
                Player player = level.Player;
                Point artifact = Find(0, 'I');
                player.Position = Cell(artifact.X, artifact.Y);
                Run(level, 20);
                Assert.Equal(100, player.money);
                Assert.Empty(level.artifacts);

                // A junk pile like those the boss levels drop, taken with the cash bot on; ammo
                // stops at the maximum.
                player.currentItem = CurrentItem.CashBot;
                player.currentAmmo = 10;
                level.items.Add(new Item(level, player.Position - new Vector2(0, 40), 1, 2, 3, 4));
                Run(level, 1);
                Assert.Empty(level.items);
                Assert.Equal(new[] { 12, 2, 4, 6, 108 }, new[] { player.currentAmmo, player.medals, player.steel, player.platinum, player.money });

                // A pile is taken where it is drawn, centred on its position: this 32-pixel one
                // reaches 6 pixels into the player's right side.
                Rectangle body = player.BoundingRectangle;
                level.items.Add(new Item(level, new Vector2(body.Right + 10, body.Center.Y), 0, 0, 0, 0));
                Run(level, 1);
                Assert.Empty(level.items);
            });
        }

        [Fact]
        public void BothPlayersTouchingTheShadowBossAreHurt()
        {
            Play(() =>
            {
                Level level = Build(19, coop: true);
                Boss6 boss = level.boss6.Single();
                level.Player.Position = level.Player2.Position = boss.Position;
                int health = level.Player.CurrentHealth;
                int health2 = level.Player2.CurrentHealth;
                Run(level, 1);
                Assert.Equal(health - boss.ContactDamage, level.Player.CurrentHealth);
                Assert.Equal(health2 - boss.ContactDamage, level.Player2.CurrentHealth);
            });
        }

        [Fact]
        public void ALevelBuildsWhenTheSaveCannotBeRead()
        {
            Play(() =>
            {
                TestGame.Reset();
                // A save device whose selection has not completed cannot say whether a save
                // exists; the player queues the start screen and the level is built.
                Engine.SaveDevice = new EasyStorage.SharedSaveDevice("Tests");
                GameplayScreen.IsCoop = false;
                GameplayScreen.currentLevelNum = 1;
                Level level = new Level(TestGame.Game.Services, "Content/Levels/1.txt", TestGame.Game);
                Assert.IsType<PressStartScreen>(level.ScreenManager.GetScreens().Single());
                Run(level, 30);
                Assert.True(level.Player.IsAlive && level.Player.IsOnGround);
                level.Dispose();
            });
        }

        [Fact]
        public void BossLevelExitOpensOnceTheBossIsDeadAndItsItemIsTaken()
        {
            Play(() =>
            {
                Level level = Build(3);
                Player player = level.Player;
                Point exit = Find(3, 'X');
                player.Position = Cell(exit.X, exit.Y);
                Run(level, 30);
                Assert.False(level.ReachedExit);

                // The dead boss drops its item, which falls to the floor; the exit still waits.
                level.boss1[0].OnKilled();
                Run(level, 240);
                Assert.False(level.ReachedExit);
                SpecialItem drop = Assert.Single(level.specialItems);

                player.Position = new Vector2(drop.Position.X, player.Position.Y - 12);
                Run(level, 30);
                Assert.Empty(level.specialItems);
                Assert.Equal(1, player.itemsUnlocked);
                player.Position = Cell(exit.X, exit.Y);
                Run(level, 30);
                Assert.True(level.ReachedExit);
            });
        }

        /// <summary>
        /// The level a gameplay screen plays.
        /// </summary>
        static Level LevelOf(GameplayScreen screen)
        {
            return (Level)typeof(GameplayScreen).GetField("level", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
        }

        /// <summary>
        /// Runs frames until the top screen is of type T.
        /// </summary>
        static T FramesUntil<T>() where T : GameScreen
        {
            for (int i = 0; i < 600 && !(TestGame.Top is T); i++)
                TestGame.Frames(1);
            return Assert.IsType<T>(TestGame.Top);
        }

        [Fact]
        public void TrialGameStoryTutorialJunkPileThenTheExitLoadsTheNextLevel()
        {
            Play(() =>
            {
                TestGame.Reset();
                TestGame.ScreenManager.AddScreen(new BackgroundScreen(), null);
                TestGame.ScreenManager.AddScreen(new MainMenuScreen(), null);
                TestGame.Frames(30);
                TestGame.Top.HandleInput(TestGame.Keys(Keys.Enter));
                FramesUntil<StoryScreen>().HandleInput(TestGame.Keys(Keys.Enter));

                // The tutorial opens with its hint box; Enter closes it.
                FramesUntil<MessageBoxScreen>();
                GameplayScreen screen = TestGame.ScreenManager.GetScreens().OfType<GameplayScreen>().Single();
                Assert.Equal(0, GameplayScreen.currentLevelNum);
                TestGame.Top.HandleInput(TestGame.Keys(Keys.Enter));
                FramesUntil<GameplayScreen>();
                Level level = LevelOf(screen);
                Player player = level.Player;

                // Walking right and jumping out of the dip picks up the tutorial's junk pile.
                player.currentAmmo = 2;
                Hold(Keys.Right);
                TestGame.Frames(60);
                Hold(Keys.Right, Keys.Space);
                TestGame.Frames(10);
                Hold(Keys.Right);
                TestGame.Frames(30);
                Hold();
                Assert.Equal(new[] { 8, 1, 1, 5 }, new[] { player.currentAmmo, player.medals, player.steel, player.money });

                // At the exit the level ends and, after the win overlay, the next one loads.
                Point exit = Find(0, 'X');
                player.Position = Cell(exit.X, exit.Y);
                TestGame.Frames(30);
                Assert.True(level.ReachedExit);
                TestGame.Frames(90);
                Assert.Equal(1, GameplayScreen.currentLevelNum);
                Assert.NotSame(level, LevelOf(screen));
                Assert.False(LevelOf(screen).ReachedExit);
                Assert.True(LevelOf(screen).Player.IsAlive);
            });
        }

        /// <summary>
        /// Starts level n through the loading screen the way the world map does, with no trial.
        /// </summary>
        static Level Load(int n)
        {
            TestGame.Reset(false);
            LoadingScreen.Load(TestGame.ScreenManager, true, PlayerIndex.One, new GameplayScreen(null, n, true));
            return LevelOf(FramesUntil<GameplayScreen>());
        }

        /// <summary>
        /// The parts of an enemy that harm a player they touch, as Level.UpdateEnemies tests them:
        /// Boss1's smash and clamp, Boss3's left and right, the reach of a Hammerbot, Monster or
        /// Tiki while it attacks, and the body of every other enemy and boss.
        /// </summary>
        static Rectangle[] Reach(object enemy)
        {
            switch (enemy)
            {
                case Boss1 boss1:
                    return new[] { boss1.SmashRectangle, boss1.ClampRectangle };
                case Boss2 boss2:
                    return new[] { boss2.BoundingRectangle };
                case Boss3 boss3:
                    return new[] { boss3.LeftRectangle, boss3.RightRectangle };
                case Hammerbot hammerbot when hammerbot.isAttacking:
                    return new[] { hammerbot.BoundingRectangle, hammerbot.MeleeRectangle };
                case Monster monster when monster.isAttacking:
                    return new[] { monster.BoundingRectangle, monster.MeleeRectangle };
                case Tiki tiki when tiki.isAttacking:
                    return new[] { tiki.BoundingRectangle, tiki.MeleeRectangle };
            }
            return new[] { (Rectangle)enemy.GetType().GetProperty("BoundingRectangle").GetValue(enemy) };
        }

        /// <summary>
        /// Plays the screens for the given number of frames with nothing pressed, closing any
        /// hint box, and gives the enemies (every list of the level whose items have IsAlive)
        /// that touched the living player.
        /// </summary>
        static List<string> Touches(Level level, int frames)
        {
            List<string> touched = new List<string>();
            FieldInfo[] lists = typeof(Level).GetFields().Where(f => f.FieldType.IsGenericType && f.FieldType.GetGenericArguments()[0].GetProperty("IsAlive") != null).ToArray();
            for (int i = 0; i < frames; i++)
            {
                TestGame.Frames(1, i % 15 == 14);
                if (TestGame.Top is MessageBoxScreen)
                    TestGame.Top.HandleInput(TestGame.Keys(Keys.Enter));
                foreach (FieldInfo field in lists)
                {
                    foreach (object enemy in (System.Collections.IList)field.GetValue(level))
                    {
                        Type type = enemy.GetType();
                        if ((bool)type.GetProperty("IsAlive").GetValue(enemy) && level.Player.IsAlive
                            && Reach(enemy).Any(reach => reach.Intersects(level.Player.BoundingRectangle)))
                            touched.Add(type.Name + " at " + i / 60 + " s");
                    }
                }
            }
            return touched;
        }

        [Fact]
        public void NoEnemyReachesAPlayerStandingAtTheStartOrRespawnedAtACheckpoint()
        {
            Play(() =>
            {
                for (int n = 0; n <= 19; n++)
                {
                    Level level = Load(n);
                    // On these maps a shooter stops near the start or checkpoint: out of its view,
                    // the standing player keeps every life.
                    bool outOfView = n == 1 || n == 2 || n == 13 || n == 17;
                    int lives = level.Player.currentLives;
                    List<string> touched = Touches(level, 1800);
                    Assert.True(touched.Count == 0, "start of level " + n + ": " + string.Join(", ", touched.Distinct()));
                    Assert.True(!outOfView || level.Player.currentLives == lives, "lives lost at the start of level " + n);

                    string[] lines = File.ReadAllLines("Content/Levels/" + n + ".txt");
                    for (int y = 0; y < lines.Length; y++)
                    {
                        for (int x = lines[y].IndexOf('*'); x >= 0; x = lines[y].IndexOf('*', x + 1))
                        {
                            // Touching the checkpoint, then dying, brings the player back there.
                            while (!level.Player.IsAlive)
                                TestGame.Frames(1, false);
                            level.Player.Position = Cell(x, y);
                            TestGame.Frames(10);
                            Assert.Equal(new Vector2(x, y), level.checkpointTile);
                            level.Player.OnKilled(false);
                            while (!level.Player.IsAlive)
                                TestGame.Frames(1, false);
                            lives = level.Player.currentLives;
                            touched = Touches(level, 1800);
                            Assert.True(touched.Count == 0, "checkpoint " + x + "," + y + " of level " + n + ": " + string.Join(", ", touched.Distinct()));
                            Assert.True(!outOfView || level.Player.currentLives == lives, "lives lost at checkpoint " + x + "," + y + " of level " + n);
                        }
                    }
                }
            });
        }

        [Fact]
        public void PadXOnTheSignsOfLevelsOneAndFourOpensTheirHints()
        {
            Play(() => WithPad(() =>
            {
                foreach ((int n, int x, int y, string hint) in new[] { (1, 93, 21, "breathe"), (1, 162, 20, "secret access"), (4, 70, 11, "ICE CLEATS") })
                {
                    Level level = Load(n);
                    level.Player.Position = Cell(x, y - 1);
                    TestGame.Frames(30);
                    Press(Buttons.X);
                    TestGame.Frames(1);
                    Press();
                    MessageBoxScreen box = Assert.IsType<MessageBoxScreen>(TestGame.Top);
                    Assert.Contains(hint, (string)typeof(MessageBoxScreen).GetField("message", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                }
            }));
        }

        [Fact]
        public void CheckpointThenDeathsInAPitAndToAnEnemyRespawnThereAfterFiveSeconds()
        {
            Play(() =>
            {
                TestGame.Reset();
                LoadingScreen.Load(TestGame.ScreenManager, true, PlayerIndex.One, new GameplayScreen(null, 0, true));
                FramesUntil<MessageBoxScreen>().HandleInput(TestGame.Keys(Keys.Enter));
                GameplayScreen screen = FramesUntil<GameplayScreen>();
                Level level = LevelOf(screen);
                Player player = level.Player;

                // Touching the checkpoint makes it the respawn point.
                Point checkpoint = Find(0, '*');
                player.Position = Cell(checkpoint.X, checkpoint.Y);
                TestGame.Frames(30);
                Assert.Equal(new Vector2(checkpoint.X, checkpoint.Y), level.checkpointTile);

                // Falling below the map kills; five seconds later the player is back.
                player.Position = new Vector2(player.Position.X, (level.Height + 3) * Tile.Height);
                TestGame.Frames(1);
                Assert.False(player.IsAlive);
                Assert.Equal(9, player.currentLives);
                TestGame.Frames(295);
                Assert.False(player.IsAlive);
                TestGame.Frames(30);
                Assert.True(player.IsAlive && player.IsOnGround);
                Assert.Equal(5 * Tile.Height, player.Position.Y);
                Assert.InRange(player.Position.X, checkpoint.X * Tile.Width - Tile.Width, checkpoint.X * Tile.Width + Tile.Width);

                // A cop's touch takes health and kills at none.
                player.Position = level.cop[0].Position;
                player.CurrentHealth = 1;
                TestGame.Frames(2);
                Assert.False(player.IsAlive);
                Assert.Equal(8, player.currentLives);
                TestGame.Frames(330);
                Assert.True(player.IsAlive);
                Assert.Equal(player.MaxHealth, player.CurrentHealth);
            });
        }
    }
}
