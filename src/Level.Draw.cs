/*
 * Renders one frame of a level in three stages. First, one or two untranslated sprite batches draw
 * background layers chosen by GameplayScreen.currentLevelNum. Then ScrollCamera moves the camera
 * toward the first player. A second batch, translated by the new camera position, then draws
 * clouds, bosses, level-specific objects, tiles, items, enemies, players, front tiles and the HUD.
 * Last, a weather effect is drawn for some levels. The backgrounds are drawn before ScrollCamera
 * runs, so they use the camera position from before this frame's scroll. The static helpers test
 * per-pixel overlap between two colour arrays and measure the distance between two points.
 */
#region Using Statements
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using GarlaRa;

#endregion

namespace GarlaRa
{
    /// <summary>
    /// A uniform grid of tiles with collections of enemies and items.
    /// </summary>
    partial class Level : IDisposable
    {
        /// <summary>
        /// The level index is zero-based: the "Level N" comments below match index N-1. Every
        /// branch relies on the order of draw calls, because Begin() and the later Begin(Deferred,
        /// ...) both draw sprites in call order, so each later call lands on top of earlier ones.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            //Level 17
            //This layer does not move with the camera - scrolling background
            if (GameplayScreen.currentLevelNum == 16)
            {
                // Index 16 gets an extra default batch ahead of the main background batch.
                // layers[0] follows the camera on both axes, while the joined layers get 0 for Y,
                // so they scroll only horizontally.
                spriteBatch.Begin();
                layers[0].Draw(spriteBatch, cameraPositionX, cameraPositionY);
                joinedLayers[0].Draw(spriteBatch, cameraPositionX, 0);
                joinedLayers[1].Draw(spriteBatch, cameraPositionX, 0);
                spriteBatch.End();

                // Called after End, so this batch is already closed, and before the next Begin
                // that draws the camera-following layers.
                DrawBubbles(gameTime, spriteBatch);
            }

            //This layer DOES move with the camera
            spriteBatch.Begin();
            //Level 1
            if (GameplayScreen.currentLevelNum == 0)
            {
                // Index 0 draws only its base layer.
                layers[0].Draw(spriteBatch, cameraPositionX, cameraPositionY);
            }
            //Level 2, 3, and 4
            else if (GameplayScreen.currentLevelNum == 1 || GameplayScreen.currentLevelNum == 2 ||
                     GameplayScreen.currentLevelNum == 3)        
            {
                // For indices 1–3 the base layer is drawn first and sits under everything that
                // follows.
                layers[0].Draw(spriteBatch, cameraPositionX, cameraPositionY);
                // Second layer drawn mirrored, with Y fixed at 0 so it follows only horizontal
                // camera movement.
                layers[1].Draw(spriteBatch, cameraPositionX, 0, SpriteEffects.FlipHorizontally);       
                // Joined layers are drawn in the order 1, 0, 2, so layer 0 covers layer 1 and
                // layer 2 covers both.
                joinedLayers[1].Draw(spriteBatch, cameraPositionX, 0);
                joinedLayers[0].Draw(spriteBatch, cameraPositionX, 0);
                joinedLayers[2].Draw(spriteBatch, cameraPositionX, 0);
            }
            //Level 5 and 6
            else if (GameplayScreen.currentLevelNum == 4 || GameplayScreen.currentLevelNum == 5)
            {
                // Same joined-layer order as indices 1–3, but without the mirrored second layer.
                layers[0].Draw(spriteBatch, cameraPositionX, cameraPositionY);
                joinedLayers[1].Draw(spriteBatch, cameraPositionX, 0);
                joinedLayers[0].Draw(spriteBatch, cameraPositionX, 0);
                joinedLayers[2].Draw(spriteBatch, cameraPositionX, 0);
            }
            //Level 7
            else if (GameplayScreen.currentLevelNum == 6)
            {
                layers[0].Draw(spriteBatch, cameraPositionX, cameraPositionY);
                // Boss2 is drawn inside this untranslated batch, so the camera matrix applied to
                // later objects does not shift it.
                foreach (Boss2 boss in boss2)
                {
                    boss.Draw(gameTime, spriteBatch);
                }

                foreach (GameObject icesickle in icesickles)
                {
                    // Each icicle swings on a sine wave whose phase depends on its X position, so
                    // neighbours swing out of step. For example, at 0 seconds an icicle at X 0 has
                    // sway 0, and one at X 2 has sin(-1.5) ≈ -1.0. Dividing by 8 caps the rotation
                    // at ±0.125 radians. Rotation is about the sprite's top-left corner because
                    // the origin is Vector2.Zero.
                    float sway = (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 3 + icesickle.position.X * -0.75f);
                    if (icesickle.alive == true)
                    {
                        spriteBatch.Draw(icesickle.sprite, icesickle.position, null, Color.White, sway / 8, Vector2.Zero, 1, SpriteEffects.None, 0);
                    }
                }
            }
            //Level 8, 9, and 10
            else if (GameplayScreen.currentLevelNum == 7 || GameplayScreen.currentLevelNum == 8 || GameplayScreen.currentLevelNum == 9)
            {
                // Indices 7–9 share the base layer, but only 7 and 8 add joined layers.
                layers[0].Draw(spriteBatch, cameraPositionX, cameraPositionY);
                if (GameplayScreen.currentLevelNum != 9)
                {
                    joinedLayers[1].Draw(spriteBatch, cameraPositionX, 0);
                    joinedLayers[2].Draw(spriteBatch, cameraPositionX, 0);
                    // Joined layers are drawn in the order 1, 2, 0, 3, so layer 3 ends up on top.
                    joinedLayers[0].Draw(spriteBatch, cameraPositionX, 0);
                    joinedLayers[3].Draw(spriteBatch, cameraPositionX, 0);
                }
            }
            //Level 11, 12, 13
            else if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
            {
                // Indices 10–12 share the base layer, but index 12 skips the joined layers.
                layers[0].Draw(spriteBatch, cameraPositionX, cameraPositionY);
                if (GameplayScreen.currentLevelNum != 12)
                {
                    joinedLayers[0].Draw(spriteBatch, cameraPositionX, 0);
                    joinedLayers[1].Draw(spriteBatch, cameraPositionX, 0);
                    joinedLayers[2].Draw(spriteBatch, cameraPositionX, 0);
                }
            }
            //Level 14 and 15
            else if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14)
            {
                // Indices 13 and 14 add one joined layer that scrolls only horizontally.
                layers[0].Draw(spriteBatch, cameraPositionX, cameraPositionY);
                joinedLayers[0].Draw(spriteBatch, cameraPositionX, 0);
            }
            //Level 16
            else if (GameplayScreen.currentLevelNum == 15)
            {
                layers[0].Draw(spriteBatch, cameraPositionX, cameraPositionY);
            }
            //Level 18
            else if (GameplayScreen.currentLevelNum == 17)
            {
                // Both layers use full camera coordinates, and the second is drawn over the first.
                layers[0].Draw(spriteBatch, cameraPositionX, cameraPositionY);
                layers[1].Draw(spriteBatch, cameraPositionX, cameraPositionY);
            }
            //Level 19 and 20
            else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
            {
                // Three stacked layers, drawn from back (0) to front (2).
                layers[0].Draw(spriteBatch, cameraPositionX, cameraPositionY);
                layers[1].Draw(spriteBatch, cameraPositionX, cameraPositionY);
                layers[2].Draw(spriteBatch, cameraPositionX, cameraPositionY);
            }
            // Closes the background batch before ScrollCamera changes the camera values that the
            // next batch's matrix uses.
            spriteBatch.End();

            //This part of the code scrolls the camera while the player moves further than...
            //...the percentage stated below
            ScrollCamera(spriteBatch.GraphicsDevice.Viewport);

            //The following code is separated so the before layers draw normally and the...
            //...after layers are translated alongside the camera
            Matrix cameraPosition = Matrix.CreateTranslation(-cameraPositionX, -cameraPositionY, 0.0f);
            // The translation by the negative camera position makes everything in this batch be
            // given in level coordinates. With the camera at (500, 100), an object at (600, 150)
            // appears at screen (100, 50). Deferred mode keeps call order as draw order.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, cameraPosition);
            // Clouds are skipped for indices 4 to 9 and for index 16.
            if (GameplayScreen.currentLevelNum != 4 && GameplayScreen.currentLevelNum != 5 && GameplayScreen.currentLevelNum != 6
                && GameplayScreen.currentLevelNum != 7 && GameplayScreen.currentLevelNum != 8 && GameplayScreen.currentLevelNum != 9
                && GameplayScreen.currentLevelNum != 16)
            {
                // Clouds are drawn from 3 to 1, so cloud1 is on top.
                cloud3.Draw(spriteBatch);
                cloud2.Draw(spriteBatch);
                cloud1.Draw(spriteBatch);
            }

            // Boss lists are drawn without the on-screen test used for items and enemies. Boss1,
            // Boss3 and Boss5 come before the tiles, so tiles cover them.
            foreach (Boss1 boss in boss1)
            {
                boss.Draw(gameTime, spriteBatch);
            }

            foreach (Boss3 boss in boss3)
            {
                boss.Draw(gameTime, spriteBatch);
            }

            foreach (Boss5 boss in boss5)
            {
                boss.Draw(gameTime, spriteBatch);
            }

            //Level 18
            if (GameplayScreen.currentLevelNum == 17)
            {
                // An apple is drawn only if it is alive and its whole rectangle lies inside
                // screenRect, because Contains with a Rectangle argument requires full
                // containment.
                for (int i = 0; i < apples.Count; i++)
                {
                    if (apples[i].isAlive && screenRect.Contains(apples[i].BoundingRectangle))
                    {
                        apples[i].Draw(gameTime, spriteBatch);
                    }
                }
            }

            //Level 17
            if (GameplayScreen.currentLevelNum == 16 && fishy != null)
            {
                // The null check guards the fish list, which is read only for index 16.
                foreach (GameObject fish in fishy)
                {
                    if (fish.alive == true)
                    {
                        spriteBatch.Draw(fish.sprite, fish.position, Color.White);
                    }
                }
            }

            //Start - Draw the tiles
            DrawTiles(spriteBatch);

            // Boss4 is drawn after the tiles, unlike the other bosses drawn earlier, so it appears
            // over the tiles.
            foreach (Boss4 boss in boss4)
            {
                boss.Draw(gameTime, spriteBatch);
            }

            foreach (Item item in items)
            {
                // An item passes the on-screen test if its top-left corner or the point at
                // X+Width, Y+Height lies inside screenRect. No other overlap is tested. Every
                // item, animated tile, artifact and enemy loop below uses this same two-point
                // test.
                if (screenRect.Contains(new Point(item.BoundingRectangle.X, item.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(item.BoundingRectangle.X + item.BoundingRectangle.Width, item.BoundingRectangle.Y + item.BoundingRectangle.Height)))
                {
                    item.Draw(gameTime, spriteBatch);
                }
            }

            foreach (SpecialItem item in specialItems)
            {
                if (screenRect.Contains(new Point(item.BoundingRectangle.X, item.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(item.BoundingRectangle.X + item.BoundingRectangle.Width, item.BoundingRectangle.Y + item.BoundingRectangle.Height)))
                {
                    item.Draw(gameTime, spriteBatch);
                }
            }

            //Level 10
            if (GameplayScreen.currentLevelNum == 9)
            {
                // Index 9 draws live fireballs, plus a health bar for each Boss3, on top of the
                // items.
                foreach (GameObject fireball in fireballs)
                {
                    if (fireball.alive == true)
                    {
                        spriteBatch.Draw(fireball.sprite, fireball.position, Color.White);
                    }
                }

                foreach (Boss3 boss in boss3)
                {
                    // The bar's position is built in level coordinates by adding the camera
                    // position. After the batch's translation, it lands at TitleSafe plus (460,
                    // 30) on screen, counting the +400 applied when drawing.
                    Vector2 position = new Vector2(cameraPositionX + ScreenManager.TitleSafe.X + 60, cameraPositionY + ScreenManager.TitleSafe.Y + 30);
                    float healthBarX = 0.0f;

                    // Bar width scales health to a 400-pixel maximum. For example, 30 of 120
                    // health gives 400 * 30 / 120 = 100.
                    healthBarX = (400 * boss.CurrentHealth) / boss.MaxHealth;
                    // Used as the source rectangle, this crops the bar texture to the computed
                    // width and 50 pixels high, so the bar shrinks from its right end.
                    Rectangle healthBar = new Rectangle(0, 0, (int)healthBarX, 50);

                    if (boss.IsAlive == true)
                    {
                        // The bar and its border are drawn only while the boss is alive. Both are
                        // tinted red and placed 400 pixels right of the computed position.
                        spriteBatch.Draw(boss.healthBar, new Vector2(position.X + 400, position.Y), healthBar, Color.Red);
                        spriteBatch.Draw(boss.healthBarBorder, new Vector2(position.X + 400, position.Y), Color.Red);
                    }
                }
            }

            //Level 16
            if (GameplayScreen.currentLevelNum == 15)
            {
                // Index 15 draws live squid arms after the items and before the animated tiles and
                // enemies.
                foreach (GameObject squidarm in squidArm)
                {
                    if (squidarm.alive == true)
                    {
                        spriteBatch.Draw(squidarm.sprite, squidarm.position, Color.White);
                    }
                }
            }

            // Animated tiles and artifacts come after the items and before the enemies, so enemies
            // cover them.
            foreach (AnimTile animtile in animTile)
            {
                if (screenRect.Contains(new Point(animtile.BoundingRectangle.X, animtile.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(animtile.BoundingRectangle.X + animtile.BoundingRectangle.Width, animtile.BoundingRectangle.Y + animtile.BoundingRectangle.Height)))
                {
                    animtile.Draw(gameTime, spriteBatch);
                }
            }
            foreach (Artifact artifact in artifacts)
            {
                if (screenRect.Contains(new Point(artifact.BoundingRectangle.X, artifact.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(artifact.BoundingRectangle.X + artifact.BoundingRectangle.Width, artifact.BoundingRectangle.Y + artifact.BoundingRectangle.Height)))
                {
                    artifact.Draw(gameTime, spriteBatch);
                }
            }

            // The order of the enemy loops below decides which enemy type appears over another.
            // The order is hammerbot first and collector last.
            foreach (Hammerbot enemy in hammerbot)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Sniperbot enemy in sniperbot)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Wrenchbot enemy in wrenchbot)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Cop enemy in cop)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Snowplow enemy in snowplow)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Monster enemy in monster)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Eskimo enemy in eskimo)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Minecart enemy in minecart)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Lavaman enemy in lavaman)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Gasmask enemy in gasmask)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Tiki enemy in tiki)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Monkee enemy in monkee)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Pygmy enemy in pygmy)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Sherpa enemy in sherpa)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Climber enemy in climber)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Rocket enemy in rocket)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Snorkel enemy in snorkel)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Flybot enemy in flybot)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }

            foreach (Trashbot enemy in trashbot)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }
            foreach (Collector enemy in collector)
            {
                if (screenRect.Contains(new Point(enemy.BoundingRectangle.X, enemy.BoundingRectangle.Y)) ||
                    screenRect.Contains(new Point(enemy.BoundingRectangle.X + enemy.BoundingRectangle.Width, enemy.BoundingRectangle.Y + enemy.BoundingRectangle.Height)))
                {
                    enemy.Draw(gameTime, spriteBatch);
                }
            }
            // Boss6 is drawn after every enemy list, with no on-screen test.
            foreach (Boss6 boss in boss6)
            {
                boss.Draw(gameTime, spriteBatch);
            }

            // Players are drawn after all enemies and bosses in this batch, then front tiles cover
            // them. The second player is optional and checked for null. The HUD calls run inside
            // the same camera-translated batch.
            Player.Draw(gameTime, spriteBatch);
            //Start: Player 2
            if (Player2 != null)
                Player2.Draw(gameTime, spriteBatch);
            //End: Player 2

            DrawFrontTiles(spriteBatch);

            //DRAW HUD
            Player.DrawHud(gameTime, spriteBatch);
            //Start: Player 2
            if (Player2 != null)
                Player2.DrawHud(gameTime, spriteBatch);
            //End: Player 2
            spriteBatch.End();

            // Weather runs after the world batch has ended, so it is drawn over the players, the
            // front tiles and the HUD. Indices 18–19, 4–6 and 7–9 each pick one effect, and other
            // levels draw none.
            if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
            {
                DrawRain(gameTime, spriteBatch);
            }
            else if (GameplayScreen.currentLevelNum == 4 || GameplayScreen.currentLevelNum == 5 || GameplayScreen.currentLevelNum == 6)
            {
                DrawSnow(gameTime, spriteBatch);
            }
            else if (GameplayScreen.currentLevelNum == 7 || GameplayScreen.currentLevelNum == 8 || GameplayScreen.currentLevelNum == 9)
            {
                DrawAsh(gameTime, spriteBatch);
            }
        }

        /// <summary>
        /// Detects a per-pixel collision between 2 objects
        /// </summary>
        /// <param name="rectangleA"></param>
        /// <param name="dataA"></param>
        /// <param name="rectangleB"></param>
        /// <param name="dataB"></param>
        /// <returns></returns>
        private static bool IntersectPixels(Rectangle rectangleA, Color[] dataA, Rectangle rectangleB, Color[] dataB)
        {
            //Find the bounds of the rectangle intersection.
            int top = Math.Max(rectangleA.Top, rectangleB.Top);
            // The overlap of the two rectangles is bounded by the larger top and left and the
            // smaller bottom and right. If the rectangles do not overlap, top ≥ bottom or left ≥
            // right, so the loops never run and the result is false.
            int bottom = Math.Min(rectangleA.Bottom, rectangleB.Bottom);
            int left = Math.Max(rectangleA.Left, rectangleB.Left);
            int right = Math.Min(rectangleA.Right, rectangleB.Right);

            //Check every point within the intersection bounds.
            for (int y = top; y < bottom; y++)
            {
                // The overlap is scanned row by row, and the method returns at the first pixel
                // where both colours have nonzero alpha.
                for (int x = left; x < right; x++)
                {
                    //Get the colour of both pixels at this point.
                    Color colorA = dataA[(x - rectangleA.Left) + (y - rectangleA.Top) * rectangleA.Width];
                    // Both arrays are read in row-major order relative to their own rectangle, so
                    // each must hold at least Width × Height colours laid out at that width. For
                    // example, rectangle A at (10, 20), 32 wide, reads pixel (12, 21) from index 2
                    // + 1 × 32 = 34.
                    Color colorB = dataB[(x - rectangleB.Left) + (y - rectangleB.Top) * rectangleB.Width];

                    //If both pixels are not completely transparent,
                    if (colorA.A != 0 && colorB.A != 0)
                    {
                        //then an intersection has been found.
                        return true;
                    }
                }
            }

            //No intersection found.
            return false;
        }

        /// <summary>
        /// Distance between 2 given positions.
        /// </summary>
        /// <param name="position1"></param>
        /// <param name="position2"></param>
        /// <returns></returns>
        private static float DistanceBetween2Positions(Vector2 position1, Vector2 position2)
        {
            // Plain Euclidean distance, computed in double and cast back to float. For example,
            // (0, 0) and (3, 4) give sqrt(9 + 16) = 5.
            float x = position1.X - position2.X;
            float y = position1.Y - position2.Y;
            return (float)Math.Sqrt(Math.Pow(x, 2) + Math.Pow(y, 2));
        }

        /// <summary>
        /// Helper for updating the scroll of the camera as the main player moves.
        /// </summary>
        /// <param name="viewport"></param>
        private void ScrollCamera(Viewport viewport)
        {
            // Calculate the edges of the screen.
            float marginWidth = viewport.Width * 0.35f;
            // Only the first player's position is checked, so Player2 never moves the camera. A
            // 35% margin on each side leaves a middle band, 30% of the width, where the camera
            // stays still. For example, a 1280-wide viewport at camera X 0 has a margin of 448, so
            // the band is 448–832.
            float marginScreenLeft = cameraPositionX + marginWidth;
            float marginScreenRight = cameraPositionX + viewport.Width - marginWidth;

            // The vertical margins work the same way. With a 720-high viewport the margin is 252,
            // so the band spans 252–468 below the camera's top.
            float marginHeight = viewport.Height * 0.35f;
            float marginScreenTop = cameraPositionY + marginHeight;
            float marginScreenBottom = cameraPositionY + viewport.Height - marginHeight;

            // Calculate how far to scroll when the player is near the edges of the screen.
            float cameraMovementX = 0.0f;
            float cameraMovementY = 0.0f;

            // The camera moves just far enough to bring the player back to the nearest margin. For
            // example, a player at X 900 with the band's right edge at 832 moves the camera by
            // +68, and a player left of the band gives a negative move.
            if (Player.Position.X < marginScreenLeft)
            {
                cameraMovementX = Player.Position.X - marginScreenLeft;
            }
            else if (Player.Position.X > marginScreenRight)
            {
                cameraMovementX = Player.Position.X - marginScreenRight;
            }

            // Above the top margin gives a negative move and below the bottom margin gives a
            // positive one. Otherwise the camera's Y stays put.
            if (Player.Position.Y < marginScreenTop)
            {
                cameraMovementY = Player.Position.Y - marginScreenTop;
            }
            else if (Player.Position.Y > marginScreenBottom)
            {
                cameraMovementY = Player.Position.Y - marginScreenBottom;
            }

            // Update the camera position.
            float maxCameraPositionX = Tile.Width * Width - viewport.Width;
            // The horizontal limit uses the viewport width, but the vertical limit subtracts a
            // fixed 720 from the level's height in pixels, tile height times Height.
            float maxCameraPositionY = Tile.Height * Height - 720;
            // Clamping keeps the camera from scrolling before the level's origin or past the
            // limits computed above. A large player jump is therefore cut off at the level edge,
            // not followed in full.
            cameraPositionX = MathHelper.Clamp(cameraPositionX + cameraMovementX, 0.0f, maxCameraPositionX);
            cameraPositionY = MathHelper.Clamp(cameraPositionY + cameraMovementY, 0.0f, maxCameraPositionY);
        }
    }
}
