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
        /// The game's six awards. Their textures stay unloaded until Award.LoadTexture.
        /// </summary>
        public List<Award> Awards = new List<Award>();

        /// <summary>
        /// Raised when an award is unlocked.
        /// </summary>
        public event EventHandler<AwardUnlockedEventArgs> AwardUnlocked;

        public AwardsComponent(Game game)
            : base(game)
        {
            Awards.Add(new Award() { Name = "25 Kills", TextureAssetName = "Awards/25kills" });
            Awards.Add(new Award() { Name = "No Deaths!", TextureAssetName = "Awards/beat_level_no dieing" });
            Awards.Add(new Award() { Name = "No Shots", TextureAssetName = "Awards/beat_level_no shoot" });
            Awards.Add(new Award() { Name = "Complete", TextureAssetName = "Awards/beatalevel" });
            Awards.Add(new Award() { Name = "Credits", TextureAssetName = "Awards/credits_award" });
            Awards.Add(new Award() { Name = "Upgrade", TextureAssetName = "Awards/UpgradeAWeapon" });
        }

        /// <summary>
        /// The award with this name, or null.
        /// </summary>
        public Award GetAwardByName(string name)
        {
            return Awards.Find(award => award.Name == name);
        }

        /// <summary>
        /// Unlocks the named award: raises AwardUnlocked. The caller keeps the award in the save.
        /// </summary>
        public void UnlockAward(string name)
        {
            if (AwardUnlocked != null)
                AwardUnlocked(this, new AwardUnlockedEventArgs(GetAwardByName(name)));
        }
    }
}
