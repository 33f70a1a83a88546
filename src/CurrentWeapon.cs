namespace GarlaRa
{
    /// <summary>
    /// The weapon in the player's hand. Right shoulder steps to the next one.
    /// </summary>
    enum CurrentWeapon
    {
        Pistol,
        Shotgun,
    }
}
