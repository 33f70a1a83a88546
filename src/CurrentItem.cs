namespace GarlaRa
{
    /// <summary>
    /// The boss item the player holds. Items are unlocked in this order, one per boss, and
    /// left shoulder cycles through those unlocked.
    /// </summary>
    enum CurrentItem
    {
        None = 0,
        WaterBreather = 1,
        SnowCleats = 2,
        DoubleJump = 3,
        CashBot = 4,
    }
}
