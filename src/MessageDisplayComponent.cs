#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace GarlaRa
{
    /// <summary>
    /// Component that stands as the IMessageDisplay service. No messages are posted to it, so
    /// it has nothing to show.
    /// </summary>
    class MessageDisplayComponent : DrawableGameComponent, IMessageDisplay
    {
        #region Initialization

        /// <summary>
        /// Constructs a new message display component, and registers it as the IMessageDisplay
        /// service.
        /// </summary>
        public MessageDisplayComponent(Game game)
            : base(game)
        {
            game.Services.AddService(typeof(IMessageDisplay), this);
        }

        #endregion
    }
}
