using System;

namespace GarlaRa
{
    /// <summary>
    /// This class is used to provide the AwardUnlocked event handler
    /// with the award that has been unlocked.
    /// </summary>
    public class AwardUnlockedEventArgs : EventArgs
    {
        /// <summary>
        /// The award that has been unlocked.
        /// </summary>
        public Award Award
        {
            get;
            // Only the constructor assigns the award, so handlers cannot replace it on the shared
            // arguments.
            private set;
        }

        /// <summary>
        /// Constructor that accepts the award that has been
        /// unlocked.  This is stored as a property of this class.
        /// </summary>
        /// <param name="award">The award that has been unlocked.</param>
        public AwardUnlockedEventArgs(Award award)
        {
            this.Award = award;
        }
    }
}
