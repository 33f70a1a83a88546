namespace GarlaRa
{
    /// <summary>
    /// The saved progress, written as XML to Engine.fileName on the save device. A struct, so
    /// Engine.saveData and Engine.loadData are usable without being created.
    /// </summary>
    public struct SaveGameDataNew
    {
        #region Progress
        public int currentLevel;
        public int maxLevel;
        public int killCount;
        public int deathCount;
        #endregion

        #region Resources
        public int medals;
        public int steel;
        public int platinum;
        public int money;
        #endregion

        #region Upgrades
        public int maxHealth;
        public float maxStealth;
        public int pistolLevel;
        public int shotgunLevel;
        public int maxAmmo;
        public int itemsUnlocked;
        #endregion

        #region Treasure maps
        public bool industrialMap;
        public bool frostbiteMap;
        public bool blackashMap;
        public bool tropicalMap;
        public bool highpassMap;
        public bool seafloorMap;
        public bool skycityMap;
        public bool shadowMap;
        #endregion

        #region Awards
        public bool awardComplete;
        public bool awardNoDeath;
        public bool awardNoShoot;
        public bool awardKill;
        public bool awardUpgradeOnce;
        #endregion
    }
}
