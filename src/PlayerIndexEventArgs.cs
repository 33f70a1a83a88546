/*
 * Event arguments carrying one PlayerIndex, set by the constructor and exposed read-only.
 */
using System;
using Microsoft.Xna.Framework;

namespace GarlaRa
{
    class PlayerIndexEventArgs : EventArgs
    {   
        PlayerIndex playerIndex;

        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
    }
}
