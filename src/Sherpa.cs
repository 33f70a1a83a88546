/*
 * Runs a patrolling enemy that walks along a platform, pauses and turns at walls and ledges, and
 * sees players through a view rectangle that solid tiles can cut short. Update rebuilds that
 * rectangle every frame and sets iSeeYou and a higher speed when a living, unstealthed player is
 * inside it. It then either waits, turns or moves. Draw picks the animation from the same state.
 * OnKilled stops Update, may add a loot item to the level's list and counts the kill. Draw then
 * plays the death animation for deathTime before the enemy stops being drawn.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GarlaRa
{
    class Sherpa
    {
        /// <summary>
        /// Seconds spent paused at a wall or ledge before turning around.
        /// </summary>
        protected const float MaxWaitTime = 1.0f;
        /// <summary>
        /// Seconds the death animation is drawn after OnKilled. Update resets deathTime to this on
        /// every living frame.
        /// </summary>
        protected const float MaxDeathTime = 0.75f;
        SpriteFont font;

        protected Level level;
        protected Vector2 position;
        /// <summary>
        /// These three hold the drop amounts rolled in OnKilled and handed to the new Item.
        /// </summary>
        private int medals;
        private int platinum;
        private int steel;
        protected int contactDamage;
        protected int currentHealth;
        protected int maxHealth;

        public Level Level
        {
            get { return level; }
        }

        public Vector2 Position
        {
            get { return position; }
        }

        public int ContactDamage
        {
            get { return contactDamage; }
            set { contactDamage = value; }
        }

        public int CurrentHealth
        {
            get { return currentHealth; }
            set { currentHealth = value; }
        }

        public int MaxHealth
        {
            get { return maxHealth; }
            set { maxHealth = value; }
        }

        protected Rectangle localBounds;
        /// <summary>
        /// Gets a rectangle which bounds this enemy in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // The sprite origin is subtracted and then the localBounds offset is added. For
                // example, position (500, 300), origin (32, 64) and localBounds (21, 20, 22, 44)
                // give left 468 + 21 = 489 and top 236 + 20 = 256.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        /// <summary>
        /// Gets a rectangle which bounds the spotlight of this enemy in world space.
        /// </summary>
        public Rectangle SpotlightRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;


                // Same size on either side, always just ahead of the body; only the left edge
                // moves with the facing.
                if (direction == FaceDirection.Right)
                {
                    // It is 300 px wider than the first view rectangle that Update builds and
                    // tests against players.
                    return new Rectangle(left + localBounds.Width, top,
                                         level.spotlightTexture.Width + 200, level.spotlightTexture.Height / 2);
                }
                else
                {
                    return new Rectangle(left - level.spotlightTexture.Width - 200, top,
                                         level.spotlightTexture.Width + 200, level.spotlightTexture.Height / 2);
                }

            }
        }

        public bool IsAlive
        {
            get;
            private set;
        }

        /// <summary>
        /// Recomputed on every living Update. It is true only while a player is inside the view
        /// rectangle.
        /// </summary>
        public bool iSeeYou;
        
       
        private int testTile = 196;

        private int tileNum = 0;
        /// <summary>
        /// Update sets this to int.MinValue before each scan, so the first blocking tile always
        /// counts.
        /// </summary>
        private int previousTileNum = 6;
        private Rectangle FOV = new Rectangle();

        // Animations
        private Animation runAnimation;
        private Animation idleAnimation;
        private Animation dieAnimation;
        private Animation attackAnimation;
        private AnimationPlayer sprite;

        private SoundEffect killedSound;

        protected float waitTime;

        /// <summary>
        /// Used as a signed unit: it is multiplied by speed and half the body width, and negated to
        /// turn around.
        /// </summary>
        protected FaceDirection direction = FaceDirection.Left;
        protected float deathTime;

        /// <summary>
        /// Starts at 64, becomes 512 when a player is seen and 128 after each turn. Draw treats 512
        /// as attacking.
        /// </summary>
        protected float MoveSpeed = 64.0f;

        public Sherpa(Level level, Vector2 position, String spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = position;

            this.IsAlive = true;

            this.contactDamage = contactDamage;
            // Starts at 14, the same value LoadContent gives MaxHealth.
            this.currentHealth = 14;

            // Runs after level is set, because LoadContent reads level.Content.
            LoadContent(spriteSet);
        }


        /// <summary>
        /// Loads a particular enemy sprite sheet and sounds.
        /// </summary>
        public void LoadContent(string spriteSet)
        {
            font = level.Content.Load<SpriteFont>("font24");
            // Load animations.
            spriteSet = "Sprites/" + spriteSet + "/";
            runAnimation = new Animation(level.Content.Load<Texture2D>(spriteSet + "Run"), 0.1f, true);
            idleAnimation = new Animation(level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(level.Content.Load<Texture2D>(spriteSet + "Die"), 0.1f, false);
            attackAnimation = new Animation(level.Content.Load<Texture2D>(spriteSet + "Attack"), 0.15f, false);
            sprite.PlayAnimation(idleAnimation);

            // Calculate bounds within texture size.            
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            // For a 64 by 64 frame: width 22, left 21, height 44 and top 20. The box is centred
            // and sits on the frame's bottom. Its height comes from the frame width, not the frame
            // height.
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            // Load sounds.            
            killedSound = level.Content.Load<SoundEffect>("Sounds/LOLZ1");

            MaxHealth = 14;
            
        }
 

        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (!IsAlive)
                return;

            // Keeps deathTime full while alive, so the countdown in Draw starts from 0.75 s once
            // the enemy dies.
            deathTime = MaxDeathTime;

             int left = ((int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X);
            var top = ((int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y);

            if (direction == FaceDirection.Right)
            {
                // Facing right, the view starts at the body's right edge. It is 100 px narrower
                // than the spotlight texture and half its height.
                FOV = new Rectangle(left + localBounds.Width, top,
                                     level.spotlightTexture.Width - 100, level.spotlightTexture.Height / 2);
            }
            else
            {
                // Facing left, the view mirrors the right-facing case and ends exactly at the
                // body's left edge.
                FOV = new Rectangle(left - level.spotlightTexture.Width + 100, top,
                                     level.spotlightTexture.Width - 100, level.spotlightTexture.Height / 2);
            }

            // Calculate tile position based on the side we are walking towards.
            Rectangle bounds = FOV;
            tileNum = 0;
            previousTileNum = int.MinValue;
            // The tile range covers the unshortened view. Right and bottom use Ceiling minus 1, so
            // a tile that only touches an edge is left out. With 64 px tiles, Left 100 and Right
            // 400 scan columns 1 through 6.
            int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling((float)bounds.Right / Tile.Width) - 1;
            int topTile = (int)Math.Floor((float)bounds.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling((float)bounds.Bottom / Tile.Height) - 1;
            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    TileCollision collision = Level.GetCollision(x, y);
                    // Only impassable and platform tiles block sight. Passable tiles leave the
                    // view as it is.
                    if (collision == TileCollision.Impassable || collision == TileCollision.Platform)
                    {

                        if (FOV.Intersects(bounds))
                        {

                            // Both are reset each frame and leftTile is the same for every tile
                            // of it, so a blocking tile in view shrinks it by one tile width. For
                            // example, spotlight width 600 gives 300 - 64 = 236 px.
                            if (leftTile != previousTileNum)
                            {
                                tileNum++;
                            }
                            previousTileNum = leftTile;
                            testTile--;

                            // The view is rebuilt from half the spotlight width minus the counted
                            // tiles, anchored on the same body edge as before.
                            if (direction == FaceDirection.Right)
                            {
                                FOV = new Rectangle(left + localBounds.Width, top,
                                                     level.spotlightTexture.Width / 2 - (tileNum * Tile.Width), level.spotlightTexture.Height / 2);
                            }
                            else
                            {
                                FOV = new Rectangle(left - level.spotlightTexture.Width / 2 + (tileNum * Tile.Width),
                                                    top, level.spotlightTexture.Width / 2 - (tileNum * Tile.Width),
                                                    level.spotlightTexture.Height / 2);
                            }
                            
                            
                            
                        }
                    }
                }
            }

            // Calculate tile position based on the side we are walking towards.
            float posX = Position.X + localBounds.Width / 2 * (int)direction;
            // posX is shifted half a body width toward the facing side. Subtracting direction here
            // and adding it back in the test below means the test looks at the column that holds
            // posX.
            int tileX = (int)Math.Floor(posX / Tile.Width) - (int)direction;
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);


            // Player is tested first, and Player2 only if present and Player was not seen. Losing
            // sight does not lower MoveSpeed; it stays high until the next turn.
            if (FOV.Intersects(Level.Player.BoundingRectangle) && !Level.Player.isStealth && Level.Player.IsAlive)
            {
                iSeeYou = true;
                MoveSpeed = 512f;
            }
            else
                if (Level.Player2 != null && FOV.Intersects(Level.Player2.BoundingRectangle) && !Level.Player2.isStealth && Level.Player2.IsAlive)
                {
                    iSeeYou = true;
                    MoveSpeed = 512f;
                }
                else
                {
                    iSeeYou = false;
                }

            // If we are about to run into a wall or off a cliff, start waiting.
            if (waitTime > 0)
            {
                // While a player is in view, the wait timer is frozen, so the enemy neither turns
                // nor moves.
                if (iSeeYou)
                    return;

                // Wait for some amount of time.
                waitTime = Math.Max(0.0f, waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds);
                // Math.Max clamps the timer at zero, so this branch runs once per wait.
                if (waitTime <= 0.0f)
                {
                    MoveSpeed = 128f;
                    // Then turn around.
                    direction = (FaceDirection)(-(int)direction);
                    tileNum = 0;
                }
            }
            else if (Level.GetCollision(tileX + (int)direction, tileY - 1) == TileCollision.Impassable || Level.GetCollision(tileX + (int)direction, tileY) == TileCollision.Passable)
            {
                // Wait when we reach the end of the platform.
                waitTime = MaxWaitTime;
            }
            else
            {
                // Move in the current direction.
                Vector2 velocity = new Vector2((int)direction * MoveSpeed * elapsed, 0.0f);
                // Velocity is pixels per second times elapsed seconds. For example, 128 × 0.016 is
                // about 2 px per frame.
                position = position + velocity;
            }
        }

        //routine to return the angle between target position and our direction
        private static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
            //select the angle based on input mags
            return -(float)Math.Atan2(aTarget.X - aPlayer.X, aTarget.Y - aPlayer.Y);
        }

        /// <summary>
        /// Called when this enemy is killed
        /// </summary>
        public void OnKilled()
        {
            // Clearing IsAlive makes Update return early and makes Draw start the death countdown.
            IsAlive = false;

            // Play killed sound.
            killedSound.Play();

            Random random = new Random(); 
            // itemChance is 0 to 19, so the item drop happens on 16 of 20 rolls. steelChance at 75
            // or below passes 76 of 100 rolls and gives 2 or 3 steel. platinumChance at 80 or
            // below passes 81 of 100. money is 13 to 16, and medals are always 6.
            int itemChance = random.Next(20);
            int steelChance = random.Next(100);
            int platinumChance = random.Next(100);

            medals = 6;

            if (steelChance <= 75)
            {
                steel = random.Next(2, 4);
            }
            // When a roll fails, the field keeps its previous value, which is 0 on a new instance.
            if (platinumChance <= 80)
            {
                platinum = 1;
            }

            int money = random.Next(13, 17);

            if (itemChance <= 15)
            {
                // The item appears at the body's left edge, 22 px above its bottom.
                Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22),
                    medals, steel, platinum, money));
            }
            // The kill is always added to Level.Player's count.
            Level.Player.killCount++;
        }

        /// <summary>
        /// Draws the animated enemy.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsAlive)
            {
                // Counts down from the value Update last set. Once it drops below zero, nothing is
                // drawn.
                deathTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.PlayAnimation(dieAnimation);

                if (deathTime < 0)
                    return;

            }
            else
                if (Level.Player.IsAlive == false || (Level.Player2 != null && Level.Player2.IsAlive == false) || (this.Level.ReachedExit || waitTime > 0))
            {
                sprite.PlayAnimation(idleAnimation);
            }
                else
                    if (MoveSpeed == 512)
                    {
                        sprite.PlayAnimation(attackAnimation);
                    }
                    else
                    {
                        sprite.PlayAnimation(runAnimation);
                    }

            // Draw facing the way the enemy is moving.
            SpriteEffects flip = (int)this.direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            // A positive direction flips the sprite horizontally, so the unflipped art faces left.
            sprite.Draw(gameTime, spriteBatch, Position, flip);
        }

    }
}
