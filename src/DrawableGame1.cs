using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GarlaRa
{
    /// <summary>
    /// Game component that draws nothing itself. It only keeps the graphics device and a
    /// SpriteBatch ready. Update and Draw defer to the base class.
    /// </summary>
    public class DrawableGame1 : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        Game game;
        GraphicsDevice device;
        //We hold a reference to the game so we can get the content manager
        //and graphics device. We could also store a reference to the content manager
        //and a reference to the graphics device

        public DrawableGame1(Game game)
            : base(game)
        {
            this.game = game;
        }

        public override void Initialize()
        {
            device = Game.GraphicsDevice; //the device can't be created until after the constructor so we do it here
            // we need to call initialize so that the drawable component can do its work
            base.Initialize();
        }

        /// <summary>
        /// Called from base.Initialize, so the graphics device already exists at this point.
        /// </summary>
        protected override void LoadContent()
        {
            //now the device has been created so we create
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void UnloadContent()
        {
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        //draw is called from the base game, so it happens automatically - 
        //no need to call it explicitly if the component belongs to the game
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
