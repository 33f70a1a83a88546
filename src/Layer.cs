/*
 * Draws one scrolling background layer. The camera's horizontal position is scaled by the layer's
 * scroll rate, then two neighbouring tiles are drawn side by side so the screen stays covered as
 * the view moves.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GarlaRa
{
    class Layer
    {
        public Texture2D[] Textures { get; private set; }

        public float ScrollRate { get; private set; }

        public Layer(ContentManager content, string basePath, float scrollRate)
        {
            // There are three slots, each loaded from the same basePath. Draw picks a slot by
            // taking the tile index modulo this length.
            Textures = new Texture2D[3];

            for (int i = 0; i < 3; i++)
            {
                Textures[i] = content.Load<Texture2D>(basePath);
            }

            ScrollRate = scrollRate;
        }

        public void Draw(SpriteBatch spriteBatch, float cameraPositionX, float cameraPositionY, SpriteEffects flip = SpriteEffects.None)
        {
            // Assumes each texture in layer is same width and height
            int width = Textures[0].Width;
            int height = Textures[0].Height;

            // Scaling by ScrollRate moves the layer at a different speed from the camera. The
            // vertical border is always zero here.
            float leftScreenBorder = cameraPositionX * ScrollRate;
            float topScreenBorder = 0.0f * ScrollRate;

            int leftTextureIndex = (int)Math.Floor(leftScreenBorder / width);
            int rightTextureIndex = leftTextureIndex + 1;
            int bottomTextureIndex = (int)Math.Floor(topScreenBorder / height);

            // Keeps only the fraction of a tile and turns it into a negative pixel offset. For
            // example, with width 800, camera 1000 and rate 0.5, the border is 500, so the index
            // is 0 and the offset is -500. The two tiles then land at -500 and 300.
            leftScreenBorder = ((leftScreenBorder / width) - leftTextureIndex) * -width;
            topScreenBorder = ((topScreenBorder / height) - bottomTextureIndex) * -height;

            spriteBatch.Draw(
                    Textures[leftTextureIndex % Textures.Length],
                    new Vector2(leftScreenBorder, topScreenBorder), null, Color.White, 0.0f, Vector2.Zero, 1.0f, flip, 1.0f);
            spriteBatch.Draw(
                    Textures[rightTextureIndex % Textures.Length],
                    new Vector2(leftScreenBorder + width, -topScreenBorder), null, Color.White, 0.0f, Vector2.Zero, 1.0f, flip, 1.0f);
        }
    }
}
