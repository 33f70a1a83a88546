/*
 * Holds static references shared across the game: a save device, the game instance, separate save
 * and load data objects, and the storage file name.
 */
using EasyStorage;

namespace GarlaRa
{
    public class Engine
    {
        #region Statics
        public static ISaveDevice SaveDevice;
        public static Microsoft.Xna.Framework.Game game;
        public static SaveGameDataNew saveData;
        public static SaveGameDataNew loadData;
        #endregion

        /// <summary>
        /// Name used when storing the stats
        /// </summary>
        public static string fileName = "GarlaRa";

        public Engine()
        {

        }
    }
}
