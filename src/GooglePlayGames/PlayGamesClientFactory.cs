using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Android;
using GooglePlayGames.OurUtils;
using GooglePlayGames.Native;

namespace GooglePlayGames
{
	/// <summary>A play games client object factory.</summary>
	class PlayGamesClientFactory
    {
        /// <summary>Gets the platform play games client.</summary>
        /// <returns>The platform play games client.</returns>
        /// <param name="config">Configuration.</param>
        internal static IPlayGamesClient GetPlatformPlayGamesClient(PlayGamesClientConfiguration config)
        {
            // Editor runs always get a DummyClient. Every other runtime gets a NativeClient built
            // on an AndroidClient with the given config, so this factory assumes Android outside
            // the editor.
            if (Application.isEditor)
            {
                GooglePlayGames.OurUtils.Logger.d("Creating IPlayGamesClient in editor, using DummyClient.");
                return new DummyClient();
            }
            else
            {
                GooglePlayGames.OurUtils.Logger.d("Creating Android IPlayGamesClient Client");
                return new NativeClient(config, new AndroidClient());
            }
        }
    }
}
