using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace GarlaRa
{
    /// <summary>
    /// Molten patroller: walks until a wall or ledge, waits, then turns. Touching it kills, and
    /// nothing the players carry can hurt it.
    /// </summary>
    class Lavaman
    {
        #region Fields

        // Animations
        private Animation runAnimation;
        private Animation idleAnimation;
        private Animation dieAnimation;

        private AnimationPlayer sprite;

        private SoundEffect killedSound;

        private Level level;
        private Vector2 position;

        protected int contactDamage;

        protected const float MaxWaitTime = 1f;

        protected const float MoveSpeed = 128.0f;

        protected const float MaxDeathTime = 0.75f;

        // Time the lavaman waits at an edge before turning around
        protected float waitTime;

        // Time left for the lavaman's death animation
        protected float deathTime;

        protected FaceDirection direction = FaceDirection.Left;

        protected Rectangle localBounds;

        /// <summary>
        /// These are the properties of the lavaman
        /// </summary>
        public Level Level
        {
            get { return level; }
        }

        /// <summary>
        /// Position in world space of the bottom center of this lavaman.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
        }

        /// <summary>
        /// Gets a rectangle which bounds this lavaman in world space.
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
        /// Is the lavaman still walking about
        /// </summary>
        public bool IsAlive
        {
            get;
            private set;
        }
        #endregion

        #region Lavaman Logic
        public Lavaman(Level level, Vector2 position, string spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = position;
            this.IsAlive = true;
            this.contactDamage = contactDamage;

            LoadContent(spriteSet);
        }

        /// <summary>
        /// Load the lavaman setup stuff, and the sprite stuff
        /// </summary>
        public void LoadContent(string spriteSet)
        {
            // Load animations.
            spriteSet = "Sprites/" + spriteSet + "/";
            runAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Run"), 0.1f, true);
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.07f, false);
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

        /// <summary>
        /// update the location of the lavaman, if it dies make sure his death sprite continues to flash
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (!IsAlive)
            {
                return;
            }
            deathTime = MaxDeathTime;

            float wantsToGo = Position.X + (localBounds.Width / 2 * (int)direction);
            int tileX = (int)Math.Floor(wantsToGo / Tile.Width) - (int)direction;
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);

            if (waitTime > 0)
            {
                waitTime = Math.Max(0.0f, waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds);
                if (waitTime <= 0.0f)
                {
                    direction = (FaceDirection)(-(int)direction);
                }
            }
            else
            {
                // tileY - 1 is the body row and tileY is the ground row ahead.
                if (Level.GetCollision(tileX + (int)direction, tileY - 1) == TileCollision.Impassable ||
                    Level.GetCollision(tileX + (int)direction, tileY) == TileCollision.Passable)
                {
                    waitTime = MaxWaitTime;
                }
                else
                {
                    Vector2 velocity = new Vector2((int)direction * MoveSpeed * elapsed, 0.0f);
                    position = position + velocity;

                }


            }
        }

        /// <summary>
        /// play the kill sound and make the lavaman not alive
        /// </summary>
        public void OnKilled()
        {
            IsAlive = false;
            killedSound.Play();

            // The kill count only goes to player one.
            Level.Player.killCount++;

        }

        /// <summary>
        /// Draw the enemy lavaman
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsAlive)
            {
                deathTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.PlayAnimation(dieAnimation);
                if (deathTime < 0.0f)
                    return;
            }
            else if (!Level.Player.IsAlive || (Level.Player2 != null && !Level.Player2.IsAlive) || Level.ReachedExit || waitTime > 0)
            {
                sprite.PlayAnimation(idleAnimation);
            }
            else
            {
                sprite.PlayAnimation(runAnimation);
            }

            // Draw facing the way the lavaman is moving.
            SpriteEffects flip = (int)direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            sprite.Draw(gameTime, spriteBatch, Position, flip);
        }
        #endregion
    }
}
