#region Using Statements

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

#endregion

namespace EasyStorage
{
    /// <summary>
    /// Represents a save device that can be chosen by a player.
    /// </summary>
    /// <remarks>
    /// PlayerSaveDevices are always bound to a player. Only
    /// the player the save device is bound to can use it.
    /// 
    /// You can use a PlayerSaveDevice for any game that supports profile-specific
    /// data. Examples of profile-specific data include character customization,
    /// high score table, gold earned, and more.  
    /// 
    /// If you do not need to save profile-specific data, then use the 
    /// SharedSaveDevice.
    ///</remarks>
    public sealed class PlayerSaveDevice : SaveDevice
    {
        #region Player

        /// <summary>
        /// The player the save device belongs to. Only this player may use the device to save data.
        /// </summary>
        public PlayerIndex Player { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new player save device.
        /// </summary>
        /// <param name="storageContainerName">The save container (folder) name to use.</param>
        /// <param name="player">The player the save device is for.</param>
        public PlayerSaveDevice(string storageContainerName, PlayerIndex player)
            : base(storageContainerName)
        {
            // Fixed at construction; the private setter keeps the binding from changing later.
            this.Player = player;
        }

        #endregion

        #region GetStorageDevice

        /// <summary>
        /// Requests a storage device for the given player.
        /// </summary>
        /// <remarks>
        /// This method was moved to PlayerSaveDevice from SaveDevice because it requires the player index.
        /// </remarks>
        protected override void GetStorageDevice(AsyncCallback callback)
        {
            // The storage selector is shown to this device's player only, so the chosen device
            // belongs to that profile.
            Guide.BeginShowStorageDeviceSelector(this.Player, callback, null);
        }

        #endregion

        #region PrepareEventArgs

        /// <summary>
        /// Stores the input player index in the event args.
        /// </summary>
        /// <param name="args">The event args.</param>
        protected override void PrepareEventArgs(SaveDeviceEventArgs args)
        {
            // Base values are filled first so the player set here is what the event args end up
            // holding.
            base.PrepareEventArgs(args);
            args.PlayerToPrompt = this.Player;
        }

        #endregion

    }// class

}// namespace
