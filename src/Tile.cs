/*
 * Holds one map cell, its texture and collision type, with fixed 64x48 cell dimensions shared by
 * every tile.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GarlaRa
{
    struct Tile
    {
        #region Constants

        /// <summary>
        /// The tile width.
        /// </summary>
        public const int Width = 64;

        /// <summary>
        /// The tiles height.
        /// </summary>
        public const int Height = 48;

        /// <summary>
        /// The tiles center.
        /// </summary>
        public const int Center = 32;

        #endregion

        #region Tiles

        public Texture2D Texture;
        public TileCollision Collision;
        #endregion

        /// <summary>
        /// Pairs a texture with a collision type. Center equals half of Width, 32 pixels, and Size
        /// gives Width and Height as a vector.
        /// </summary>
        public Tile(Texture2D texture, TileCollision collision)
        {
            Texture = texture;
            Collision = collision;
        }

        /// <summary>
        /// The tiles size.
        /// </summary>
        static public readonly Vector2 Size = new Vector2(Width, Height);
    }
}
