using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GarlaRa
{
    /// <summary>
    /// A burst of particles thrown out from one point: each flies off at a random angle and
    /// speed, spins, and fades out over its life. The system stops being active once every
    /// particle has faded.
    /// </summary>
    class ParticleSystem
    {
        #region Particle
        struct Particle
        {
            public Vector2 Position;
            public Vector2 Velocity;
            public float Rotation;
            public Color Color;
        }
        #endregion

        #region Fields
        private static Random random = new Random();

        private Texture2D texture;
        private Particle[] particles;
        private float life;
        private float age;
        private float scale;
        private float spin;
        #endregion

        /// <summary>
        /// False once every particle has lived out its life.
        /// </summary>
        public bool IsActive
        {
            get { return age < life; }
        }

        #region Initialization
        /// <summary>
        /// Throws count particles of the texture from position. Each moves at a random speed
        /// between minVelocity and maxVelocity (pixels per second) in a random direction, plus
        /// direction as a common drift, for life seconds, drawn at scale and turning spin
        /// radians per second. Each takes one of the colours at random.
        /// </summary>
        public ParticleSystem(Texture2D texture, Vector2 position, Vector2 direction, int count,
            float minVelocity, float maxVelocity, float life, float scale, float spin, params Color[] colors)
        {
            this.texture = texture;
            this.life = life;
            this.scale = scale;
            this.spin = spin;
            particles = new Particle[count];
            for (int i = 0; i < count; i++)
            {
                float angle = (float)(random.NextDouble() * MathHelper.TwoPi);
                float speed = MathHelper.Lerp(minVelocity, maxVelocity, (float)random.NextDouble());
                particles[i].Position = position;
                particles[i].Velocity = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * speed + direction;
                particles[i].Rotation = angle;
                particles[i].Color = colors[random.Next(colors.Length)];
            }
        }
        #endregion

        #region Update and Draw
        /// <summary>
        /// Moves and turns every particle.
        /// </summary>
        public void Update(float elapsedSeconds)
        {
            age += elapsedSeconds;
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].Position += particles[i].Velocity * elapsedSeconds;
                particles[i].Rotation += spin * elapsedSeconds;
            }
        }

        /// <summary>
        /// Draws the particles fading with age; the sprite batch is already begun.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (!IsActive)
                return;

            float fade = 1f - age / life;
            Vector2 origin = new Vector2(texture.Width / 2, texture.Height / 2);
            for (int i = 0; i < particles.Length; i++)
            {
                spriteBatch.Draw(texture, particles[i].Position, null, particles[i].Color * fade,
                    particles[i].Rotation, origin, scale, SpriteEffects.None, 0f);
            }
        }
        #endregion
    }
}
