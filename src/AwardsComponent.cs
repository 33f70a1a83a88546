using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace GarlaRa
{
    /// <summary>
    /// Holds the game's awards and tells listeners when one is unlocked.
    /// </summary>
    public class AwardsComponent : GameComponent
    {
        /// <summary>
        /// The awards, registered by the player when it loads.
        /// </summary>
        public List<Award> Awards = new List<Award>();

        /// <summary>
        /// Raised when an award is unlocked.
        /// </summary>
        public event EventHandler<AwardUnlockedEventArgs> AwardUnlocked;

        public AwardsComponent(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// The award with this name, or null.
        /// </summary>
        public Award GetAwardByName(string name)
        {
            return Awards.Find(award => award.Name == name);
        }

        /// <summary>
        /// Unlocks the named award and raises AwardUnlocked.
        /// </summary>
        public void UnlockAward(string name)
        {
            if (AwardUnlocked != null)
                AwardUnlocked(this, new AwardUnlockedEventArgs(GetAwardByName(name)));
        }
    }
}
