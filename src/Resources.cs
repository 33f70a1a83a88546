/*
 * Holds the fixed English texts for network failures as compile-time constants, so they can be
 * used directly in attribute arguments, as the InlineData rows of the network error theory use
 * them.
 */
namespace GarlaRa
{
    /// <summary>
    /// Messages shown by NetworkErrorScreen.
    /// </summary>
    static class Resources
    {
        public const string ErrorTrialMode = "This functionality is not available in trial mode.";
        public const string ErrorGamerPrivilege = "Your gamer profile is not allowed to do this.";
        public const string ErrorSessionFull = "This session is full.";
        public const string ErrorSessionNotFound = "The session was not found.";
        public const string ErrorSessionNotJoinable = "This session cannot be joined now.";
        public const string ErrorNetworkNotAvailable = "The network is not available.";
        public const string ErrorNetwork = "A network error occurred.";
        /// <summary>
        /// The fallback text for any failure that matches none of the cases above, such as the
        /// InvalidOperationException row of the network error theory.
        /// </summary>
        public const string ErrorUnknown = "An unknown error occurred.";
    }
}
