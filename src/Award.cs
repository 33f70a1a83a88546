using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GarlaRa
{
    /// <summary>
    /// Award record. TextureAssetName names the content asset, and Texture stays null until
    /// LoadTexture loads it.
    /// </summary>
    public class Award
    {
        public string Name { get; set; }
        
        public string TextureAssetName { get; set; }

        public string Description { get; set; }

        public Texture2D Texture { get; set; }

        public void LoadTexture(ContentManager content)
        {
            Texture = content.Load<Texture2D>(TextureAssetName);
        }
    }
}
