using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using System.Diagnostics;

namespace GarlaRa
{
    /// <summary>
    /// Message box whose text is picked from the type of network exception that was thrown.
    /// </summary>
    internal class NetworkErrorScreen : MessageBoxScreen
    {
        /// <summary>
        /// Constructs a new NetworkErrorScreen, with
        /// a suitable message relating to the specified error.
        /// </summary>
        public NetworkErrorScreen(System.Exception exception)
            : base(GetErrorMessage(exception), false)
        { }


        /// <summary>
        /// Converts various network exception types to descriptive strings
        /// that can be displayed to the player.
        /// </summary>
        static string GetErrorMessage(System.Exception exception)
        {
            // The full exception goes to trace output; the player only ever sees the mapped
            // message below.
            Trace.WriteLine("Network operation threw " + exception);

            // Can't do online games in trial mode.
            if (exception is GamerPrivilegeException)
            {
                // In trial mode a privilege failure gets the trial message instead of the general
                // privilege one.
                if (Guide.IsTrialMode)
                    return Resources.ErrorTrialMode;
                else
                    return Resources.ErrorGamerPrivilege;
            }

            // Was trying to join a game, but it didn't work?
            NetworkSessionJoinException joinException = exception as NetworkSessionJoinException;

            if (joinException != null)
            {
                // Join errors not listed here fall through to the general network checks below.
                switch (joinException.JoinError)
                {
                    case NetworkSessionJoinError.SessionFull:
                        return Resources.ErrorSessionFull;

                    case NetworkSessionJoinError.SessionNotFound:
                        return Resources.ErrorSessionNotFound;

                    case NetworkSessionJoinError.SessionNotJoinable:
                        return Resources.ErrorSessionNotJoinable;
                }
            }

            // Some kind of general networking problem?
            if (exception is NetworkNotAvailableException)
                return Resources.ErrorNetworkNotAvailable;

            // Keep this after the more specific checks above; any remaining NetworkException gets
            // the generic network message.
            if (exception is NetworkException)
                return Resources.ErrorNetwork;

            // Some other exception type? We weren't expecting that!
            return Resources.ErrorUnknown;
        }
    }
}
