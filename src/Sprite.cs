using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GarlaRa
{
    /// <summary>
    /// A single scaled texture drawn at a position, as the level's clouds are.
    /// </summary>
    class Sprite
    {
        /// <summary>
        /// The top-left corner of the sprite. A field, so callers can move X alone.
        /// </summary>
        public Vector2 Position = new Vector2(0, 0);

        private Texture2D mSpriteTexture;

        /// <summary>
        /// The size of the sprite on screen: the texture's size times Scale.
        /// </summary>
        public Rectangle Size;

        /// <summary>
        /// Set before LoadContent, which works out Size from it.
        /// </summary>
        public float Scale = 1.0f;

        /// <summary>
        /// Loads the texture through the content manager and sizes the sprite.
        /// </summary>
        public void LoadContent(ContentManager theContentManager, string theAssetName)
        {
            mSpriteTexture = theContentManager.Load<Texture2D>(theAssetName);
            Size = new Rectangle(0, 0, (int)(mSpriteTexture.Width * Scale), (int)(mSpriteTexture.Height * Scale));
        }

        /// <summary>
        /// Draws the sprite; the sprite batch is already begun.
        /// </summary>
        public void Draw(SpriteBatch theSpriteBatch)
        {
            theSpriteBatch.Draw(mSpriteTexture, Position,
                new Rectangle(0, 0, mSpriteTexture.Width, mSpriteTexture.Height), Color.White,
                0.0f, Vector2.Zero, Scale, SpriteEffects.None, 0);
        }
    }
}
