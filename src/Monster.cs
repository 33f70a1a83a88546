/*
 * A ground enemy that patrols a tile row, pauses at walls and ledges, turns, and switches to
 * attacking when a live, unstealthed player overlaps the melee box in front of it. The constructor
 * stores the level and position, then LoadContent loads the animations and sound and sizes
 * localBounds from the idle frame. Each frame, Update sets the attack state before it moves or
 * waits, because the wait logic reads that state. Draw then picks an animation from the state
 * Update left in direction, waitTime and isAttacking. OnKilled stops updates, and Draw keeps
 * showing the death animation until deathTime runs out.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Xml.Serialization;

namespace GarlaRa
{
    class Monster
    {
        #region Fields

        //Font object of the monster
        private SpriteFont font;

        // Animations
        private Animation runAnimation;
        private Animation idleAnimation;
        private Animation dieAnimation;
        private Animation attackAnimation;

        private AnimationPlayer sprite;

        private SoundEffect killedSound;

        private Level level;
        private Vector2 position;

        protected int contactDamage;
        protected int currentHealth;
        protected int maxHealth;

        /// <summary>
        /// Update recomputes this every frame from the melee overlap, so it is true only while a
        /// player is within reach. Draw reads it to choose the attack animation, even during an
        /// edge wait.
        /// </summary>
        public bool isAttacking;
        /// <summary>
        /// While the monster attacks, this runs from 0.1 down to -0.1 and is then reset to 0.1, a
        /// sawtooth of about 0.2 seconds. While the monster does not attack, it is held at 0.1.
        /// </summary>
        public float attackTime;
        public float maxAttackTime = 0.1f;

        int medals = 0;
        int platinum = 0;
        int steel = 0;

        /// <summary>
        /// Seconds the monster stands still at a wall or ledge before it turns around.
        /// </summary>
        protected const float MaxWaitTime = 1f;

        /// <summary>
        /// Pixels per second, because Update multiplies it by the elapsed seconds.
        /// </summary>
        protected const float MoveSpeed = 128.0f;

        /// <summary>
        /// How long, in seconds, the death animation stays on screen after OnKilled.
        /// </summary>
        protected const float MaxDeathTime = 0.75f;

        // Time the monster waits at an edge before turning around
        protected float waitTime;

        // Time left for the monster's death animation
        protected float deathTime;

        /// <summary>
        /// Update treats this as a signed step: it multiplies it into the velocity and the tile
        /// column, and it turns by negating it. Draw flips the sprite when the value is positive.
        /// </summary>
        protected FaceDirection direction = FaceDirection.Left;

        /// <summary>
        /// An offset and size inside the animation frame, set once in LoadContent.
        /// BoundingRectangle adds them to the sprite's on-screen origin.
        /// </summary>
        protected Rectangle localBounds;

        /// <summary>
        /// Set in Update at the same moments as isAttacking. While it is true, the edge-wait timer
        /// is frozen.
        /// </summary>
        public bool iSeeYou = new bool();

        /// <summary>
        /// These are the properties of the monster
        /// </summary>
        public Level Level
        {
            get { return level; }
        }

        /// <summary>
        /// Position in world space of the bottom center of this monster.
        /// </summary>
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

        /// <summary>
        /// Gets a rectangle which bounds this monster in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // Subtracting sprite.Origin from Position and then adding the localBounds offset
                // places the hit box over the drawn frame, rounded to whole pixels.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        public Rectangle MeleeRectangle
        {
            get
            {
                // The box is 48 by 128 pixels and spans from Y-137 to Y-9. With Position.X at 500,
                // it covers X 574 to 622 when facing right, or X 382 to 430 when facing left.
                int left = (int)Math.Round(Position.X - 35 * 2);
                int top = (int)Math.Round(Position.Y - 137);
                if(direction == FaceDirection.Right) return new Rectangle(left + 72 * 2, top, 24 * 2, 64 * 2);
                else return new Rectangle(left - 24 * 2, top, 24 * 2, 64 * 2);
            }
        }

        public Rectangle SpotlightRectangle
        {
            get
            {
                // This box is the same height as MeleeRectangle but 256 wide and reaches farther.
                // With Position.X at 500, it covers X 558 to 814 when facing right, or 174 to 430
                // when facing left.
                int left = (int)Math.Round(Position.X - 35 * 2);
                int top = (int)Math.Round(Position.Y - 137);
                if (direction == FaceDirection.Right) return new Rectangle(left + 64 * 2, top, 128 * 2, 64 * 2);
                else return new Rectangle(left - 128 * 2, top, 128 * 2, 64 * 2);
            }
        }

        /// <summary>
        /// Is the monster still alive and ready to be killed
        /// </summary>
        public bool IsAlive
        {
            get;
            private set;
        }
        #endregion

        #region Monster Logic
        /// <summary>
        /// LoadContent reads Level.Content, so the level must be stored before the call. The 6 set
        /// here for current health matches the MaxHealth that LoadContent sets.
        /// </summary>
        public Monster(Level level, Vector2 position, string spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = position;
            this.IsAlive = true;
            this.contactDamage = contactDamage;
            this.currentHealth = 6;

            LoadContent(spriteSet);
        }

        /// <summary>
        /// Load hte monster setup stuff, and the sprite stuff
        /// </summary>
        public void LoadContent(string spriteSet)
        {
            //Create the font
            font = Level.Content.Load<SpriteFont>("font24");
            // Load animations.
            spriteSet = "Sprites/" + spriteSet + "/";
            runAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Run"), 0.1f, true);
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.07f, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Attack"), 0.33f, true);
            sprite.PlayAnimation(idleAnimation);

            // Calculate bounds within texture size.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            // For a 128 by 128 frame: width is 44, left is 42, height is 89 (70% of the frame
            // width) and top is 39, so the box sits centred on the frame's bottom edge.
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            // Load sounds.      
            killedSound = Level.Content.Load<SoundEffect>("Sounds/LOLZ1");

            // This is the same value as the starting health that the constructor gives.
            MaxHealth = 6;
        }

        /// <summary>
        /// update the location of the monster, if it dies make sure his death sprite continues to flash
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // After OnKilled, Update returns here, so deathTime stops being reset and Draw can
            // count it down.
            if (!IsAlive)
            {
                return;
            }
            if (IsAlive)
            {
                // Every live frame pins deathTime at its full value, so the death animation always
                // starts with 0.75 seconds left.
                deathTime = MaxDeathTime;
            }
            // When attackTime reaches -0.1 the condition fails, so the next frame resets it to
            // 0.1. The clamp then keeps it within plus or minus 0.1.
            if (isAttacking && attackTime > -0.1)
            {
                attackTime -= elapsed;
            }
            else
            {
                attackTime = maxAttackTime;
            }
            attackTime = MathHelper.Clamp(attackTime, -maxAttackTime, maxAttackTime);

            // wantsToGo is the leading edge of the hit box. Facing left with X 300 and a box width
            // of 44, it is 278. With 64-pixel tiles, tileX becomes 4 + 1 = 5, so tileX + direction
            // in the test below is column 4, the tile under that edge.
            float wantsToGo = Position.X + (localBounds.Width / 2 * (int)direction);
            int tileX = (int)Math.Floor(wantsToGo / Tile.Width) - (int)direction;
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);
            // Player is tested first, so when both players are in reach, the Player2 branch is
            // skipped. Stealthed or dead players never trigger an attack.
            if (MeleeRectangle.Intersects(Level.Player.BoundingRectangle) && !Level.Player.isStealth && Level.Player.IsAlive)
            {
                iSeeYou = true;
                isAttacking = true;
            }
            else if (Level.Player2 != null && MeleeRectangle.Intersects(Level.Player2.BoundingRectangle) && !Level.Player2.isStealth && Level.Player2.IsAlive)
            {
                iSeeYou = true;
                isAttacking = true;
            }
            else
            {
                iSeeYou = false;
                isAttacking = false;
            }


            // This runs after the attack check so that iSeeYou is current when the wait decides
            // whether to count down.
            if (waitTime > 0)
            {
                // The wait pauses while an unstealthed player is in reach, so the monster keeps
                // attacking instead of turning away.
                if (iSeeYou)
                {
                    return;
                }
                waitTime = Math.Max(0.0f, waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds);
                if (waitTime <= 0.0f)
                {
                    // Turning happens only on the frame the wait reaches zero. The monster moves
                    // again on the next frame.
                    direction = (FaceDirection)(-(int)direction);
                }
            }
            else
            {
                // The monster stops when the column ahead has a solid tile at body height (tileY -
                // 1) or no floor in the row its feet stand on (tileY).
                if (Level.GetCollision(tileX + (int)direction, tileY - 1) == TileCollision.Impassable ||
                    Level.GetCollision(tileX + (int)direction, tileY) == TileCollision.Passable)
                {
                    waitTime = MaxWaitTime;
                }
                else
                {
                    // At MoveSpeed 128 and 1/60 of a second per frame, this moves about 2.1
                    // pixels.
                    Vector2 velocity = new Vector2((int)direction * MoveSpeed * elapsed, 0.0f);
                    position = position + velocity;

                }


            }
        }

        /// <summary>
        /// play the kill sound and make the monster not alive and ready for a relaod
        /// </summary>
        public void OnKilled()
        {
            // Clearing IsAlive makes Update return early from now on and makes Draw switch to the
            // death animation.
            IsAlive = false;
            killedSound.Play();
            Random random = new Random();
            // An item drops on 13 of 20 rolls. Medals come on 86 of 100, steel on 91 and platinum
            // on 6. Rolls that fail leave that field at 0.
            int itemChance = random.Next(20);
            int medalChance = random.Next(100);
            int platChance = random.Next(100);
            int steelChance = random.Next(100);
            if (medalChance <= 85)
            {
                medals = random.Next(3, 4);
            }
            if (steelChance <= 90)
            {
                steel = random.Next(1, 2);
            }
            if (platChance <= 5)
            {
                platinum = 1;
            }
            // Money is 9 or 10.
            int money = random.Next(9, 11);
            if (itemChance <= 12)
            {
                // The drop is placed at the left edge of the monster's hit box, 22 pixels above
                // its bottom.
                Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), medals, steel, platinum, money));
            }

            // Only the first player's kill count is raised, whoever made the kill.
            Level.Player.killCount++;

        }

        /// <summary>
        /// Draw the enemy monster
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Update no longer runs once the monster is dead, so only this countdown moves
            // deathTime. The monster is no longer drawn once it goes below zero.
            if (!IsAlive)
            {
                deathTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.PlayAnimation(dieAnimation);
                if (deathTime < 0.0f)
                    return;
            }
            else if (!Level.Player.IsAlive || (Level.Player2 != null && !Level.Player2.IsAlive) || Level.ReachedExit || (waitTime > 0 && !isAttacking))
            {
                // The monster idles when any player is dead, when the exit has been reached, or
                // while it waits at an edge without attacking.
                sprite.PlayAnimation(idleAnimation);
            }
            else
            {
                // An attack overrides walking, so the attack animation also plays while the
                // monster is moving.
                if (isAttacking)
                {
                    sprite.PlayAnimation(attackAnimation);
                }
                else
                {
                    sprite.PlayAnimation(runAnimation);
                }
            }

            // Draw facing the way the monster is moving.
            SpriteEffects flip = (int)direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            sprite.Draw(gameTime, spriteBatch, Position, flip);
        }
        #endregion
    }
}
