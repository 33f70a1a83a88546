#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace GarlaRa
{
    /// <summary>
    /// The service that shows notification messages over the screens. The loading screen's
    /// worker thread updates and draws it while the main thread is busy.
    /// </summary>
    interface IMessageDisplay
    {
        void Update(GameTime gameTime);

        void Draw(GameTime gameTime);
    }
}
