// Stand-in for the Xbox-only Microsoft.Xna.Framework.Net assembly, which MonoGame does not have:
// no network sessions exist here, and joining one fails with NetworkNotAvailableException.

using System;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// A network session. None is ever created here.
    /// </summary>
    public sealed class NetworkSession
    {
        /// <summary>
        /// No session can be made; the only way to one is JoinInvited, which fails.
        /// </summary>
        private NetworkSession()
        {
        }

        /// <summary>
        /// Raised when the player accepts a game invite. No invites arrive here.
        /// </summary>
        public static event EventHandler<InviteAcceptedEventArgs> InviteAccepted;

        /// <summary>
        /// Ended: there is no session to be in.
        /// </summary>
        public NetworkSessionState SessionState
        {
            get { return NetworkSessionState.Ended; }
        }

        /// <summary>
        /// Would pump the session; there is nothing to pump.
        /// </summary>
        public void Update()
        {
        }

        /// <summary>
        /// Joins the session of an accepted invite. There is no network, so this always throws
        /// NetworkNotAvailableException.
        /// </summary>
        public static NetworkSession JoinInvited(int maxLocalGamers)
        {
            throw new NetworkNotAvailableException();
        }
    }

    /// <summary>
    /// The states of a network session.
    /// </summary>
    public enum NetworkSessionState
    {
        Ended,
    }

    /// <summary>
    /// Data for NetworkSession.InviteAccepted.
    /// </summary>
    public class InviteAcceptedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A network operation failed.
    /// </summary>
    public class NetworkException : Exception
    {
    }

    /// <summary>
    /// No network is available.
    /// </summary>
    public class NetworkNotAvailableException : NetworkException
    {
    }

    /// <summary>
    /// Joining a session failed for the reason in JoinError.
    /// </summary>
    public class NetworkSessionJoinException : NetworkException
    {
        /// <summary>
        /// Creates the exception for the given reason.
        /// </summary>
        public NetworkSessionJoinException(NetworkSessionJoinError joinError)
        {
            JoinError = joinError;
        }

        /// <summary>
        /// Why the join failed.
        /// </summary>
        public NetworkSessionJoinError JoinError { get; }
    }

    /// <summary>
    /// Why joining a session failed.
    /// </summary>
    public enum NetworkSessionJoinError
    {
        SessionFull,
        SessionNotFound,
        SessionNotJoinable,
    }
}
