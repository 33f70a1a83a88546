/*
 * Represents a collectible placed in a level. The constructor stores its level, position and money
 * value, then loads its texture and pickup sound through the level's content manager. Drawing and
 * the bounding rectangle both centre the texture on Position, so what is drawn and what is
 * hit-tested line up. Collecting it only plays the sound, and the money value is left as a public
 * field for callers to read.
 */
namespace GarlaRa
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    internal class Artifact
    {
        private Texture2D texture;
        private Vector2 origin;
        private SoundEffect collectedSound;
        public int money;

        public Level Level
        {
            get
            {
                return this.level;
            }
        }

        private Level level;

        public Vector2 Position
        {
            get
            {
                return this.position;
            }
        }

        private Vector2 position;

        /// <summary>
        /// The rectangle is centred on Position, as the artifact is drawn.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // Integer halves centre the box on Position: at (100, 50) with a 32 by 20 texture
                // the rectangle starts at (84, 40) and spans 32 by 20.
                return new Rectangle((int)position.X - texture.Width / 2, (int)position.Y - texture.Height / 2, texture.Width, texture.Height);
            }
        }

        public Artifact(Level level, Vector2 position, int money)
        {
            this.level = level;
            this.position = position;
            this.money = money;

            // Content is loaded here so the texture exists before BoundingRectangle or Draw reads
            // its size.
            this.LoadContent();
        }

        public void LoadContent()
        {
            this.texture = this.Level.Content.Load<Texture2D>("Tiles/artifact");
            this.origin = new Vector2(this.texture.Width / 2f, this.texture.Height / 2f);
            collectedSound = this.Level.Content.Load<SoundEffect>("Sounds/Artifact");
        }

        public void Update(GameTime gameTime)
        {
        }

        public void OnCollected(Player collectedBy)
        {
            // Only the sound is played here; the money field is not read or changed by this
            // method.
            this.collectedSound.Play();
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(this.texture, Position, null, Color.White, 0.0f, origin, 1.0f, 0, 0.0f);
        }
    }
}
