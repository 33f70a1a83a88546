#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
#endregion

namespace GarlaRa
{
    /// <summary>
    /// A valuable item the player can collect.
    /// </summary>
    class Item
    {
        /// <summary>
        /// A collectible pickup that carries amounts of medals, steel, platinum and money, and
        /// plays a sound when collected.
        /// </summary>
        Texture2D texture;
        Vector2 origin;
        SoundEffect junkPileSound;
        public int medals, steel, platinum, money;

        public Level Level
        {
            get { return level; }
        }
        Level level;

        public Vector2 Position
        {
            get { return position; }
        }
        Vector2 position;

        #region Bounding Rectangle

        /// <summary>
        /// Gets a rectangle which bounds this item in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // The full texture size, centred on Position as the item is drawn.
                return new Rectangle(
                    (int)position.X - texture.Width / 2,
                    (int)position.Y - texture.Height / 2,
                    texture.Width,
                    texture.Height);
            }
        }

        #endregion

        #region Initialization


        /// <summary>
        /// Constructs a new junk pile pickup.
        /// </summary>
        public Item(Level level, Vector2 position, int medals, int steel, int platinum, int money)
        {
            this.level = level;
            this.position = position;
            this.medals = medals;
            this.steel = steel;
            this.platinum = platinum;
            this.money = money;

            // Content is loaded on construction, so the level's ContentManager must be ready
            // before any Item is created.
            LoadContent();
        }

        /// <summary>
        /// Loads the item texture.
        /// </summary>
        public void LoadContent()
        {
            // The ContentManager caches loads, so every item shares the same texture and sound
            // instance.
            texture = Level.Content.Load<Texture2D>("Sprites/junk_pickup");
            origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
            junkPileSound = Level.Content.Load<SoundEffect>("Sounds/junkSound");
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the item.
        /// </summary>
        public void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Called when this item is collected by a player.
        /// </summary>
        public void OnCollected(Player collectedBy)
        {
            // Collection is silent on levels 6, 9 and 15.
            if (GameplayScreen.currentLevelNum != 6
                && GameplayScreen.currentLevelNum != 9
                && GameplayScreen.currentLevelNum != 15)//dont play the sound for the trail levels
            junkPileSound.Play();
        }

        /// <summary>
        /// Draws the item.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The origin centres the texture on Position.
            spriteBatch.Draw(texture, Position, null, Color.White, 0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);
        }

        #endregion
    }
}
