using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GarlaRa.Tests
{
    /// <summary>
    /// Snowplow, Lavaman, Apple and Boss4 on their own maps, played through Level.Update, with
    /// the players' bullets and sword tested by Player's and Level's own code.
    /// </summary>
    public class EnemyTests
    {
        static TimeSpan total;
        static SpriteBatch spriteBatch;

        /// <summary>
        /// Builds level n from its map file the way GameplayScreen does, one player (two in co-op),
        /// no keys down.
        /// </summary>
        static Level Build(int n, bool coop = false)
        {
            TestGame.Reset();
            ((List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            GameplayScreen.IsCoop = coop;
            GameplayScreen.currentLevelNum = n;
            return new Level(TestGame.Game.Services, "Content/Levels/" + n + ".txt", TestGame.Game);
        }

        /// <summary>
        /// Updates the level for the given number of 1/60 s frames, then draws it once, which
        /// also scrolls the camera to player one (bullets die outside the camera's view).
        /// </summary>
        static void Run(Level level, int frames)
        {
            GameTime gameTime = new GameTime(total, TimeSpan.FromTicks(166667));
            for (int i = 0; i < frames; i++)
            {
                total += TimeSpan.FromTicks(166667);
                gameTime = new GameTime(total, TimeSpan.FromTicks(166667));
                level.Update(gameTime);
            }
            spriteBatch = spriteBatch ?? new SpriteBatch(TestGame.Game.GraphicsDevice);
            level.Draw(gameTime, spriteBatch);
        }

        /// <summary>
        /// Puts one of player one's bullets on the point and lets the player's bullet code test it.
        /// </summary>
        static void Shoot(Level level, Point at)
        {
            GameObject ball = ((GameObject[])typeof(Player).GetField("cannonBalls", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(level.Player))[0];
            ball.alive = true;
            ball.velocity = Vector2.Zero;
            ball.position = new Vector2(at.X, at.Y);
            level.Player.UpdateCannonBalls();
        }

        [Fact]
        public void ViewConesSeeAPlayerJustAheadAfterALongPatrolAndFacingLeft()
        {
            TestGame.Do(() =>
            {
                // The sniperbot starts facing left with the floor in its view, which clips it; a
                // player close ahead of it is seen.
                Level level = Build(1);
                Sniperbot sniperbot = level.sniperbot.Single();
                level.Player.Position = new Vector2(sniperbot.Position.X - 150, sniperbot.Position.Y);
                Run(level, 1);
                Assert.True(sniperbot.iSeeYou);

                // The tiki walks left to the wall in cell 9, turns and walks twelve cells of floor
                // back, while the player stands out of sight on the bridge; then it sees him ahead.
                level = Build(10);
                level.pygmy.Clear();
                Tiki tiki = level.tiki.Single();
                level.Player.Position = new Vector2(17 * 64 + 32, 8 * 48);
                Run(level, 500);
                Assert.True(tiki.Position.X > 20 * 64);
                level.Player.Position = new Vector2(tiki.Position.X + 150, tiki.Position.Y);
                Run(level, 1);
                Assert.True(tiki.iSeeYou);

                // The snorkel likewise, from the glass wall in cell 9 ten cells back.
                level = Build(16);
                Snorkel snorkel = level.snorkel.Single();
                Run(level, 500);
                Assert.True(snorkel.Position.X > 18 * 64);
                level.Player.Position = new Vector2(snorkel.Position.X + 150, snorkel.Position.Y);
                Run(level, 1);
                Assert.True(snorkel.iSeeYou);
            });
        }

        [Fact]
        public void AWaitingWrenchbotHoldsStillWhileItSeesThePlayer()
        {
            TestGame.Do(() =>
            {
                // It walks left to the block in cell 14 and waits; the player, alone, stands in
                // its view beyond the block, and it keeps waiting instead of turning after 1 s.
                Level level = Build(1);
                level.sniperbot.Clear();
                Wrenchbot wrenchbot = level.wrenchbot.Single();
                Run(level, 30);
                level.Player.Position = new Vector2(12 * 64 + 32, wrenchbot.Position.Y);
                float x = wrenchbot.Position.X;
                Run(level, 120);
                Assert.Equal(x, wrenchbot.Position.X);
                Assert.True(wrenchbot.iSeeYou);
            });
        }

        [Fact]
        public void SnowplowPatrolsTurnsAtTheWallAndChargesAPlayerItSees()
        {
            TestGame.Do(() =>
            {
                Level level = Build(4);
                level.monster.Clear();
                Snowplow snowplow = level.snowplow.Single();
                // Behind the plow, which starts facing left, it is not seen.
                level.Player.Position = new Vector2(28 * 64 + 32, 624);
                float x = snowplow.Position.X;
                Run(level, 30);
                Assert.Equal(x - 64, snowplow.Position.X, 0);

                // It drives to the block at column 5, waits there 1 s and turns back.
                Run(level, 480);
                Assert.InRange(snowplow.Position.X, 6 * 64, 6 * 64 + 32);
                Run(level, 150);
                Assert.InRange(snowplow.Position.X, 620, 680);

                // In sight ahead of it, the plow charges at four times that speed into the player.
                level.Player.Position = new Vector2(snowplow.Position.X + 300, 624);
                int health = level.Player.CurrentHealth;
                x = snowplow.Position.X;
                Run(level, 1);
                Assert.Equal(x + 512f / 60, snowplow.Position.X, 1);
                Run(level, 60);
                Assert.True(level.Player.CurrentHealth < health || !level.Player.IsAlive);
            });
        }

        [Fact]
        public void SnowplowDiesToTheSwordAndToBulletsAndDropsItems()
        {
            TestGame.Do(() =>
            {
                Level level = Build(4);
                level.monster.Clear();
                Snowplow snowplow = level.snowplow.Single();

                // The plow stands in the sword's reach on the player's left, not touching him.
                level.Player.Position = new Vector2(snowplow.Position.X + 64, 624);
                level.Player.isAttacking = true;
                level.Player.AttackTime = 0.33f;
                Run(level, 1);
                Assert.False(snowplow.IsAlive);
                Assert.Equal(1, level.Player.killCount);

                // Bullets wear its 5 health down; most kills drop an Item where it died.
                Vector2 at = snowplow.Position;
                int items = level.items.Count;
                for (int i = 0; i < 20; i++)
                {
                    snowplow = new Snowplow(level, at, "Snowplow", 1);
                    level.snowplow.Add(snowplow);
                    for (int shot = 0; shot < 5 && snowplow.IsAlive; shot++)
                        Shoot(level, snowplow.BoundingRectangle.Center);
                    Assert.False(snowplow.IsAlive);
                }
                Assert.True(level.items.Count > items);
                Assert.All(level.items, item => Assert.InRange(item.BoundingRectangle.Center.X, at.X - 64, at.X + 64));
            });
        }

        [Fact]
        public void LavamanPatrolsKillsOnTouchAndNothingHurtsIt()
        {
            TestGame.Do(() =>
            {
                Level level = Build(7);
                level.minecart.Clear();
                level.gasmask.Clear();
                Lavaman lavaman = level.lavaman.Single();

                // Bullets and the sword pass through it.
                level.Player.Position = new Vector2(lavaman.Position.X + 64, 624);
                level.Player.isAttacking = true;
                level.Player.AttackTime = 0.33f;
                Run(level, 1);
                for (int shot = 0; shot < 20; shot++)
                    Shoot(level, lavaman.BoundingRectangle.Center);
                Assert.True(lavaman.IsAlive);

                // It walks from cell 29 to the mine cart in cell 26, waits, and back to the map's
                // right edge.
                level.Player.Position = new Vector2(20 * 64, 624);
                Run(level, 100);
                Assert.InRange(lavaman.Position.X, 27 * 64, 28 * 64);
                Run(level, 200);
                Assert.InRange(lavaman.Position.X, 31 * 64, 32 * 64);

                // Walking back it runs into the player, who dies of the touch.
                level.Player.Position = new Vector2(30 * 64 - 20, 624);
                Run(level, 60);
                Assert.False(level.Player.IsAlive);
            });
        }

        [Fact]
        public void AppleFallsKillsAndComesBackAtItsSpawnPointAfterItsTimer()
        {
            TestGame.Do(() =>
            {
                Level level = Build(17);
                level.collector.Clear();
                level.flybot.Clear();
                level.trashbot.Clear();
                Apple apple = ((List<Apple>)typeof(Level).GetField("apples", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(level)).Single();
                Rectangle spawn = apple.BoundingRectangle;

                // It falls from its cell in the sky onto the player standing below it.
                level.Player.Position = new Vector2(spawn.Center.X, 624);
                Run(level, 30);
                Assert.True(apple.BoundingRectangle.Y > spawn.Y + 50);
                for (int i = 0; i < 120 && level.Player.IsAlive; i++)
                    Run(level, 1);
                Assert.False(level.Player.IsAlive);
                Assert.False(apple.isAlive);
                Assert.Equal(spawn, apple.BoundingRectangle);

                // Back in play, the player waits out the apple's 3 s timer before it falls again.
                level.StartNewLife();
                Run(level, 170);
                Assert.False(apple.isAlive);
                Assert.Equal(spawn, apple.BoundingRectangle);
                Run(level, 20);
                Assert.True(apple.isAlive);
                Assert.True(apple.BoundingRectangle.Y > spawn.Y);
            });
        }

        [Fact]
        public void Boss4DiesToBulletsOnItsGasAndItsCashBotOpensTheExit()
        {
            TestGame.Do(() =>
            {
                Level level = Build(12);
                Boss4 boss = level.boss4.Single();
                Vector2 exit = new Vector2(33 * 64 + 32, 768);
                int minions = level.monkee.Count + level.pygmy.Count + level.tiki.Count;

                // While the boss lives the exit stays shut.
                level.Player.Position = exit;
                Run(level, 10);
                Assert.False(level.ReachedExit);

                // Its head soaks up bullets; its gas takes them and flashes red.
                level.Player.Position = new Vector2(boss.BoundingRectangle.Left - 200, 768);
                Run(level, 1);
                Shoot(level, boss.HeadRectangle.Center);
                Assert.Equal(75, boss.CurrentHealth);
                Shoot(level, boss.GasRectangle.Center);
                Assert.Equal(74, boss.CurrentHealth);
                Assert.Equal(boss.redTimerMax, boss.redTimer);
                for (int shot = 0; shot < 74; shot++)
                    Shoot(level, boss.GasRectangle.Center);
                Assert.False(boss.IsAlive);

                // The Cash Bot falls to the floor, no more minions come, and the exit still waits.
                SpecialItem cashBot = level.specialItems.Single();
                Assert.Equal("Gui/cashBot", cashBot.texture.Name);
                level.Player.Position = exit;
                Run(level, 660);
                Assert.InRange(cashBot.Position.Y, 768, 774);
                Assert.Equal(minions, level.monkee.Count + level.pygmy.Count + level.tiki.Count);
                Assert.False(level.ReachedExit);

                // Picking it up opens the exit.
                level.Player.Position = cashBot.Position;
                Run(level, 1);
                Assert.Empty(level.specialItems);
                level.Player.Position = exit;
                Run(level, 10);
                Assert.True(level.ReachedExit);
            });
        }

        [Fact]
        public void EnemiesStillSeeAheadAfterWalkingAndTurningButNotBehind()
        {
            TestGame.Do(() =>
            {
                // The eskimo turns at the block on its left and walks seven columns along the
                // floor, which lies in its view all the way, and still sees a player ahead.
                Level level = Build(5);
                level.snowplow.Clear();
                Eskimo eskimo = level.eskimo.Single();
                Run(level, 270);
                Assert.InRange(eskimo.Position.X, 22 * 64, 25 * 64);
                level.Player.Position = eskimo.Position + new Vector2(150, 0);
                Run(level, 1);
                Assert.True(eskimo.iSeeYou);

                // The snow plow, a mine cart, drives fourteen columns left, away from the player.
                level = Build(4);
                level.monster.Clear();
                Minecart plow = level.snowplow.Single();
                level.Player.Position = new Vector2(28 * 64 + 32, 624);
                Run(level, 420);
                Assert.InRange(plow.Position.X, 7 * 64, 10 * 64);
                level.Player.Position = plow.Position - new Vector2(300, 0);
                Run(level, 1);
                Assert.True(plow.iSeeYou);

                // The monkey has turned back and forth for 12 s. A player at its back is not seen
                // while it faces left, and is once it turns right.
                level = Build(11);
                level.pygmy.Clear();
                Monkee monkee = level.monkee.Single();
                FieldInfo direction = typeof(Monkee).GetField("direction", BindingFlags.NonPublic | BindingFlags.Instance);
                Run(level, 720);
                while ((FaceDirection)direction.GetValue(monkee) != FaceDirection.Left)
                    Run(level, 1);
                level.Player.Position = monkee.Position + new Vector2(60, 0);
                Run(level, 1);
                Assert.False(monkee.iSeeYou);
                Run(level, 100);
                Assert.Equal(FaceDirection.Right, (FaceDirection)direction.GetValue(monkee));
                Assert.True(monkee.iSeeYou);
            });
        }

        [Fact]
        public void CopBulletsHitPlayerTwo()
        {
            TestGame.Do(() =>
            {
                // A cop's bullet reaches player two, standing left of player one.
                Level level = Build(0, coop: true);
                Cop cop = level.cop.Single();
                level.Player2.Position = level.Player.Position - new Vector2(128, 0);
                int health = level.Player2.CurrentHealth;
                GameObject bullet = cop.bullets[0];
                bullet.alive = true;
                bullet.velocity = Vector2.Zero;
                bullet.position = new Vector2(level.Player2.BoundingRectangle.Center.X - 6, level.Player2.BoundingRectangle.Center.Y - 6);
                Run(level, 1);
                Assert.False(bullet.alive);
                Assert.Equal(health - 1, level.Player2.CurrentHealth);
            });
        }

        [Fact]
        public void Boss1DiagonalLaserHitsAPlayerDrawnInsideHisHitBox()
        {
            TestGame.Do(() =>
            {
                Level level = Build(3);

                // The player's idle frames show him inside his hit box, clear around it, as drawn
                // art does; the boss reads them when it is made.
                Texture2D strip = level.Player.idleAnimation.Texture;
                Rectangle body = level.Player.BoundingRectangle;
                Color[] pixels = new Color[strip.Width * strip.Height];
                for (int i = 0; i < pixels.Length; i++)
                {
                    int x = i % strip.Width % strip.Height, y = i / strip.Width;
                    if (x >= (strip.Height - body.Width) / 2 && x < (strip.Height + body.Width) / 2 && y >= strip.Height - body.Height)
                        pixels[i] = Color.Blue;
                }
                Texture2D figure = new Texture2D(TestGame.Game.GraphicsDevice, strip.Width, strip.Height);
                figure.SetData(pixels);
                level.Player.idleAnimation = new Animation(figure, 0.1f, true);
                level.boss1[0] = new Boss1(level, level.boss1[0].Position, "Level1Boss", 1);

                // Standing low on the left, he draws the diagonal laser, which comes down on him.
                int health = level.Player.CurrentHealth;
                Run(level, 90);
                Assert.Equal(health - 1, level.Player.CurrentHealth);
            });
        }

        [Fact]
        public void Boss6AimsAtTheNearerPlayerAndTeleportsOncePerCycle()
        {
            TestGame.Do(() =>
            {
                // Player one stands 300 px left of the boss; player two is 600 px left and 600 px
                // up, farther off. The first volley flies level, at player one.
                Level level = Build(19, coop: true);
                Boss6 boss = level.boss6.Single();
                level.Player.Position = boss.Position + new Vector2(-300, 0);
                level.Player2.Position = boss.Position + new Vector2(-600, -600);
                Run(level, 1);
                Assert.All(boss.bullets, bullet => Assert.InRange(bullet.velocity.Y, -2, 2));

                // With the players back at the start, out of its shots, it teleports once after
                // 6.5 s and stays at that spot until the cycle ends at 8 s.
                level.Player.Position = level.Player2.Position = new Vector2(3 * 64 + 32, 672);
                Run(level, 400);
                Vector2 spot = boss.Position;
                for (int i = 0; i < 60; i++)
                {
                    Run(level, 1);
                    Assert.Equal(spot, boss.Position);
                }
            });
        }
    }
}
