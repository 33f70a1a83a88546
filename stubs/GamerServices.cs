// Stand-in for the Xbox-only Microsoft.Xna.Framework.GamerServices assembly, which MonoGame does
// not have: one local profile at PlayerIndex.One, not signed in to Live; a trial copy (billing
// answers unpaid); a Guide that shows nothing, and a storage device selector that completes at
// once with the folder-backed device from the Storage stand-in.

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A player profile.
    /// </summary>
    public abstract class Gamer
    {
        /// <summary>
        /// The profiles signed in on this machine: only the local one at PlayerIndex.One.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers { get; } =
            new SignedInGamerCollection(new SignedInGamer(PlayerIndex.One));
    }

    /// <summary>
    /// A profile signed in locally.
    /// </summary>
    public sealed class SignedInGamer : Gamer
    {
        /// <summary>
        /// Signs a local profile in on the given controller.
        /// </summary>
        internal SignedInGamer(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
        }

        /// <summary>
        /// The controller the profile is signed in on.
        /// </summary>
        public PlayerIndex PlayerIndex { get; }

        /// <summary>
        /// False: the profile is local only.
        /// </summary>
        public bool IsSignedInToLive
        {
            get { return false; }
        }

        /// <summary>
        /// What the profile may do; a local profile may not buy content.
        /// </summary>
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();

        /// <summary>
        /// The status the game reports for the profile. Nothing shows it.
        /// </summary>
        public GamerPresence Presence { get; } = new GamerPresence();
    }

    /// <summary>
    /// The signed-in profiles, enumerable and indexable by controller.
    /// </summary>
    public sealed class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
    {
        /// <summary>
        /// Holds the given profiles.
        /// </summary>
        internal SignedInGamerCollection(params SignedInGamer[] gamers)
            : base(gamers)
        {
        }

        /// <summary>
        /// The profile signed in on the given controller, or null if none is.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                foreach (SignedInGamer gamer in this)
                {
                    if (gamer.PlayerIndex == index)
                        return gamer;
                }
                return null;
            }
        }
    }

    /// <summary>
    /// What a profile may do.
    /// </summary>
    public sealed class GamerPrivileges
    {
        /// <summary>
        /// False: buying needs Live, which a local profile is not signed in to.
        /// </summary>
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }

    /// <summary>
    /// The status a profile shows to its friends.
    /// </summary>
    public sealed class GamerPresence
    {
        /// <summary>
        /// What the player is doing.
        /// </summary>
        public GamerPresenceMode PresenceMode { get; set; }

        /// <summary>
        /// A number shown with some modes (the level).
        /// </summary>
        public int PresenceValue { get; set; }
    }

    /// <summary>
    /// The presence modes the game sets.
    /// </summary>
    public enum GamerPresenceMode
    {
        MainMenu,
        SinglePlayer,
        WaitingForPlayers,
        Paused,
    }

    /// <summary>
    /// Thrown when a profile lacks the privilege for an operation.
    /// </summary>
    public class GamerPrivilegeException : Exception
    {
    }

    /// <summary>
    /// The component that pumps the gamer services; here a plain game component.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        /// <summary>
        /// Creates the component for the given game.
        /// </summary>
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    /// <summary>
    /// The system overlay: it shows nothing here.
    /// </summary>
    public static class Guide
    {
        /// <summary>
        /// True: this is a trial copy, as billing answers unpaid. The setter is for tests only;
        /// nothing in the game sets it.
        /// </summary>
        public static bool IsTrialMode { get; set; } = true;

        /// <summary>
        /// False: the overlay is never open.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Would open the store page; buys nothing.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// Would open the sign-in panes; shows nothing.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        /// <summary>
        /// Would open the message composer; shows nothing.
        /// </summary>
        public static void ShowComposeMessage(PlayerIndex player, string text, IEnumerable<Gamer> recipients)
        {
        }

        /// <summary>
        /// Chooses the storage device for the given player; see the overload without a player.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return BeginShowStorageDeviceSelector(callback, state);
        }

        /// <summary>
        /// Chooses the storage device. The selection completes at once: the callback runs before
        /// this returns, with a completed result holding the user's data folder device.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            TaskCompletionSource<StorageDevice> selection = new TaskCompletionSource<StorageDevice>(state);
            selection.SetResult(new StorageDevice());
            callback(selection.Task);
            return selection.Task;
        }

        /// <summary>
        /// The storage device chosen by BeginShowStorageDeviceSelector.
        /// </summary>
        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }
    }
}
