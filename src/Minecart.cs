using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GarlaRa
{
    /// <summary>
    /// Patrolling enemy that walks along a ledge, turns at walls and drops, and charges any
    /// visible, non-stealthed, living player.
    /// </summary>
    class Minecart{
        /// <summary>
        /// Also the pause before turning, in seconds; while waiting the enemy plays its idle
        /// animation.
        /// </summary>
        protected const float MaxWaitTime   = 1.0f;                 // Wait time at the edge of a tile before switching directions
        protected const float MaxDeathTime  = 0.75f;

        SpriteFont font;

        protected Level level;

        protected Vector2 position;

        int medals;
        int platinum;
        int steel;

        protected int contactDamage;
        protected int currentHealth;
        protected int maxHealth;

        protected Rectangle localBounds;
        public bool iSeeYou;

        int tileNum;

        Rectangle FOV;

        Animation runAnimation;
        Animation idleAnimation;
        Animation dieAnimation;
        Animation attackAnimation;
        AnimationPlayer sprite;

        SoundEffect killedSound;

        protected float waitTime;
        protected float deathTime;

        /// <summary>
        /// Get the level this belongs to.
        /// </summary>
        public Level Level
        {
            get { return level; }
        }

        /// <summary>
        /// Get the position of this object in the world, relative to the bottom center of its bounding rectangle.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
        }

        /// <summary>
        /// Get or set the amount of damage this object does to other objects on contact.
        /// </summary>
        public int ContactDamage
        {
            get { return contactDamage; }
            set { contactDamage = value; }
        }

        /// <summary>
        /// Get or set the amount of damage this object can take before being removed from the game.
        /// </summary>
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

        /// <summary>
        /// Get the bounding rectangle of this enemy in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // Position is the sprite's bottom-centre, so subtracting the origin gives the
                // frame's top-left before adding the local hitbox offset.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        public Rectangle SpotlightRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                if (direction == FaceDirection.Right)
                {
                    // Facing right the cone starts at the hitbox's right edge; facing left it ends
                    // at the hitbox's left edge, as the FOV used in Update does.
                    return new Rectangle(left + localBounds.Width, top, level.spotlightTexture.Width + 200, level.spotlightTexture.Height / 2);
                }
                else
                {                    
                    return new Rectangle(left - level.spotlightTexture.Width - 200, top, level.spotlightTexture.Width + 200, level.spotlightTexture.Height / 2);
                }
            }
        }

        /// <summary>
        /// Get whether or not this enemy is currently alive and in the game.
        /// </summary>
        public bool IsAlive { get; private set; }

        /// <summary>
        /// Reset with tileNum every frame before the scan, so the first blocking tile seen counts
        /// as a new tile and raises tileNum.
        /// </summary>
        private int previousTileNum = 6;

        protected FaceDirection direction = FaceDirection.Left;
        protected float MoveSpeed = 128.0f;

        public Minecart(Level level, Vector2 position, string spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = position;
            this.IsAlive = true;
            this.contactDamage = contactDamage;
            // Starting health is 5; LoadContent sets MaxHealth to the same value.
            this.currentHealth = 5;

            LoadContent(spriteSet);
        }

        /// <summary>
        /// Loads a particular minecart sprite sheet and sounds.
        /// </summary>
        public void LoadContent(string spriteSet)
        {
            font = Level.Content.Load<SpriteFont>("font24");

            // Load animations.
            spriteSet = "Sprites/" + spriteSet + "/";
            runAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Run"), 0.1f, true);
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.1f, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Attack"), 0.15f, false);
            sprite.PlayAnimation(idleAnimation);
            // Calculate bounds within texture size.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            // Load sounds.            
            killedSound = Level.Content.Load<SoundEffect>("Sounds/MonsterKilled");
            this.MaxHealth = 5;
        }
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (!IsAlive)
            {
                return;
            }

            // Recharged every living frame so the death animation gets its full 0.75 seconds once
            // killed.
            deathTime = MaxDeathTime;

            int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
            int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

            if (direction == FaceDirection.Right)
            {
                FOV = new Rectangle(left + localBounds.Width, top, level.spotlightTexture.Width + 200, level.spotlightTexture.Height / 2);
            }
            else
            {
                // Facing left the cone lies entirely before the hitbox, shifted by the full width
                // plus 200.
                FOV = new Rectangle(left - level.spotlightTexture.Width - 200, top, level.spotlightTexture.Width + 200, level.spotlightTexture.Height / 2);
            }

            Rectangle FOVBounds = this.FOV;
            tileNum = 0;
            previousTileNum = int.MinValue;

            // Calculate the range of tiles covered by the field of view.

            int leftTile = (int)Math.Floor((float)FOVBounds.Left / Tile.Width);
            // Ceiling minus one includes a column the right edge only partly covers, so a wall
            // just inside the cone is seen.
            int rightTile = (int)Math.Ceiling(((float)FOVBounds.Right / Tile.Width)) - 1;
            int topTile = (int)System.Math.Floor((float)FOVBounds.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling(((float)FOVBounds.Bottom / Tile.Height)) - 1; 
            
            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    TileCollision collision = level.GetCollision(x, y);
                    // If this is a collidable tile, shorten the field of view.
                    if (collision == TileCollision.Impassable || collision == TileCollision.Platform)
                    {
                        // Always true, since FOVBounds is a copy of FOV taken before the loop.
                        if (this.FOV.Intersects(FOVBounds))
                        {
                            if (leftTile != previousTileNum)
                            {
                                // leftTile is the same for every hit of one frame, so tileNum
                                // reaches 1 however many blockers are in the cone.
                                tileNum++;
                            }
                            
                            previousTileNum = leftTile;

                            if (direction == FaceDirection.Right)
                            {
                                // Each counted tile cuts 64 pixels off the cone: with a 300-wide
                                // texture and tileNum 1 the width is 300 + 200 - 64 = 436.
                                this.FOV.Width = level.spotlightTexture.Width + 200 - (tileNum * Tile.Width);
                            }
                            else
                            {
                                this.FOV.Width = level.spotlightTexture.Width + 200 - (tileNum * Tile.Width);
                                // Facing left the cone is trimmed at its far left end, so the
                                // start moves right by the same 64 per tile.
                                this.FOV.X = left - level.spotlightTexture.Width - 200 + (tileNum * Tile.Width);
                         }
                        }
                    }
                }
            }

            // Look-ahead point is half a hitbox width ahead in the facing direction; FaceDirection
            // is used as -1 or +1.
            float enemyLookX = Position.X + localBounds.Width / 2 * (int)direction;
            int tileEnemyCheckX = (int)Math.Floor(enemyLookX / Tile.Width) - (int)direction;
            int tileEnemyCheckY = (int)Math.Floor(Position.Y / Tile.Height);

            // Player one is checked first; player two only matters when player one is not seen.
            if (this.FOV.Intersects(this.Level.Player.BoundingRectangle) && !this.Level.Player.isStealth && this.Level.Player.IsAlive)
            {
                this.iSeeYou = true;
                // Sighting sets the charge speed of 512; it only drops back to 128 after a turn,
                // so the enemy keeps charging after losing sight.
                this.MoveSpeed = 512.0f;
            }
            else if (this.Level.Player2 != null && this.FOV.Intersects(this.Level.Player2.BoundingRectangle) && !this.Level.Player2.isStealth && this.Level.Player2.IsAlive)
            {
                this.iSeeYou = true;
                this.MoveSpeed = 512.0f;
            }
            else
            {
                this.iSeeYou = false;
            }

            // If we are about to run into a wall or off a cliff, start waiting.
            if (waitTime > 0)
            {
                // While waiting at an edge with a player in view the timer is frozen, so the enemy
                // stands facing the player instead of turning away.
                if (this.iSeeYou)
                {
                    return;
                }

                // Wait for some amount of time.
                waitTime = Math.Max(0.0f, waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds);
                if (waitTime <= 0.0f)
                {
                    // Then turn around.
                    this.MoveSpeed = 128.0f;
                    direction = (FaceDirection)(-(int)direction);
                    // Resets the wall count so the new direction's cone starts at full length.
                    tileNum = 0;
                }
            }
            else if (level.GetCollision(tileEnemyCheckX + (int)direction, tileEnemyCheckY - 1) == TileCollision.Impassable || 
                level.GetCollision(tileEnemyCheckX + (int)direction, tileEnemyCheckY) == TileCollision.Passable)
            {
                waitTime = MaxWaitTime;
            }
            else
            {
                // Move in the current direction.
                Vector2 velocity = new Vector2((int)direction * MoveSpeed * elapsed, 0.0f);
                position = position + velocity;
            }
        }

        //the angle between the player and the object in radians ° * Math.PI()/180 = value in radians
        private static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
                return -(float)System.Math.Atan2(aTarget.X - aPlayer.X, aTarget.Y - aPlayer.Y);
        }

        /// <summary>
        /// Called when this enemy is killed by the player.
        /// </summary>
        public void OnKilled()
        {
            IsAlive = false;
            killedSound.Play();

            // A new Random per kill is seeded from the clock, so kills in the same tick roll
            // identical drops.
            Random random = new Random();
            int randomItemNum = random.Next(0, 20);
            int randomMedalNum = random.Next(0, 100);
            int randomPlatNum = random.Next(0, 100);

            // Random.Next has an exclusive upper bound, so medals is always 3 when this 71-in-100
            // roll passes, and steel is always 2.
            if (randomMedalNum <= 70)
            {
                medals = random.Next(3, 4);
            }

            steel = random.Next(2, 3);

            // Platinum is set to 1 on a 16-in-100 roll; otherwise it keeps any earlier value.
            if (randomPlatNum <= 15)
            {
                platinum = 1;
            }

            // Money is 7 to 12.
            int money = random.Next(7, 13);

            // An item drops on 16 of the 20 rolls, i.e. 80% of kills.
            if (randomItemNum <= 15)
            {
                this.Level.items.Add(new Item(this.level, new Vector2(this.BoundingRectangle.X, this.BoundingRectangle.Bottom - 22), medals, steel, platinum, money));
            }

            // Kills always credit player one, even in co-op.
            this.Level.Player.killCount++;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsAlive)
            {
                // The dead enemy keeps drawing its die animation until deathTime runs below zero,
                // then stops being drawn.
                deathTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.PlayAnimation(dieAnimation);
                if (deathTime < 0.0f)
                {
                    return;
                }
            }
            else if (!this.Level.Player.IsAlive 
                || (this.Level.Player2 != null && !this.Level.Player2.IsAlive) 
                || this.Level.ReachedExit 
                || waitTime > 0)
            {
                sprite.PlayAnimation(idleAnimation);
            }
            else if(this.MoveSpeed == 512)
            {
                sprite.PlayAnimation(attackAnimation);
            }
            else
            {
                sprite.PlayAnimation(runAnimation);
            }
            // Draw facing the way the enemy is moving.
            SpriteEffects flip = (int)direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            sprite.Draw(gameTime, spriteBatch, Position, flip);
        }
    }
}
