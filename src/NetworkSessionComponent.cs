#region Using Statements
using System;
using Microsoft.Xna.Framework.Net;
#endregion

namespace GarlaRa
{
    /// <summary>
    /// Handles an accepted game invite.
    /// </summary>
    static class NetworkSessionComponent
    {
        #region Invites

        /// <summary>
        /// Tries to join the session the player was invited to. If the join fails, a message box
        /// says why.
        /// </summary>
        public static void InviteAccepted(ScreenManager screenManager,
                                          InviteAcceptedEventArgs e)
        {
            try
            {
                NetworkSession.JoinInvited(1);
            }
            catch (Exception exception)
            {
                screenManager.AddScreen(new NetworkErrorScreen(exception), null);
            }
        }

        #endregion
    }
}
