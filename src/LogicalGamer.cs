/*
 * Keeps a shared table that maps logical gamer slots to PlayerIndex values, starting at One
 * through Four. SetPlayerIndex changes the mapping for every later GetPlayerIndex call.
 */
using Microsoft.Xna.Framework;

namespace GarlaRa
{

	public static class LogicalGamer
	{
		static readonly PlayerIndex[] playerIndices = {
			PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four};

		public static PlayerIndex GetPlayerIndex(LogicalGamerIndex index)
		{
			return playerIndices[(int)index];
		}

		public static void SetPlayerIndex(LogicalGamerIndex gamerIndex,
										  PlayerIndex playerIndex)
		{
			playerIndices[(int)gamerIndex] = playerIndex;
		}
	}
}
