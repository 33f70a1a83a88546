using System;
using Microsoft.Xna.Framework.GamerServices;

namespace EasyStorage {
	/// <summary>
	/// Represents the Xbox 360 shared save device.
	/// </summary>
	/// <remarks>
	/// This save device lets the user pick the storage device through the storage device selector.
	/// </remarks>
	public sealed class SharedSaveDevice : SaveDevice {
		public SharedSaveDevice( string storageContainerName ) : base( storageContainerName ) {
		}

		/// <summary>
		/// This will force the storage device selector.
		/// </summary>
		/// <param name="callback"></param>
		protected override void GetStorageDevice( AsyncCallback callback ) {
			// Passing null state means the callback must read what it needs from the async result
			// alone; the selector is always shown, even if a device was chosen before.
			Guide.BeginShowStorageDeviceSelector( callback, null );
		}
	}
}
