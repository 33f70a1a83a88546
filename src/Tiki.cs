#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace GarlaRa
{
    /// <summary>
    /// Patrolling enemy with a forward view rectangle that solid tiles shorten; it attacks visible,
    /// non-stealthed players.
    /// </summary>
    class Tiki
    {
        #region Fields
        SpriteFont font;

        Level level;
        Vector2 position;
        protected int contactDamage;
        protected int currentHealth;
        protected int maxHealth;

        public bool isAttacking = false;
        public float maxAttackTime = 0.8f;
        public float attackTime = 0f;

        //Tile hitbox
        int tileNum = 0;
        /// <summary>
        /// Reset with tileNum every frame to a column no scan can have, so the first blocking tile
        /// counts as new.
        /// </summary>
        int previousTileNum = 6;
        Rectangle FOV;

        int medals;
        int platinum;
        int steel;

        protected Rectangle localBounds;
        public bool iSeeYou = false;

        private Animation runAnimation;
        private Animation idleAnimation;
        private Animation dieAnimation;
        private Animation attackAnimation;
        private AnimationPlayer sprite;

        private SoundEffect killedSound;


        protected FaceDirection direction = FaceDirection.Left;

        protected float waitTime;
        protected const float MaxWaitTime = 1.0f;

        protected const float MoveSpeed = 128.0f;

        protected float deathTime;
        protected const float MaxDeathTime = 0.75f;


        #endregion

        #region Properties

        /// <summary>
        /// The level which owns this Enemy.
        /// </summary>
        public Level Level
        {
            get { return level; }
        }

        /// <summary>
        /// Position in world space of the bottom center of this enemy.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
        }

        /// <summary>
        /// Gets the damage this enemy inflicts on the player.
        /// </summary>
        public int ContactDamage
        {
            get { return contactDamage; }
            set { contactDamage = value; }
        }

        /// <summary>
        /// Gets the current health of this enemy.
        /// </summary>
        public int CurrentHealth
        {
            get { return currentHealth; }
            set { currentHealth = value; }
        }

        /// <summary>
        /// Gets the maximum health of this enemy.
        /// </summary>
        public int MaxHealth
        {
            get { return maxHealth; }
            set { maxHealth = value; }
        }

        /// <summary>
        /// World-space hitbox: the sprite's top-left (position minus origin) offset by the local
        /// bounds from the idle frame.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        /// <summary>
        /// The rectangle on the ground in world space where the enemy can attack the player.
        /// </summary>
        public Rectangle MeleeRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - 70);
                int top = (int)Math.Round(Position.Y - 137);

                if (direction == FaceDirection.Right)
                {
                    return new Rectangle(left + 64, top, 96, 128);
                }
                else
                {
                    return new Rectangle(left - 32, top, 96, 128);
                }
            }
        }
        public Rectangle SpotlightRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - 70);
                int top = (int)Math.Round(Position.Y - 137);

                // Facing right, the spotlight starts past the melee area; facing left it ends at
                // left, same width either way.
                if (direction == FaceDirection.Right)
                {
                    return new Rectangle(left + 128, top, 196, 128);
                }
                else
                {
                    return new Rectangle(left - 196, top, 196, 128);
                }
            }
        }


        /// <summary>
        /// Gets if this enemy is still active. An enemy who is not alive will be removed.
        /// </summary>
        public bool IsAlive { get; private set; }

        #endregion

        #region Initialization

        /// <summary>
        /// Constructs a new Enemy.
        /// </summary>
        public Tiki(Level level, Vector2 position, string spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = position;

            this.IsAlive = true;
            this.contactDamage = contactDamage;

            // Level 18 gives tougher enemies; LoadContent sets MaxHealth to match.
            if (GameplayScreen.currentLevelNum == 18)
            {
                this.currentHealth = 20;
            }

            else
            {
               this.currentHealth = 12;
            }

            LoadContent(spriteSet);
        }

        /// <summary>
        /// Loads a particular enemy sprite sheet and sounds.
        /// </summary>
        public void LoadContent(string spriteSet)
        {
            font = Level.Content.Load<SpriteFont>("font24");
            // Load animations.
            spriteSet = "Sprites/" + spriteSet + "/";
            runAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Run"), 0.1f, true);
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.07f, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Attack"), 0.1f, true);

            // sprite is a field of type AnimationPlayer assigned nowhere here, so its default
            // value is used.
            sprite.PlayAnimation(idleAnimation);

            // Calculate bounds within texture size.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            // Bounds are 35% of the frame wide and centred; height is 70% of the frame width,
            // anchored to the frame bottom.
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            killedSound = Level.Content.Load<SoundEffect>("Sounds/LOLZ1");

            if (GameplayScreen.currentLevelNum == 18)
            {
                maxHealth = 20;
            }

            else
            {
                MaxHealth = 12;
            }
            
            
        }

        #endregion

        #region Update
        /// <summary>
        /// Paces back and forth along a platform, waiting at either end.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Calculate tile position based on the side we are walking towards.
            float posX = Position.X + localBounds.Width / 2 * (int)direction;
            // Subtracting the direction undoes the half-width step so tileX is the tile the enemy
            // stands in.
            int tileX = (int)Math.Floor(posX / Tile.Width) - (int)direction;
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (!IsAlive)
                return;

            // Reset each frame while alive so Draw counts the death animation down from the full
            // time once killed.
            deathTime = MaxDeathTime;

            // While attacking the timer counts down until just below -0.1; otherwise it is reset
            // to the full attack time.
            if (isAttacking == true && attackTime > -0.1f)
            {
                attackTime -= elapsed;
            }
            else
            {
                attackTime = maxAttackTime;
            }

            // Keeps attackTime within plus or minus maxAttackTime, so it never falls below -0.8.
            attackTime = MathHelper.Clamp(attackTime, -maxAttackTime, maxAttackTime);

            //FOV Dynamic hitbox
            int left = (int)Math.Round(Position.X - 144);
            int top = (int)Math.Round(Position.Y - 137);
            if (direction == FaceDirection.Right)
            {
                // Both sides give the view the spotlight texture's width minus 100; facing left
                // its right edge is Position.X - 7.
                FOV = new Rectangle(left + 137, top, level.spotlightTexture.Width - 100, level.spotlightTexture.Height);
            }
            else
            {
                FOV = new Rectangle(left - level.spotlightTexture.Width + 237, top, level.spotlightTexture.Width - 100, level.spotlightTexture.Height);
            }

            Rectangle bounds = FOV;
            tileNum = 0;
            previousTileNum = int.MinValue;
            // Tile range covered by the view; Ceiling then -1 keeps an edge lying exactly on a
            // tile border out of the next tile.
            int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
            int topTile = (int)Math.Floor((float)bounds.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling(((float)bounds.Bottom / Tile.Height)) - 1;

            // For each potentially colliding tile,
            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    TileCollision collision = Level.GetCollision(x, y);

                    if (collision == TileCollision.Impassable || collision == TileCollision.Platform)
                    {
                        // bounds is a copy of the first FOV, so this check only fails once the
                        // view has been cut off from it.
                        if (FOV.Intersects(bounds))
                        {
                            // Both are reset each frame and leftTile is the same for every tile
                            // of it, so a blocking tile in the view shortens it by one tile.
                            if (leftTile != previousTileNum)
                            {
                                tileNum++;
                            }

                            previousTileNum = leftTile;

                            if (direction == FaceDirection.Right)
                            {
                                FOV = new Rectangle(left + 137, top, level.spotlightTexture.Width - 100 - (tileNum * Tile.Width), level.spotlightTexture.Height);
                            } 
                            else
                            {
                                // Facing left, the left edge moves right by the same 64 pixels per
                                // counted tile, keeping the edge near the enemy fixed.
                                FOV = new Rectangle(left - level.spotlightTexture.Width + 237 + ( tileNum * Tile.Width), top, level.spotlightTexture.Width - 100 - (tileNum * Tile.Width), level.spotlightTexture.Height);
                            }
                                                 
                        }
                    }
                }
            }

            
            // check spotlight rectangle for player rectangle
            if (FOV.Intersects(this.Level.Player.BoundingRectangle) && this.Level.Player.isStealth == false && this.Level.Player.IsAlive)
            {
                
                iSeeYou = true;
                isAttacking = true;
            }
                      
            else if (((this.Level.Player2) != null) && FOV.Intersects(this.Level.Player2.BoundingRectangle) && this.Level.Player2.isStealth == false && this.Level.Player2.IsAlive )
             {
                iSeeYou = true;
                isAttacking = true;
             }

            else
            {
                iSeeYou = false;
                isAttacking = false;
            }
                    

            // If we are about to run into a wall or off a cliff, start waiting.
            if (waitTime > 0)
            {
                // A seen, non-stealthed player freezes the wait so the enemy stays facing them
                // instead of turning away.
                if (iSeeYou == true)
                {
                    return;
                }
                
                // Wait
                waitTime = Math.Max(0.0f, waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds);

                if (waitTime <= 0.0f)
                {
                    // Then turn around
                    direction = (FaceDirection)(-(int)direction);
                }
            }
            else
            {
                // If we are about to run into a wall or off a cliff, start waiting.
                if (Level.GetCollision(tileX + (int)direction, tileY - 1) == TileCollision.Impassable
                    || Level.GetCollision(tileX + (int)direction, tileY) == TileCollision.Passable)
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
                
                
         }
            

        /// <summary>
        /// The drawing vector in relation to the attahing transform position
        /// </summary>
        /// <param name="aPlayer">The player's position</param>
        /// <param name="aTarget">The enemy's transform position</param>
        /// <returns></returns>
        private static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
            // Atan2 takes (dx, dy) here, not (dy, dx), so the angle is measured from the Y axis,
            // then negated.
            return (float)-(Math.Atan2(aTarget.X - aPlayer.X, aTarget.Y - aPlayer.Y));
        }

        /// <summary>
        /// Called when the enemy is killed.
        /// </summary>
        public void OnKilled()
        {
            IsAlive = false;

            killedSound.Play();

            level.enemyCount--;

            //Drops
            Random rand = new Random();
            // dropChance 0 to 12 out of 0 to 19 gives 13 in 20 chance of a drop.
            int dropChance = rand.Next(20);
            // Chance rolls are 0 to 99, so "<= 80" passes 81 times in 100 and "<= 75" 76 times.
            int medalChance = rand.Next(100);
            int steelChance = rand.Next(100);
            int platinumChance = rand.Next(100);
            

            if (medalChance <= 80)
            {
                medals = 3;
            }

            if (steelChance <= 80)
            {
                // The upper bound is exclusive, so this always returns 2.
                steel = rand.Next(2, 3);
            }

            if (platinumChance <= 75)
            {
                platinum = 2;
            }

            // Money drop is 7 to 10; the upper bound is exclusive.
            int money = rand.Next(7,11);

            // Levels 12 and 18 use fixed drops: level 18 a richer item, level 12 an empty one.
            if (GameplayScreen.currentLevelNum != 12 && GameplayScreen.currentLevelNum != 18)
            {
                if (dropChance <= 12)
                {
                    this.Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), medals, steel, platinum, money));
                }
            }

            else
            {
                if (GameplayScreen.currentLevelNum == 18)
                {
                    if (dropChance <= 12)
                    {
                        this.Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), 4, 2, 1, 16));
                    }
                }

                else
                {
                    if (dropChance <= 12)
                    {
                        this.Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), 0, 0, 0, 0));
                    }
                }
                
            }
            this.Level.Player.killCount++;           
         
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the animated Enemy.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsAlive)
            {
                // Counts down from MaxDeathTime set during Update; after that the dead enemy is no
                // longer drawn.
                deathTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.PlayAnimation(dieAnimation);
                if (deathTime < 0.0f)
                {
                    return;
                }
            }
            else if (Level.ReachedExit || (waitTime > 0 && !isAttacking))
            {
                sprite.PlayAnimation(idleAnimation);
            }
            else if (isAttacking || !(this.Level.Player.IsAlive) || ((this.Level.Player2 != null) && !(this.Level.Player2.IsAlive)))
            {
                sprite.PlayAnimation(attackAnimation);
            }
            else
            {
                sprite.PlayAnimation(runAnimation);
            }

            // Sprites face left by default, so moving right flips them.
            SpriteEffects flip = (int)direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            sprite.Draw(gameTime, spriteBatch, Position, flip);
        }
         #endregion
    }
}
