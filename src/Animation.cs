/*
 * Holds one sprite strip and its playback settings. Frames are assumed square and laid side by
 * side, so each frame is as wide as the texture is tall.
 */
using Microsoft.Xna.Framework.Graphics;

namespace GarlaRa
{
    // Encapsulates the texture and timing of a sprite animation.
    class Animation
    {
        private Texture2D texture;
        public Texture2D Texture
        {
            get { return texture; }
        }

        private float frameTime;
        public float FrameTime
        {
            get { return frameTime; }
        }

        private bool isLooping;
        public bool IsLooping
        {
            get { return isLooping; }
        }

        public int FrameCount
        {
            // Example: a 512×64 strip gives 64-pixel frames and 512 / 64 = 8 frames. The integer
            // division drops any partial frame at the end.
            get { return Texture.Width / FrameWidth; }
        }

        public int FrameWidth
        {
            get { return Texture.Height; }
        }

        public int FrameHeight
        {
            get { return Texture.Height; }
        }

        public Animation(Texture2D texture, float frameTime, bool isLooping)
        {
            this.texture = texture;
            this.frameTime = frameTime;
            this.isLooping = isLooping;
        }
    }
}
