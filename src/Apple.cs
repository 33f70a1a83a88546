#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace GarlaRa
{
    /// <summary>
    /// A falling hazard that kills a player on touch.
    /// </summary>
    class Apple
    {
        #region Vars
        /// <summary>
        /// Falls from its spawn point the way the icicles of level 6 do, and is put back there
        /// once respawnTimer has run out.
        /// </summary>
        private const float gravity = 6500.0f;
        private const float maxFallSpeed = 450.0f;
        private const float maxRespawnTime = 3.0f;
        private Texture2D texture;
        private Vector2 origin;
        private Vector2 velocity;
        private bool falling;
        private Level level;
        private Vector2 position;
        private Vector2 spawnPosition;

        public float respawnTimer;
        public bool isAlive;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the bounding rectangle of this apple in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // Centred on the position, matching the draw origin.
                return new Rectangle(
                    (int)position.X - texture.Width / 2,
                    (int)position.Y - texture.Height / 2,
                    texture.Width,
                    texture.Height);
            }
        }
        public Level Level
        {
            get
            {
                return level;
            }
        }

        #endregion

        #region Contructor
        public Apple(Level level, Vector2 position)
        {
            this.level = level;
            this.position = position;
            this.spawnPosition = position;

            isAlive = true;
            respawnTimer = maxRespawnTime;
            LoadContent();
        }

        #endregion

        #region Content
        /// <summary>
        /// Load graphics content for the apple.
        /// </summary>
        public void LoadContent()
        {
            texture = Level.Content.Load<Texture2D>("Sprites/apple");
            origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
        }

        #endregion

        #region Update
        /// <summary>
        /// Lets a live apple fall on this frame. A dead one waits at its spawn point.
        /// </summary>
        public void OnAppleFalling()
        {
            if (isAlive)
            {
                falling = true;
            }
        }

        /// <summary>
        /// Runs the respawn timer and moves a falling apple down.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            respawnTimer -= elapsed;

            // A dead apple comes back to life once its timer has run out.
            if (!isAlive)
            {
                if (respawnTimer <= 0)
                {
                    isAlive = true;
                }
                return;
            }

            if (falling)
            {
                velocity.Y = MathHelper.Clamp(velocity.Y + gravity * elapsed, -600, maxFallSpeed);

                position += velocity * elapsed;
            }
        }

        /// <summary>
        /// Puts the apple back at its spawn point, at rest, and restarts the respawn timer.
        /// </summary>
        public void Respawn()
        {
            position = spawnPosition;
            velocity = Vector2.Zero;
            falling = false;
            respawnTimer = maxRespawnTime;
        }
        #endregion

        #region Draw


        /// <summary>
        /// Draws the apple.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, null, Color.White, 0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);
        }
        #endregion
    }
}
