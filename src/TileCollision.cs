namespace GarlaRa
{
    /// <summary>
    /// Controls the collision detection and response behavior of a tile.
    /// </summary>
    enum TileCollision
    {
        /// <summary>
        /// A passable tile is one which does not hinder player motion at all.
        /// </summary>
        Passable = 0,

        /// <summary>
        /// An impassable tile is one which does not allow the player to move through
        /// it at all. It is completely solid.
        /// </summary>
        Impassable = 1,

        /// <summary>
        /// A platform tile is one which behaves like a passable tile except when the
        /// player is above it. A player can jump up through a platform as well as move
        /// past it to the left and right, but can not fall down through the top of it.
        /// </summary>
        Platform = 2,

        /// <summary>
        /// A ladder is climbed with up and down.
        /// </summary>
        Ladder = 3,

        /// <summary>
        /// Ice slides the player along unless snow cleats are worn.
        /// </summary>
        Ice = 4,

        /// <summary>
        /// Lava and the top of a lava pool kill the player.
        /// </summary>
        Lava = 5,
        LavaTop = 6,

        /// <summary>
        /// Water slows the player and uses up air.
        /// </summary>
        Water = 7,

        /// <summary>
        /// Touching a checkpoint moves the respawn point to it.
        /// </summary>
        Checkpoint = 8,

        /// <summary>
        /// A pop-up sign that shows a hint.
        /// </summary>
        Popup = 9,

        /// <summary>
        /// Nothing there; the loader writes such cells as Passable.
        /// </summary>
        Empty = Passable,
    }
}
