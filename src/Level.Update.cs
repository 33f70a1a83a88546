/*
 * Advances a level by one frame. It pauses or resumes music depending on whether the game owns the
 * media player, scrolls and wraps the background clouds, and runs per-level mechanics keyed on
 * GameplayScreen.currentLevelNum. It then updates the players and, while at least one is alive,
 * the items, apples, artifacts and enemies, and finally checks whether a grounded player stands on
 * the exit. Boss levels 3 and 12 respawn enemies on a timer; 6, 9 and 15 alternate pickup items
 * and drive hazard objects; 19 alternates items only; and level 16 moves the objects in fishy.
 * respawnTimer, blackAshTimer, spawnLeft and enemyCount live on the level between frames and are
 * shared by these blocks. The three private helpers run only from the branch where a player is
 * alive and the exit has not been reached.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace GarlaRa
{
    partial class Level : IDisposable
    {
        /// <summary>
        /// Must be called once per frame. The elapsed time in gameTime scales every timer and every
        /// movement below, so motion speed does not depend on frame rate.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // GameHasControl is false while music outside the game owns the media player. The
            // game's track is paused then, and resumed on a later frame once control returns.
            if (!MediaPlayer.GameHasControl)
            {
                if (MediaPlayer.State == MediaState.Playing)
                    MediaPlayer.Pause();
            }
            else
            {
                if (MediaPlayer.State == MediaState.Paused)
                    MediaPlayer.Resume();
            }

            // The camera edges are read before the clouds move this frame, so a cloud wraps on the
            // frame after it has fully left the view.
            var cameraLeft = cameraPositionX; // camera's left edge
            var cameraRight = cameraPositionX + 1280; // camera's right edge


            // After the exit is reached, only this countdown keeps advancing. The player update
            // branch further down is skipped while ReachedExit holds.
            if (reachedExit)
                Player.loadTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            // A cloud wraps only when its right edge (X plus width) is left of the camera's left
            // edge. It is then placed just past the right edge and drifts back into view.
            if (cloud1.Position.X + cloud1.Size.Width < cameraLeft)
            {
                cloud1.Position.X = cameraRight;
            }
            if (cloud2.Position.X + cloud2.Size.Width < cameraLeft)
            {
                cloud2.Position.X = cameraRight;
            }
            if (cloud3.Position.X + cloud3.Size.Width < cameraLeft)
            {
                cloud3.Position.X = cameraRight;
            }

            // Accumulates on every level, but only the level 3 and level 12 blocks read or reset
            // it. Elsewhere it simply keeps growing.
            respawnTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                // Level 3 spawns enemies in pairs every ten seconds while a boss lives. Particles
                // appear at the two spawn tiles during the half second from 9.0 to 9.5, about a
                // second before the enemies arrive.
                if (GameplayScreen.currentLevelNum == 3)
            {
                    foreach (Boss1 boss1 in boss1)
                    {

                        // spawn particles 1 sec before they actually spawn

                        if (boss1.IsAlive)
                        {
                            // The window is tested every frame, so particles are added on each
                            // frame that falls inside it. At 60 frames per second that is roughly
                            // 30 bursts per spawn point.
                            if (respawnTimer >= 9.0f && respawnTimer <= 9.5f)
                            {
                                // Tile coordinates are multiplied by Tile.Size to get pixel
                                // positions. (2, 8) and (17, 13) match the tiles passed to
                                // LoadRespawnTile below.
                                player.AddEnemySpawnParticles(new Vector2(2, 8) * Tile.Size);
                                player.AddEnemySpawnParticles(new Vector2(17, 13) * Tile.Size);
                            }
                            // enemyCount caps spawning at six: pairs arrive at counts 0, 2 and 4.
                            // Once it reaches 6, respawnTimer is never reset here and no more
                            // enemies come from this block.
                            if (respawnTimer >= 10.0f && enemyCount < 6)
                            {
                                // Random.Next has an exclusive upper bound, so enemyKind is 0, 1
                                // or 2, drawn separately for each spawn point.
                                var enemyKind = random.Next(0, 3);
                                LoadRespawnTile(2, 8, enemyKind);

                                enemyKind = random.Next(0, 3);
                                LoadRespawnTile(17, 13, enemyKind);

                                enemyCount += 2;
                                // Resetting to zero restarts both the particle window and the
                                // ten-second spawn wait. If more than one boss is alive, the later
                                // bosses in the loop see the reset timer and spawn nothing this
                                // frame.
                                respawnTimer = 0;
                            }
                        }
                    }
                }


                // Level 6 keeps one item on the floor while the boss lives and drops objects from
                // icesickles from above.
                if (GameplayScreen.currentLevelNum == 6)
            {

                foreach (Boss2 boss2 in boss2)
                {
                    if (boss2.IsAlive)
                    {
                        // An item is added only when the list is empty, and spawnLeft flips each
                        // time. The first item goes to x 1152, the next to x 128, then back again,
                        // so consecutive items alternate sides.
                        if (items.Count < 1 && spawnLeft == false)
                        {
                            items.Add(new Item(this, new Vector2(1152, 408), 0, 0, 0, 0));

                            spawnLeft = true;
                        }
                        else if(items.Count < 1 && spawnLeft == true)
                        {
                            items.Add(new Item(this, new Vector2(128, 408), 0, 0, 0, 0));

                            spawnLeft = false;
                        }
                    }

                    foreach (GameObject gameObject in icesickles)
                    {
                        // Frame time in seconds, used below to integrate velocity and position.
                        float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

                        if (gameObject.alive)
                        {
                            // Set true every frame, then cleared by a hit or by leaving the
                            // screen. In those cases the object does not move this frame.
                            gameObject.falling = true;

                            // A hit kills the first player and puts the object back above the
                            // level. The else branch means that when both players overlap it on
                            // the same frame, only the first player is hit.
                            if (Player.BoundingRectangle.Intersects(gameObject.rectangle) && Player.IsAlive)
                            {
                                gameObject.falling = false;
                                if (player.IsAlive)
                                {

                                    OnPlayerKilled(true);

                                    var randomX = random.Next(0, 11);
                                    // randomX runs 0 to 10, so the new column is tile 5 to 15. The
                                    // row is -2, two tiles above the top of the level.
                                    gameObject.position = new Vector2(randomX + 5, -2) * Tile.Size;
                                }
                            }
                            else if (Player2 != null && Player2.BoundingRectangle.Intersects(gameObject.rectangle) && Player2.IsAlive)
                            {
                                gameObject.falling = false;
                                if (player2.IsAlive)
                                {

                                    OnPlayer2Killed(true);

                                    var randomX = random.Next(0, 11);
                                    gameObject.position = new Vector2(randomX + 5, -2) * Tile.Size;
                                }
                            }

                            if (gameObject.falling)
                            {

                                // Gravity of 6500 pixels per second squared, clamped so the fall
                                // speed never exceeds 450. At 60 frames per second (elapsed about
                                // 0.0167) each frame adds about 108, so the cap is reached within
                                // five frames.
                                gameObject.velocity.Y = MathHelper.Clamp(gameObject.velocity.Y +
                                6500 * elapsed, -600, 450);

                                // Velocity still builds up when no player is alive, but the
                                // position is only moved while someone is.
                                if (player.IsAlive || (player2 != null && player2.IsAlive))
                                {
                                    gameObject.position += gameObject.velocity * elapsed;
                                }
                            }

                            // The object is reset only when both its top-left corner and its
                            // bottom-right corner lie outside screenRect. An object partly on
                            // screen keeps falling.
                            if (!screenRect.Contains(new Point((int)gameObject.position.X, (int)gameObject.position.Y)))
                            {
                                if (!screenRect.Contains(new Point((int)gameObject.position.X + gameObject.rectangle.Width, (int)gameObject.position.Y + gameObject.rectangle.Height)))
                                {
                                    gameObject.falling = false;
                                    var randomX = random.Next(0, 11);
                                    gameObject.position = new Vector2(randomX + 5, -2) * Tile.Size;
                                    // After the boss dies, each hazard is disabled the next time
                                    // it leaves the screen. Hazards still on screen finish their
                                    // fall first.
                                    if (boss2.IsAlive == false)
                                    {
                                        gameObject.alive = false;
                                    }
                                }
                            }

                        }
                    }
                }
            }



            // Level 9 uses the same alternating item logic as level 6, with Y 456, and moves
            // fireballs up and down on the shared blackAshTimer cycle.
            if (GameplayScreen.currentLevelNum == 9)
            {
                foreach (Boss3 boss3 in boss3)
                {
                    if (boss3.IsAlive)
                    {
                        if (items.Count < 1 && spawnLeft == false)
                        {
                            items.Add(new Item(this, new Vector2(1152, 456), 0, 0, 0, 0));

                            spawnLeft = true;
                        }
                        else if (items.Count < 1 && spawnLeft == true)
                        {
                            items.Add(new Item(this, new Vector2(128, 456), 0, 0, 0, 0));

                            spawnLeft = false;
                        }
                    }

                    foreach (GameObject gameObject in fireballs)
                    {
                        if (gameObject.alive)
                        {
                            gameObject.falling = true;
                            // The speed is fixed at 12 each frame. The actual step per frame is
                            // this value times blackAshTimer, not times elapsed time.
                            gameObject.velocity.Y = 12;
                            // Unlike the level 6 check, the overlap test here does not require the
                            // player to be alive. The kill and reposition inside are guarded by
                            // IsAlive.
                            if (Player.BoundingRectangle.Intersects(gameObject.rectangle))
                            {
                                gameObject.falling = false;
                                if (player.IsAlive)
                                {
                                    OnPlayerKilled(true);

                                    // randomX runs 3 to 16. Columns 6–8 and 11–13 are skipped:
                                    // when one of those is drawn, X keeps its old value and only Y
                                    // is reset to 720.
                                    var randomX = random.Next(3, 17);
                                    if (randomX != 6 && randomX != 7 && randomX != 8 && randomX != 11 && randomX != 12 && randomX != 13)
                                        gameObject.position.X = randomX * Tile.Width;
                                    gameObject.position.Y = 720;
                                }
                            }
                            else if (Player2 != null && Player2.BoundingRectangle.Intersects(gameObject.rectangle))
                            {
                                gameObject.falling = false;
                                if (player2.IsAlive)
                                {
                                    OnPlayer2Killed(true);

                                    var randomX = random.Next(3, 17);
                                    if (randomX != 6 && randomX != 7 && randomX != 8 && randomX != 11 && randomX != 12 && randomX != 13)
                                        gameObject.position.X = randomX * Tile.Width;
                                    gameObject.position.Y = 720;
                                }
                            }

                            if (gameObject.falling)
                            {

                                if (player.IsAlive || (player2 != null && player2.IsAlive))
                                {


                                    // blackAshTimer grows once per fireball per frame, so with n
                                    // active fireballs it advances about n times faster than real
                                    // time. Level 15 uses the same field.
                                    blackAshTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                                    // The timer cycles from -2 up to 3 and then jumps back to -2.
                                    // The clamp keeps it inside that range.
                                    if(blackAshTimer >= 3.0f)
                                    {
                                        blackAshTimer = -2;
                                    }

                                    blackAshTimer = MathHelper.Clamp(blackAshTimer, -2, 3);
                                    // The step is 12 times the timer. At -2 the object moves 24
                                    // pixels up each frame; at 2.5 it moves 30 pixels down each
                                    // frame; near 0 it barely moves.
                                    gameObject.position.Y += gameObject.velocity.Y * (blackAshTimer);
                                }
                            }

                            // Only the top-left corner is checked here, so the fireball is reset
                            // as soon as that point leaves screenRect.
                            if (!screenRect.Contains(new Point((int)gameObject.position.X, (int)gameObject.position.Y)))
                            {
                                gameObject.falling = false;
                                var randomX = random.Next(3, 17);
                                if (randomX != 6 && randomX != 7 && randomX != 8 && randomX != 11 && randomX != 12 && randomX != 13)
                                    gameObject.position.X = randomX * Tile.Width;
                                gameObject.position.Y = 720;
                                if (boss3.IsAlive == false)
                                {
                                    gameObject.alive = false;
                                }
                            }
                        }
                    }
                }
            }




            // Level 12 repeats the level 3 respawn cycle at tiles (5, 3) and (34, 3), sharing
            // respawnTimer and enemyCount.
            if (GameplayScreen.currentLevelNum == 12)
            {
                foreach (Boss4 boss4 in boss4)
                {
                    if (boss4.IsAlive)
                    {
                        // The particle window at 9.0–9.5 seconds precedes the spawn at 10 seconds,
                        // as on level 3.
                        if (respawnTimer >= 9.0f && respawnTimer <= 9.5f)
                        {
                            player.AddEnemySpawnParticles(new Vector2(5, 3) * Tile.Size);
                            player.AddEnemySpawnParticles(new Vector2(34, 3) * Tile.Size);
                        }

                        // Pairs arrive while enemyCount is below 6, so at most three pairs come
                        // from this block.
                        if (respawnTimer >= 10.0f && enemyCount < 6)
                        {
                            var enemyKind = random.Next(0, 3);
                            LoadRespawnTile(5, 3, enemyKind);

                            enemyKind = random.Next(0, 3);
                            LoadRespawnTile(34, 3, enemyKind);

                            enemyCount += 2;
                            respawnTimer = 0;
                        }
                    }

                }
            }



            // Level 15 alternates items at Y 504 and moves squidArm objects on the same
            // blackAshTimer cycle as level 9, with a base speed of 8.
            if (GameplayScreen.currentLevelNum == 15)
            {

                foreach (Boss5 boss5 in boss5)
                {
                    if (boss5.IsAlive)
                    {
                        if (items.Count < 1 && spawnLeft == false)
                        {
                            items.Add(new Item(this, new Vector2(1152, 504), 0, 0, 0, 0));

                            spawnLeft = true;
                        }
                        else if (items.Count < 1 && spawnLeft == true)
                        {
                            items.Add(new Item(this, new Vector2(128, 504), 0, 0, 0, 0));

                            spawnLeft = false;
                        }
                    }

                    foreach (GameObject gameObject in squidArm)
                    {
                        if (gameObject.alive)
                        {
                            gameObject.falling = true;
                            gameObject.velocity.Y = 8;
                            if (Player.BoundingRectangle.Intersects(gameObject.rectangle))
                            {
                                gameObject.falling = false;
                                if (player.IsAlive)
                                {
                                    OnPlayerKilled(true);

                                    var randomX = random.Next(0, 3);
                                    // randomX is 0 to 2, so X becomes tile column 5, 10 or 15
                                    // after a hit.
                                    gameObject.position.X = (randomX + 1) * 5 * Tile.Width;
                                    gameObject.position.Y = 720;
                                }
                            }
                            else if (Player2 != null && Player2.BoundingRectangle.Intersects(gameObject.rectangle))
                            {
                                gameObject.falling = false;
                                if (player2.IsAlive)
                                {
                                    OnPlayer2Killed(true);

                                    var randomX = random.Next(0, 3);
                                    gameObject.position.X = (randomX + 1) * 5 * Tile.Width;
                                    gameObject.position.Y = 720;
                                }
                            }

                            if (gameObject.falling)
                            {

                                if (player.IsAlive || (player2 != null && player2.IsAlive))
                                {

                                    blackAshTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                                    if (blackAshTimer >= 3.0f)
                                    {
                                        blackAshTimer = -2;
                                    }
                                    blackAshTimer = MathHelper.Clamp(blackAshTimer, -2, 3);
                                    // The step is 8 times the timer. For example, at a timer of -2
                                    // the object moves 16 pixels up each frame.
                                    gameObject.position.Y += gameObject.velocity.Y * (blackAshTimer);
                                }
                            }

                            if (!screenRect.Contains(new Point((int)gameObject.position.X, (int)gameObject.position.Y)))
                            {
                                gameObject.falling = false;
                                var randomX = random.Next(0, 3);
                                // The off-screen reset subtracts one tile, giving columns 4, 9 or
                                // 14 instead of the 5, 10 or 15 used after a hit.
                                gameObject.position.X = (randomX + 1) * 5 * Tile.Width - Tile.Width;
                                gameObject.position.Y = 720;
                                // Once boss5 is dead, each arm is disabled the first time it
                                // leaves the screen.
                                if (boss5.IsAlive == false)
                                {
                                    gameObject.alive = false;
                                }
                            }
                        }
                    }
                }
            }

            // Level 16 has no boss check: the objects in fishy move for the whole level.
            if (GameplayScreen.currentLevelNum == 16)
            {
                foreach (GameObject gameObject in fishy)
                {

                    // Frame time used to build up the horizontal velocity and step the position.
                    float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (gameObject.alive)
                    {
                        gameObject.falling = true;


                        if (gameObject.falling)
                        {

                            // X velocity grows by 6500 per second squared, clamped to ±600. The
                            // position subtracts it, so these objects travel left.
                            gameObject.velocity.X = MathHelper.Clamp(gameObject.velocity.X +
                            6500 * elapsed, -600, 600);

                            if (player.IsAlive)
                            {
                                // Dividing by 4 limits the leftward speed to 150 pixels per second
                                // once velocity reaches 600. Movement depends only on the first
                                // player being alive.
                                gameObject.position -= gameObject.velocity * elapsed / 4;

                                // The vertical offset is the sine of the current Y times total
                                // game time divided by 4. It always stays within ±1, so each frame
                                // moves Y by at most 2 pixels.
                                float moveY = (float)Math.Sin(gameObject.position.Y * gameTime.TotalGameTime.TotalSeconds / 4);

                                gameObject.position.Y += moveY * 2;
                            }
                        }

                        // Points offset by 773 and 360 from the position are tested along with the
                        // position itself. The object resets only when all four points lie outside
                        // screenRect.
                        if (!screenRect.Contains(new Point((int)gameObject.position.X, (int)gameObject.position.Y)))
                        {
                            if (!screenRect.Contains(new Point((int)gameObject.position.X + 773, (int)gameObject.position.Y)))
                            {
                                if (!screenRect.Contains(new Point((int)gameObject.position.X, (int)gameObject.position.Y + 360)))
                                {
                                    if (!screenRect.Contains(new Point((int)gameObject.position.X + 773, (int)gameObject.position.Y + 360)))
                                    {
                                        gameObject.falling = false;
                                        // Random.Next excludes the upper bound, so y runs from Top
                                        // to Bottom - 1. The object re-enters at the right edge of
                                        // screenRect at that height.
                                        var y = random.Next(screenRect.Top, screenRect.Bottom);
                                        gameObject.position = new Vector2(screenRect.Right, y);
                                        gameObject.position.X = MathHelper.Clamp(gameObject.position.X, screenRect.Left, screenRect.Right);
                                        gameObject.position.Y = MathHelper.Clamp(gameObject.position.Y, screenRect.Top, screenRect.Bottom);
                                    }
                                }
                            }

                        }

                    }
                }
            }

            // Level 19 only alternates pickup items, at x 2304 and 768, Y 648, while the boss
            // lives.
            if (GameplayScreen.currentLevelNum == 19)
            {
                foreach (Boss6 boss6 in boss6)
                {
                    if (boss6.IsAlive)
                    {
                        if (boss6.IsAlive)
                        {
                            if (items.Count < 1 && spawnLeft == false)
                            {
                                items.Add(new Item(this, new Vector2(2304, 648), 0, 0, 0, 0));

                                spawnLeft = true;
                            }
                            else if (items.Count < 1 && spawnLeft == true)
                            {
                                items.Add(new Item(this, new Vector2(768, 648), 0, 0, 0, 0));

                                spawnLeft = false;
                            }
                        }
                    }
                }
            }

            // Each cloud moves left at its own speed in pixels per second. For example, at 60
            // frames per second cloud1 moves about 1.33 pixels per frame and cloud3 about 0.33.
            var moveClouds = new Vector2(-1, 0);
            var cloud1Speed = new Vector2(80, 0);
            var cloud2Speed = new Vector2(40, 0);
            var cloud3Speed = new Vector2(20, 0);

            cloud1.Position += ((moveClouds * cloud1Speed)) * (float)gameTime.ElapsedGameTime.TotalSeconds;
            cloud2.Position += ((moveClouds * cloud2Speed)) * (float)gameTime.ElapsedGameTime.TotalSeconds;
            cloud3.Position += ((moveClouds * cloud3Speed)) * (float)gameTime.ElapsedGameTime.TotalSeconds;

            // If both players are dead, only apply physics
            if (!Player.IsAlive && Player2 != null && !Player2.IsAlive)
            {
                // When both players are dead, each still gets physics, so a dead body keeps
                // moving, but no input handling or level objects run. With no second player this
                // branch never runs; the else branch below handles a dead single player.
                Player.ApplyPhysics(gameTime);
                Player2.ApplyPhysics(gameTime);
            }
            else if (!ReachedExit)
            {
                // A living player gets the full update; a dead one only falls under physics.
                if (Player.IsAlive)
                {
                    Player.Update(gameTime);
                }
                else
                {
                    Player.ApplyPhysics(gameTime);
                }

                if (Player2 != null && Player2.IsAlive)
                {
                    Player2.Update(gameTime);
                }
                else if (Player2 != null)
                {
                    Player2.ApplyPhysics(gameTime);
                }

                // Items, apples, artifacts, invulnerability and enemies pause as soon as no player
                // is alive.
                if (Player.IsAlive || (Player2 != null && Player2.IsAlive))
                {
                    UpdateItems(gameTime);
                    UpdateApples(gameTime);
                    UpdateArtifacts(gameTime);

                    // TimeSpan.Seconds is the whole-seconds component, not the total. At 1.4
                    // seconds it reads 1 and the time counts down; at 0.9 it reads 0 and the time
                    // snaps to zero.
                    if (invulnerableTime.Seconds > 0)
                    {
                        invulnerableTime -= gameTime.ElapsedGameTime;
                    }
                    else
                    {
                        invulnerableTime = TimeSpan.Zero;
                    }

                    // die if the player falls into a pit
                    if (Player.BoundingRectangle.Top >= Height * Tile.Height)
                    {
                        // A player is killed once the top of their box reaches the bottom of the
                        // map, which is Height tiles times Tile.Height.
                        OnPlayerKilled(false);
                    }
                    if (Player2 != null && Player2.BoundingRectangle.Top >= Height * Tile.Height)
                    {
                        OnPlayer2Killed(false);
                    }
                        // Enemies update after the pit checks within the same live-player branch.
                        UpdateEnemies(gameTime);
                }

                if (Player.IsAlive && Player.IsOnGround)
                {
                    {
                        // The exit counts only when the first player is alive, on the ground and
                        // their bounding box contains the exit point.
                        if (Player.BoundingRectangle.Contains(exit))
                        {
                            if (GameplayScreen.currentLevelNum == 3)
                            {
                                foreach(Boss1 boss1 in boss1)
                                {
                                    // On boss levels 3, 6, 9 and 12 the exit opens only when the
                                    // boss is dead and every special item has been collected.
                                    // OnExitReached is called once for each dead boss in the list.
                                    if (boss1.IsAlive == false && specialItems.Count == 0)
                                    {
                                        OnExitReached(0);
                                    }
                                }   
                            }
                            else if (GameplayScreen.currentLevelNum == 6)
                            {
                                foreach (Boss2 boss2 in boss2)
                                {
                                    if (boss2.IsAlive == false && specialItems.Count == 0)
                                    {
                                        OnExitReached(0);
                                    }
                                }
                            }
                            else if (GameplayScreen.currentLevelNum == 9)
                            {
                                foreach (Boss3 boss3 in boss3)
                                {
                                    if (boss3.IsAlive == false && specialItems.Count == 0)
                                    {
                                        OnExitReached(0);
                                    }
                                }
                            }
                            else if (GameplayScreen.currentLevelNum == 12)
                            {
                                foreach (Boss4 boss4 in boss4)
                                {
                                    if (boss4.IsAlive == false && specialItems.Count == 0)
                                    {
                                        OnExitReached(0);
                                    }
                                }
                            }
                            else if (GameplayScreen.currentLevelNum == 15)
                            {
                                foreach (Boss5 boss5 in boss5)
                                {
                                    // Levels 15 and 19 require only the boss to be dead; special
                                    // items are not checked.
                                    if (boss5.IsAlive == false)
                                    {
                                        OnExitReached(0);
                                    }
                                }
                            }
                            else if (GameplayScreen.currentLevelNum == 19)
                            {
                                foreach (Boss6 boss6 in boss6)
                                {
                                    if (boss6.IsAlive == false)
                                    {
                                        OnExitReached(0);
                                    }
                                }
                            }
                            else
                            { 
                                // Levels without a boss block open the exit on contact.
                                OnExitReached(0);
                            }
                            // This return runs whenever the first player is inside the exit, even
                            // if the boss condition failed. The second player's exit check is then
                            // skipped this frame.
                            return;
                        }
                    }
                }
                // The same exit rules apply to the second player, reported with index 1 instead of
                // 0.
                if (Player2 != null && Player2.IsAlive && Player2.IsOnGround)
                {
                    {
                        if (Player2.BoundingRectangle.Contains(exit))
                        {
                            if (GameplayScreen.currentLevelNum == 3)
                            {
                                foreach(Boss1 boss1 in boss1)
                                {
                                    if (boss1.IsAlive == false && specialItems.Count == 0)
                                    {
                                        OnExitReached(1);
                                    }
                                }
                            }
                            else if (GameplayScreen.currentLevelNum == 6)
                            {
                                foreach (Boss2 boss2 in boss2)
                                {
                                    if (boss2.IsAlive == false && specialItems.Count == 0)
                                    {
                                        OnExitReached(1);
                                    }
                                }
                            }
                            else if (GameplayScreen.currentLevelNum == 9)
                            {
                                foreach (Boss3 boss3 in boss3)
                                {
                                    if (boss3.IsAlive == false && specialItems.Count == 0)
                                    {
                                        OnExitReached(1);
                                    }
                                }
                            }
                            else if (GameplayScreen.currentLevelNum == 12)
                            {
                                foreach (Boss4 boss4 in boss4)
                                {
                                    if (boss4.IsAlive == false && specialItems.Count == 0)
                                    {
                                        OnExitReached(1);
                                    }
                                }
                            }
                            else if (GameplayScreen.currentLevelNum == 15)
                            {
                                foreach (Boss5 boss5 in boss5)
                                {
                                    if (boss5.IsAlive == false)
                                    {
                                        OnExitReached(1);
                                    }
                                }
                            }
                            else if (GameplayScreen.currentLevelNum == 19)
                            {
                                foreach (Boss6 boss6 in boss6)
                                {
                                    if (boss6.IsAlive == false)
                                    {
                                        OnExitReached(1);
                                    }
                                }
                            }
                            else
                            {
                                OnExitReached(1);
                            }
                        }
                    }
                }
                    
                }
            }

        /// <summary>
        /// Updates pickup items, special items and animated tiles. It is reached only from Update's
        /// live-player branch.
        /// </summary>
        private void UpdateItems(GameTime gameTime)
        {
            // Iterate through the items and check collisions for each one.
            for (int i = 0; i < items.Count; ++i)
            {
                // Items are removed in place with RemoveAt(i--). Decrementing the index makes the
                // next iteration look at the element that moved into the freed slot.
                Item item = items[i];

                item.Update(gameTime);

                if (item.BoundingRectangle.Intersects(Player.BoundingRectangle))
                {
                    // When both players overlap the same item, the method returns at once. That
                    // item, the remaining items, special items and animated tiles all wait until a
                    // later frame.
                    if (Player2 != null)
                    {
                        if (item.BoundingRectangle.Intersects(Player2.BoundingRectangle))
                        {
                            return;
                        }
                    }

                    items.RemoveAt(i--);
                    OnItemCollected(item, Player);
                }
                if (Player2 != null)
                {
                    // An item taken by the first player cannot also overlap the second, because
                    // that case returned above, so the same item is never collected twice.
                    if (item != null && item.BoundingRectangle.Intersects(Player2.BoundingRectangle))
                    {
                        items.RemoveAt(i--);
                        OnItemCollected(item, Player2);
                    }
                }
            }

            for (int i = 0; i < specialItems.Count; ++i)
            {
                SpecialItem item = specialItems[i];

                // On levels 3, 6, 9 and 12 a special item is updated only while its Y is above a
                // per-level limit: 672, 576, 480 and 768. On other levels it is never updated but
                // can still be collected.
                if (GameplayScreen.currentLevelNum == 3)
                {
                    if (specialItems[i].Position.Y < 672)
                    {
                        item.Update(gameTime);
                    }
                }
                else if (GameplayScreen.currentLevelNum == 6)
                {
                    if (specialItems[i].Position.Y < 576)
                    {
                        item.Update(gameTime);
                    }
                }
                else if (GameplayScreen.currentLevelNum == 9)
                {
                    if (specialItems[i].Position.Y < 480)
                    {
                        item.Update(gameTime);
                    }
                }
                else if(GameplayScreen.currentLevelNum == 12)
                {
                    if (specialItems[i].Position.Y < 768)
                    {
                        item.Update(gameTime);
                    }
                }

                // The same early return applies when both players touch one special item at once.
                if (item.BoundingRectangle.Intersects(Player.BoundingRectangle))
                {
                    if (Player2 != null)
                    {
                        if (item.BoundingRectangle.Intersects(Player2.BoundingRectangle))
                        {
                            return;
                        }
                    }

                    // itemsUnlocked rises by at most one per level and is capped by the level's
                    // rank. For example, on level 9 a count of 2 becomes 3, and a count already at
                    // 3 stays at 3.
                    if(GameplayScreen.currentLevelNum == 3)
                    {
                        if(player.itemsUnlocked < 1)
                        {
                            player.itemsUnlocked += 1;
                        }
                    }
                    else if(GameplayScreen.currentLevelNum == 6)
                    {
                        if (player.itemsUnlocked < 2)
                        {
                            player.itemsUnlocked += 1;
                        }
                    }
                    else if (GameplayScreen.currentLevelNum == 9)
                    {
                        if (player.itemsUnlocked < 3)
                        {
                            player.itemsUnlocked += 1;
                        }
                    }
                    else if (GameplayScreen.currentLevelNum == 12)
                    {
                        if (player.itemsUnlocked < 4)
                        {
                            player.itemsUnlocked += 1;
                        }
                    }
                    // The pickup is reported through the first player, whose position-based call
                    // receives the special item's position.
                    Player.ArtifactCollected(item.position);

                    specialItems.RemoveAt(i--);
                }
                if (Player2 != null)
                {
                    if (item != null && item.BoundingRectangle.Intersects(Player2.BoundingRectangle))
                    {
                        // When the second player collects, the same per-level cap raises the first
                        // player's itemsUnlocked.
                        if (GameplayScreen.currentLevelNum == 3)
                        {
                            if (player.itemsUnlocked < 1)
                            {
                                player.itemsUnlocked += 1;
                            }
                        }
                        else if (GameplayScreen.currentLevelNum == 6)
                        {
                            if (player.itemsUnlocked < 2)
                            {
                                player.itemsUnlocked += 1;
                            }
                        }
                        else if (GameplayScreen.currentLevelNum == 9)
                        {
                            if (player.itemsUnlocked < 3)
                            {
                                player.itemsUnlocked += 1;
                            }
                        }
                        else if (GameplayScreen.currentLevelNum == 12)
                        {
                            if (player.itemsUnlocked < 4)
                            {
                                player.itemsUnlocked += 1;
                            }
                        }

                        Player.ArtifactCollected(item.position);

                        specialItems.RemoveAt(i--);
                    }
                }
            }

            // An animated tile updates only when its top-left or bottom-right corner lies inside
            // screenRect.
            for (int i = 0; i < animTile.Count; ++i)
            {
                AnimTile anim = animTile[i];

                if (screenRect.Contains(new Point(anim.BoundingRectangle.X, anim.BoundingRectangle.Y)) || screenRect.Contains(new Point(anim.BoundingRectangle.X + anim.BoundingRectangle.Width, anim.BoundingRectangle.Y + anim.BoundingRectangle.Height)))
                {
                    anim.Update(gameTime);
                }
            }
        }


        /// <summary>
        /// Each apple is advanced through its falling step and Update, then either respawned off
        /// screen or checked against both players.
        /// </summary>
        private void UpdateApples(GameTime gameTime)
        {
            for (int i = 0; i < apples.Count; ++i)
            {
                Apple apple = apples[i];

                apple.OnAppleFalling();

                apple.Update(gameTime);

                // Rectangle.Contains with a rectangle requires full containment, so an apple
                // counts as off screen once any part leaves screenRect. It respawns only when its
                // own respawnTimer is zero or less.
                if (!screenRect.Contains(apple.BoundingRectangle) && apple.respawnTimer <= 0)
                {
                    apple.Respawn();
                }

                // A hit kills only a living player; the apple is marked dead and respawned at
                // once. The second player is checked after the first, so one apple can kill both
                // on the same frame.
                if (apple.BoundingRectangle.Intersects(Player.BoundingRectangle) && Player.IsAlive)
                {
                    OnPlayerKilled(true);
                    apple.isAlive = false;
                    apple.Respawn();
                }
                if (Player2 != null)
                {
                    if (apple.BoundingRectangle.Intersects(Player2.BoundingRectangle) && Player2.IsAlive)
                    {
                        OnPlayer2Killed(true);
                        apple.isAlive = false;
                        apple.Respawn();
                    }
                }
            }
        }

        /// <summary>
        /// Updates each artifact and hands it to OnArtifactCollected on contact.
        /// </summary>
        private void UpdateArtifacts(GameTime gameTime)
        {
            // Iterate through the artifacts and check collisions for each one.
            for (int i = 0; i < artifacts.Count; ++i)
            {
                Artifact artifact = artifacts[i];

                artifact.Update(gameTime);

                // The first player is checked first. The else branch means the second player is
                // tested only when the first is not touching the artifact.
                if (artifact.BoundingRectangle.Intersects(Player.BoundingRectangle))
                {
                    // RemoveAt(i--) keeps the loop index on the element that moves into the
                    // removed slot.
                    artifacts.RemoveAt(i--);
                    OnArtifactCollected(artifact, Player);
                }
                else if (Player2 != null)
                {
                    if (artifact.BoundingRectangle.Intersects(Player2.BoundingRectangle))
                    {
                        artifacts.RemoveAt(i--);
                        OnArtifactCollected(artifact, Player);
                    }
                }
            }
        }
    }
}
