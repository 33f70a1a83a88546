namespace GarlaRa
{
    /// <summary>
    /// A player as the game counts them: One is whoever pressed start, whichever pad that was.
    /// LogicalGamer maps each one to a PlayerIndex.
    /// </summary>
    public enum LogicalGamerIndex
    {
        One,
        Two,
        Three,
        Four,
    }
}
