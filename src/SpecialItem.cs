#region Using Statements
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace GarlaRa
{
    /// <summary>
    /// A valuable item the player can collect.
    /// </summary>
    class SpecialItem
    {
        #region Vars
        /// <summary>
        /// A reward that falls under gravity and holds medal, steel, platinum and money counts.
        /// Gravity and velocity are per update, not scaled by elapsed time.
        /// </summary>
        private const float gravity = .025f;
        public Texture2D texture;
        private Vector2 origin;
        public Vector2 velocity;
        SoundEffect collectedSound;
        public int medals, steel, platinum, money;
        private Level level;
        public Vector2 position;


        #endregion

        #region Properties

        /// <summary>
        /// Gets the current position of this item in world space.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
        }

        /// <summary>
        /// Gets the bounding rectangle of this item in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // Anchored at the bottom centre, matching the draw origin. A 32 by 32 texture at
                // (100, 200) gives the rectangle (84, 168, 32, 32).
                return new Rectangle(
                    (int)position.X - texture.Width / 2, //to center it to collision 
                    (int)position.Y - texture.Height,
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
        public SpecialItem(Level level, Texture2D texture, Vector2 position, int medals, int steel, int platinum, int money)
        {
            this.level = level;
            this.texture = texture;
            this.position = position;


            this.medals = medals;
            this.steel = steel;
            this.platinum = platinum;
            this.money = money;

            // Starts moving up and left at one pixel per update. At 0.025 per update, gravity
            // cancels the upward speed after 40 updates.
            velocity = -Vector2.One;
            LoadContent();
        }

        #endregion

        #region Content
        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public void LoadContent()
        {
            // Called from the constructor, so texture and level must already be set and the
            // level's content manager ready.
            origin = new Vector2(texture.Width / 2f, texture.Height);
            collectedSound = Level.Content.Load<SoundEffect>("Sounds/Artifact");
        }

        #endregion

        #region Update
        /// <summary>
        /// Applies gravity to the item and moves it by its velocity.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            velocity.Y += gravity;


            position += velocity;
        }

        /// <summary>
        /// Called when this item has been collected by a player and removed from
        /// the level.
        /// </summary>
        /// <param name="collectedBy">
        /// The player who collected this item.
        /// </param>
        public void OnCollected(Player collectedBy)
        {
            // Only plays the pickup sound; the reward counts are not applied here.
            collectedSound.Play();
        }
        #endregion

        #region Draw


        /// <summary>
        /// Draws the item.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Draw that sprite.
            spriteBatch.Draw(texture, Position, null, Color.White, 0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);


        }
        #endregion
    }
}
