/*
 * Holds the plain state of a sprite-based game object: texture, position, rotation, velocity,
 * flags, health and weapon, all as public fields that callers change directly. Both rectangles are
 * rebuilt on every read from the current position and sprite size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GarlaRa
{
    class GameObject
    {
        public Texture2D sprite;
        public Vector2 position;
        public float rotation;
        public Vector2 center;
        public Vector2 velocity;
        public bool alive;
        public bool falling;
        public int health;
        public CurrentWeapon weapon = CurrentWeapon.Pistol;


        public Rectangle rectangle
        {
            get
            {
                return new Rectangle((int)this.position.X,
                                     (int)this.position.Y,
                                     this.sprite.Width,
                                     this.sprite.Height);
            }
        }

        // used for triggers
        public Rectangle triggerRectangle
        {
            get
            {
                // Same left, top and width as rectangle, but with a fixed height of 600 reaching
                // down from the top.
                return new Rectangle((int)this.position.X,
                                     (int)this.position.Y,
                                     this.sprite.Width,
                                     600);
            }
        }

        public GameObject(Texture2D loadedTexture)
        {
            this.sprite = loadedTexture;
            // center is half the texture size with integer division, so a 33×21 sprite gets (16,
            // 10).
            this.center = new Vector2(this.sprite.Width / 2, this.sprite.Height / 2);

            this.rotation = 0;
            this.position = Vector2.Zero;
            this.velocity = Vector2.Zero;
            this.alive = false;
            this.falling = false;
        }

    }
}
