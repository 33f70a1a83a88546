using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace GarlaRa
{
    /// <summary>
    /// Patrolling plow that drives along a ledge, turns at walls and drops, and charges any
    /// visible, non-stealthed, living player.
    /// </summary>
    class Snowplow
    {
        /// <summary>
        /// Also the pause before turning, in seconds; while waiting the plow plays its idle
        /// animation.
        /// </summary>
        protected const float MaxWaitTime   = 1.0f;                 // Wait time at the edge of a tile before switching directions
        protected const float MaxDeathTime  = 0.75f;

        protected Level level;

        protected Vector2 position;

        int medals;
        int platinum;
        int steel;

        protected int contactDamage;
        protected int currentHealth;

        protected Rectangle localBounds;
        bool iSeeYou;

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
        /// Get the amount of damage this object does to other objects on contact.
        /// </summary>
        public int ContactDamage
        {
            get { return contactDamage; }
        }

        /// <summary>
        /// Get or set the amount of damage this object can take before being removed from the game.
        /// </summary>
        public int CurrentHealth
        {
            get { return currentHealth; }
            set { currentHealth = value; }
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

        /// <summary>
        /// Get whether or not this enemy is currently alive and in the game.
        /// </summary>
        public bool IsAlive { get; private set; }

        /// <summary>
        /// Seeded at 6 so the first blocking tile seen counts as a new tile and raises tileNum.
        /// </summary>
        private int previousTileNum = 6;

        protected FaceDirection direction = FaceDirection.Left;
        protected float MoveSpeed = 128.0f;

        public Snowplow(Level level, Vector2 position, string spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = position;
            this.IsAlive = true;
            this.contactDamage = contactDamage;
            this.currentHealth = 5;

            LoadContent(spriteSet);
        }

        /// <summary>
        /// Loads a particular snowplow sprite sheet and sounds.
        /// </summary>
        public void LoadContent(string spriteSet)
        {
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
                FOV = new Rectangle(left - level.spotlightTexture.Width - 200, top, level.spotlightTexture.Width + 200, level.spotlightTexture.Height / 2);
            }

            Rectangle FOVBounds = this.FOV;

            // Calculate the range of tiles covered by the field of view.

            int leftTile = (int)Math.Floor((float)FOVBounds.Left / Tile.Width);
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
                        if (this.FOV.Intersects(FOVBounds))
                        {
                            if (leftTile != previousTileNum)
                            {
                                tileNum++;
                            }

                            previousTileNum = leftTile;

                            if (direction == FaceDirection.Right)
                            {
                                this.FOV.Width = level.spotlightTexture.Width + 200 - (tileNum * 64);
                            }
                            else
                            {
                                this.FOV.Width = level.spotlightTexture.Width + 200 - (tileNum * 64);
                                this.FOV.X = left - level.spotlightTexture.Width - 200 + (tileNum * 64);
                            }
                        }
                    }
                }
            }

            // Look-ahead point is half a hitbox width ahead in the facing direction.
            float enemyLookX = Position.X + localBounds.Width / 2 * (int)direction;
            int tileEnemyCheckX = (int)Math.Floor(enemyLookX / Tile.Width) - (int)direction;
            int tileEnemyCheckY = (int)Math.Floor((float)Position.Y / Tile.Height);

            // Player one is checked first; player two only matters when player one is not seen.
            if (this.FOV.Intersects(this.Level.Player.BoundingRectangle) && !this.Level.Player.isStealth && this.Level.Player.IsAlive)
            {
                this.iSeeYou = true;
                // Charge at 512 until the next turn.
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
                // While waiting at an edge with a player in view the plow stands facing the player.
                if (this.iSeeYou && !this.Level.Player.isStealth)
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

        /// <summary>
        /// Called when this enemy is killed by the player.
        /// </summary>
        public void OnKilled()
        {
            IsAlive = false;
            killedSound.Play();

            Random random = new Random();
            int randomItemNum = random.Next(0, 20);
            int randomMedalNum = random.Next(0, 100);
            int randomPlatNum = random.Next(0, 100);

            if (randomMedalNum <= 70)
            {
                medals = random.Next(3, 4);
            }

            steel = random.Next(1, 2);

            if (randomPlatNum <= 5)
            {
                platinum = 1;
            }

            // Item type is 5 to 10.
            int randomItemType = random.Next(5, 11);

            // An item drops on 16 of the 20 rolls, i.e. 80% of kills.
            if (randomItemNum <= 15)
            {
                this.Level.items.Add(new Item(this.level, new Vector2(this.BoundingRectangle.X, this.BoundingRectangle.Bottom - 22), medals, steel, platinum, randomItemType));
            }

            this.Level.Player.killCount++;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsAlive)
            {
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
            else if (this.MoveSpeed == 512)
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
