/*
 * Animates a map tile in one of two ways, chosen by the current level number. On levels 4 and 5 it
 * acts as a bat. Once a player comes within 100 pixels, a frame clock starts and plays seven
 * frames, and then the bat flies right for good. On every other level it loops four lava frames at
 * four per second. Update advances the timers and Draw repeats the same level test to pick a
 * source rectangle, so both must run each frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GarlaRa
{
    class AnimTile
    {
        Texture2D texture;
        /// <summary>
        /// Latches true the first time a player comes near. Nothing sets it back, so the bat keeps
        /// animating after the player leaves.
        /// </summary>
        bool areYouClose = false;
        float t = 0;
        Rectangle lavaRect1;
        Rectangle lavaRect2;
        Rectangle lavaRect3;
        Rectangle lavaRect4;
        Rectangle batRect1;
        Rectangle batRect2;
        Rectangle batRect3;
        Rectangle batRect4;
        Rectangle batRect5;
        Rectangle batRect6;
        Rectangle batRect7;
        /// <summary>
        /// Seconds of bat animation. It drops back to 1 on reaching 1.4, so after the first pass
        /// only the last three frames repeat.
        /// </summary>
        float time = 0f;

        public int lavaFrame;
      
        private Level level;
        private Vector2 position;

        public Level Level 
        { 
            get { return level; } 
        }

        public Vector2 Position 
        { 
            get { return position; } 
        }

        /// <summary>
        /// Spans the whole texture strip from the current position, not the size of one frame.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                return new Rectangle(
                    (int)position.X ,
                   (int)position.Y ,
                    texture.Width ,
                    texture.Height );

                
            }
        }
        private Color color = Color.White;
        public AnimTile(Level level, Vector2 position, Texture2D texture)
        {
            this.level = level;
            this.position = position;
            this.texture = texture;
            LoadContent();
        } 
        public void LoadContent()
        {
            // Frame k starts at k times a quarter of the strip width, and the quarter is truncated
            // first. A 256-pixel strip gives x = 0, 64, 128 and 192.
            lavaRect1 = new Rectangle(texture.Width / 4 * 0, 0, 64, 48);
            lavaRect2 = new Rectangle(texture.Width / 4 * 1, 0, 64, 48);
            lavaRect3 = new Rectangle(texture.Width / 4 * 2, 0, 64, 48);
            lavaRect4 = new Rectangle(texture.Width / 4 * 3, 0, 64, 48);

            // Bat frames step by a seventh of the same width and are 48 by 48. A 336-pixel strip
            // gives x = 0, 48, 96 and so on up to 288.
            batRect1 = new Rectangle(texture.Width / 7 * 0, 0, 48, 48);
            batRect2 = new Rectangle(texture.Width / 7 * 1, 0, 48, 48);
            batRect3 = new Rectangle(texture.Width / 7 * 2, 0, 48, 48);
            batRect4 = new Rectangle(texture.Width / 7 * 3, 0, 48, 48);
            batRect5 = new Rectangle(texture.Width / 7 * 4, 0, 48, 48);
            batRect6 = new Rectangle(texture.Width / 7 * 5, 0, 48, 48);
            batRect7 = new Rectangle(texture.Width / 7 * 6, 0, 48, 48);
        }

        public void Update(GameTime gameTime)
        {
            if(GameplayScreen.currentLevelNum == 4 || GameplayScreen.currentLevelNum == 5)
            {
                // Player2 is tested only when it exists and the first player is out of range.
                // Either one within 100 pixels starts the bat.
                if (DistanceBetween2Positions(level.Player.Position, Position) < 100)
                {
                    areYouClose = true;
                }
                else if (level.Player2 != null && DistanceBetween2Positions(level.Player2.Position, Position) < 100)
                {
                    areYouClose = true;
                }
            
                if (areYouClose == true)
                {
                    time += (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
                // Clamping to 1 rather than 0 keeps time above 0.8, so t keeps taking the frame
                // delta and the flight never stops.
                if (time >= 1.4)
                {
                    time = 1f;
                }
                // Past 0.8 s, t holds the last frame's delta. Multiplied by 512, it makes the bat
                // fly right at 512 pixels per second. Until then t stays 0 and the bat stays put.
                if (time > 0.8)
                {
                    t = (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
                position.X = Position.X + t * 512;
            } 
            else
            {
                // Four frames a second, wrapped. At 2.6 seconds of game time, 2.6 × 4 = 10.4
                // truncates to 10, and 10 % 4 = 2, so lavaRect3 is drawn.
                lavaFrame = (int)(gameTime.TotalGameTime.TotalSeconds * 4) % 4;
            }
        }

        /// <summary>
        /// Straight-line distance by Pythagoras. An offset of 3 and 4 pixels gives 5.
        /// </summary>
        private static float DistanceBetween2Positions(Vector2 position1, Vector2 position2)
        {
            float dx = position1.X - position2.X;
            float dy = position1.Y - position2.Y;

            return (float)Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (GameplayScreen.currentLevelNum == 4 || GameplayScreen.currentLevelNum == 5)
            {
                // Each 0.2-second band shows the next bat frame. A time of 0.5 draws batRect3, and
                // anything above 1.2 draws batRect7.
                if (time >= 0f && time <= 0.2)
                {
                    spriteBatch.Draw(texture, Position, batRect1, color);
                }
                else if (time > 0.2 && time <= 0.4)
                {
                    spriteBatch.Draw(texture, Position, batRect2, color);
                }
                else if (time > 0.4 && time <= 0.6)
                {
                    spriteBatch.Draw(texture, Position, batRect3, color);
                }
                else if (time > 0.6 && time <= 0.8)
                {
                    spriteBatch.Draw(texture, Position, batRect4, color);
                }
                else if (time > 0.8 && time <= 1f)
                {
                    spriteBatch.Draw(texture, Position, batRect5, color);
                }
                else if (time > 1f && time <= 1.2)
                {
                    spriteBatch.Draw(texture, Position, batRect6, color);
                }
                else
                {
                    spriteBatch.Draw(texture, Position, batRect7, color);
                }
            } else
            { 
                // Any lavaFrame other than 0, 1 or 2 falls through to the fourth frame.
                if (lavaFrame == 0)
                {
                    spriteBatch.Draw(texture, Position, lavaRect1, color);
                }
                else if (lavaFrame == 1)
                {
                    spriteBatch.Draw(texture, Position, lavaRect2, color);
                } else if (lavaFrame == 2)
                {
                    spriteBatch.Draw(texture, Position, lavaRect3, color);
                } else
                {
                    spriteBatch.Draw(texture, Position, lavaRect4, color);
                }
            }
        }
    }
}
