// Stand-in for the Xbox-only Microsoft.Xna.Framework.Storage assembly, which MonoGame does not
// have: a storage device is the folder GarlaRa under the user's data folder ($XDG_DATA_HOME, read
// each time a device is chosen, else ~/.local/share), a container is a subfolder of it, and files
// are real files. TitleLocation is the game's folder.

using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// A storage device: the game's folder under the user's data folder.
    /// </summary>
    public sealed class StorageDevice
    {
        private readonly string path;

        /// <summary>
        /// Takes the data folder as it is now (Guide's storage device selector makes devices).
        /// </summary>
        internal StorageDevice()
        {
            path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.DoNotVerify), "GarlaRa");
        }

        /// <summary>
        /// Opens the named container, creating its folder if need be.
        /// </summary>
        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(Path.Combine(path, titleName));
        }
    }

    /// <summary>
    /// A container: a folder on a storage device that holds a title's files.
    /// </summary>
    public sealed class StorageContainer
    {
        /// <summary>
        /// Creates the container's folder if need be.
        /// </summary>
        internal StorageContainer(string path)
        {
            Directory.CreateDirectory(path);
            Path = path;
        }

        /// <summary>
        /// The game's own folder, where its content is.
        /// </summary>
        public static string TitleLocation
        {
            get { return AppContext.BaseDirectory; }
        }

        /// <summary>
        /// The container's folder.
        /// </summary>
        public string Path { get; }
    }
}
