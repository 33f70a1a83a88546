using Microsoft.Xna.Framework;

namespace GarlaRa
{
    /// <summary>
    /// The snow levels' plow: a Minecart with its own sprite set. It drives along a ledge, turns
    /// at walls and drops, charges any visible, non-stealthed, living player, is hurt by the
    /// sword and bullets, and drops an Item on death.
    /// </summary>
    class Snowplow : Minecart
    {
        public Snowplow(Level level, Vector2 position, string spriteSet, int contactDamage)
            : base(level, position, spriteSet, contactDamage)
        {
        }
    }
}
