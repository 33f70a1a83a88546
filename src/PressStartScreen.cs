/*
 * Shows a start screen with one entry. When it is selected, the code picks which gamepad becomes
 * logical gamer one and then asks EasyStorage for a save device. Once a device is chosen, the
 * background and menu transition screens are added for that gamer. Cancelling the selector or
 * losing the device is answered with Force, so the flow does not go on without a device. The
 * constructor also clears GameplayScreen.restartNeeded.
 */
namespace GarlaRa
{
    #region Using Statements
    using System;
    using EasyStorage;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    #endregion

    /// This screen waits for a player to press start and then
    /// asks for a storage device.

    class PressStartScreen : MenuScreen
    {
        #region Initialization
        public PressStartScreen()
        : base("", false, false, false, false)
        {
            MenuEntry startGameMenuEntry = new MenuEntry("Press A to start");
            startGameMenuEntry.Selected += StartMenuEntrySelected;
            MenuEntries.Add(startGameMenuEntry);

            GameplayScreen.restartNeeded = false;
        }
        #endregion

        #region Handle Input
        void StartMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Every pad holding Start or A overwrites the mapping, so if several are held the
            // highest-numbered one wins.
            for (PlayerIndex playerIndex = PlayerIndex.One;
                playerIndex <= PlayerIndex.Four;
                playerIndex++)
            {
                GamePadState gamePadState = GamePad.GetState(playerIndex);
                if (GamePad.GetState(playerIndex).Buttons.Start == ButtonState.Pressed ||
                    GamePad.GetState(playerIndex).Buttons.A == ButtonState.Pressed)
                {
                    LogicalGamer.SetPlayerIndex(LogicalGamerIndex.One, playerIndex);
                }
            }

            PromptForSaveDevice();
        }

        private void PromptForSaveDevice()
        {
            SharedSaveDevice saveDevice = new SharedSaveDevice("Synenor");
            // Added to the game's components so the save device gets updated by the game loop
            // while its prompt runs.
            ScreenManager.Game.Components.Add(saveDevice);
            saveDevice.DeviceSelected +=

                delegate (object s, EventArgs e)
                {
                    // Stores the device reported by the event, cast from the sender, then builds
                    // the next screens for the mapped player.
                    Engine.SaveDevice = (SaveDevice)s;
                    this.ScreenManager.AddScreen(new BackgroundScreen(), LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
                    this.ScreenManager.AddScreen(new MenuTransitionScreen(), LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
                };

            saveDevice.DeviceSelectorCanceled +=

            delegate (object s, SaveDeviceEventArgs e)
            {
                // Force keeps the player in device selection rather than letting them go on
                // without storage.
                e.Response = SaveDeviceEventResponse.Force;
            };

            saveDevice.DeviceDisconnected +=

            delegate (object s, SaveDeviceEventArgs e)
            {
                e.Response = SaveDeviceEventResponse.Force;
            };

            // Prompt the user to select a StorageDevice.
            saveDevice.PromptForDevice();
            // The device is stored right away, before any selection event arrives, and the
            // DeviceSelected handler stores it again.
            Engine.SaveDevice = saveDevice;
        }
        #endregion
    }
}
