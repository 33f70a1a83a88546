namespace GarlaRa
{
    /// <summary>
    /// Facing direction along the X axis. The value is the sign of the movement, so it can be
    /// multiplied with a speed and negated to turn around.
    /// </summary>
    enum FaceDirection
    {
        Left = -1,
        Right = 1,
    }
}
