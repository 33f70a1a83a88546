namespace GarlaRa
{
    using System;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// Controls playback of an Animation.
    /// </summary>
    internal struct AnimationPlayer
    {
        /// <summary>
        /// The animation.
        /// </summary>
        private Animation animation;

        /// <summary>
        /// Gets the current animation being played.
        /// </summary>
        public Animation Animation
        {
            get
            {
                return this.animation;
            }
        }

        /// <summary>
        /// The frame index.
        /// </summary>
        private int frameIndex;

        /// <summary>
        /// Gets the index of the current frame in the animation.
        /// </summary>
        public int FrameIndex
        {
            get
            {
                return this.frameIndex;
            }
        }

        /// <summary>
        /// Gets the position in the animation where the model's feet should be when it is standing on scenery.
        /// </summary>
        public Vector2 Origin
        {
            get
            {
                // The feet point is the bottom centre of a frame. For example, a 64 x 64 frame
                // gives the point (32, 64).
                return new Vector2(this.Animation.FrameWidth / 2f, this.Animation.FrameHeight);
            }
        }

        /// <summary>
        /// The time.
        /// </summary>
        private float time;

        /// <summary>
        /// Begins or continues playback of an animation.
        /// </summary>
        /// <param name="animation">The animation.</param>
        public void PlayAnimation(Animation animation)
        {
            // If this animation is already running, do not restart it.
            if (Animation == animation)
            {
                return;
            }

            // Start the new animation.
            this.animation = animation;
            this.frameIndex = 0;
            this.time = 0.0f;
        }

        /// <summary>
        /// Draws the currently playing animation.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="position">The position.</param>
        /// <param name="spriteEffects">The sprite effects.</param>
        /// <param name="color">The color.</param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects, Color color)
        {
            // Draw needs PlayAnimation to have been called first, because the struct's default
            // state holds no animation.
            if (Animation == null)
            {
                throw new NotSupportedException("No animation is currently playing.");
            }

            // Process passing time.
            time += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Consumes whole frame intervals so a long frame, such as 3.5 frame times, advances
            // several frames at once and keeps the remainder. The comparison is strict, so time
            // exactly equal to FrameTime waits for the next call.
            while (time > Animation.FrameTime)
            {
                time -= Animation.FrameTime;

                // Advance the frame index; looping or clamping as appropriate.
                if (Animation.IsLooping)
                {
                    // The wrap sends the index from FrameCount - 1 back to 0. A FrameCount of zero
                    // would throw on the modulo.
                    frameIndex = (frameIndex + 1) % Animation.FrameCount;
                }
                else
                {
                    // A non-looping animation stays on its last frame once it gets there and never
                    // wraps.
                    frameIndex = Math.Min(frameIndex + 1, Animation.FrameCount - 1);
                }
            }

            // Calculate the source rectangle of the current frame.
            Rectangle source = new Rectangle(FrameIndex * Animation.Texture.Height, 0, Animation.Texture.Height, Animation.Texture.Height);

            // Draw the current frame.
            spriteBatch.Draw(Animation.Texture, position, source, color, 0.0f, Origin, 1.0f, spriteEffects, 0.0f);
        }

        /// <summary>
        /// Draws the currently playing animation without a tint.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="position">The position.</param>
        /// <param name="spriteEffects">The sprite effects.</param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects)
        {
            this.Draw(gameTime, spriteBatch, position, spriteEffects, Color.White);
        }
    }
}
