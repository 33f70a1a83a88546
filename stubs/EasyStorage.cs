// Stand-in for the parts of the EasyStorage library (another maker's) that src/EasyStorage does
// not hold: ISaveDevice, FileAction, SaveDevice, SaveDeviceEventArgs and SaveDeviceEventResponse,
// written from their callers. Saves and loads are synchronous and go to real files through the
// Storage stand-in.

using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace EasyStorage
{
    /// <summary>
    /// Reads or writes a save file through its stream.
    /// </summary>
    public delegate void FileAction(Stream stream);

    /// <summary>
    /// Saves, loads and deletes files on a chosen storage device.
    /// </summary>
    public interface ISaveDevice
    {
        /// <summary>
        /// Whether the file exists in the save container.
        /// </summary>
        bool FileExists(string fileName);

        /// <summary>
        /// Creates or overwrites the file and runs the action on its stream before returning.
        /// </summary>
        bool Save(string fileName, FileAction saveAction);

        /// <summary>
        /// Opens the file and runs the action on its stream before returning.
        /// </summary>
        void Load(string fileName, FileAction loadAction);

        /// <summary>
        /// Deletes the file.
        /// </summary>
        void Delete(string fileName);
    }

    /// <summary>
    /// What to do after the player cancels the device selector or the device goes away.
    /// </summary>
    public enum SaveDeviceEventResponse
    {
        Nothing,
        Prompt,
        Force,
    }

    /// <summary>
    /// Data for DeviceSelectorCanceled and DeviceDisconnected; handlers set the response.
    /// </summary>
    public class SaveDeviceEventArgs : EventArgs
    {
        /// <summary>
        /// What the save device does next.
        /// </summary>
        public SaveDeviceEventResponse Response { get; set; }

        /// <summary>
        /// The player to show the device selector to, or null for any player.
        /// </summary>
        public PlayerIndex? PlayerToPrompt { get; set; }
    }

    /// <summary>
    /// A save device as a game component: it asks for a storage device and keeps its files in a
    /// named container on it.
    /// </summary>
    public abstract class SaveDevice : IGameComponent, IUpdateable, ISaveDevice
    {
        private readonly string containerName;
        private StorageDevice storageDevice;

        /// <summary>
        /// Creates a save device that keeps its files in the named container.
        /// </summary>
        protected SaveDevice(string containerName)
        {
            this.containerName = containerName;
        }

        /// <summary>
        /// Raised when a storage device has been chosen; the sender is this save device.
        /// </summary>
        public event EventHandler DeviceSelected;

        /// <summary>
        /// Raised when the player cancels the device selector. The selector here cannot be
        /// canceled.
        /// </summary>
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;

        /// <summary>
        /// Raised when the chosen device goes away. A folder does not go away here.
        /// </summary>
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

        /// <summary>
        /// Nothing to update: the device selection completes at once.
        /// </summary>
        public event EventHandler<EventArgs> EnabledChanged;

        /// <summary>
        /// Nothing to update: the device selection completes at once.
        /// </summary>
        public event EventHandler<EventArgs> UpdateOrderChanged;

        /// <summary>
        /// Always true.
        /// </summary>
        public bool Enabled
        {
            get { return true; }
        }

        /// <summary>
        /// Always 0.
        /// </summary>
        public int UpdateOrder
        {
            get { return 0; }
        }

        /// <summary>
        /// Nothing to set up.
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Nothing to do each frame.
        /// </summary>
        public void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Asks for a storage device. The selector completes at once, so DeviceSelected has been
        /// raised by the time this returns.
        /// </summary>
        public void PromptForDevice()
        {
            GetStorageDevice(StorageDeviceSelected);
        }

        /// <summary>
        /// Shows the storage device selector, which calls back with the result.
        /// </summary>
        protected abstract void GetStorageDevice(AsyncCallback callback);

        /// <summary>
        /// Sets the defaults of the event args before handlers see them: prompt again.
        /// </summary>
        protected virtual void PrepareEventArgs(SaveDeviceEventArgs args)
        {
            args.Response = SaveDeviceEventResponse.Prompt;
        }

        /// <summary>
        /// Keeps the chosen device and raises DeviceSelected.
        /// </summary>
        private void StorageDeviceSelected(IAsyncResult result)
        {
            storageDevice = Guide.EndShowStorageDeviceSelector(result);
            if (DeviceSelected != null)
                DeviceSelected(this, EventArgs.Empty);
        }

        /// <summary>
        /// The full path of a file in the save container.
        /// </summary>
        private string GetPath(string fileName)
        {
            return Path.Combine(storageDevice.OpenContainer(containerName).Path, fileName);
        }

        /// <summary>
        /// Whether the file exists in the save container.
        /// </summary>
        public bool FileExists(string fileName)
        {
            return File.Exists(GetPath(fileName));
        }

        /// <summary>
        /// Creates or overwrites the file and runs the action on its stream; true once written.
        /// </summary>
        public bool Save(string fileName, FileAction saveAction)
        {
            using (FileStream stream = File.Create(GetPath(fileName)))
            {
                saveAction(stream);
            }
            return true;
        }

        /// <summary>
        /// Opens the file and runs the action on its stream.
        /// </summary>
        public void Load(string fileName, FileAction loadAction)
        {
            using (FileStream stream = File.OpenRead(GetPath(fileName)))
            {
                loadAction(stream);
            }
        }

        /// <summary>
        /// Deletes the file.
        /// </summary>
        public void Delete(string fileName)
        {
            File.Delete(GetPath(fileName));
        }
    }
}
