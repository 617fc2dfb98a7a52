using UnityEngine;
using GooglePlayGames.Android;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{

    /// <summary>
    /// Platform configuration used to instantiate a platform object.
    /// This is a way to encapsulate configuration information and
    /// decouple it from the AndroidPlatformConfiguration class.
    /// </summary>
    internal class PlayGamesClientFactory  
    {
        public PlayGamesClientFactory()
        {
        }

        // Determine, based on the configuration, which implementation of the GPGS
        // API to instantiate.
        internal static IPlayGamesClient GetPlatformPlayGamesClient()
        {
            // Each call builds a new client. Only the editor gets DummyClient; any built player,
            // Android or not, gets AndroidClient.
            if (Application.isEditor) {
                return new DummyClient();
            } else {
                return new AndroidClient();
            }

        }
    }
}
