// Stand-in for Google Play Games sign-in (GooglePlayGames): not the service; Authenticate signs in at
// once, with the device id (SystemInfo.deviceUniqueIdentifier) as the local user's id.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    // Intro imports this namespace and uses nothing from it.
    public interface ISavedGameClient { }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public class User
        {
            public string id;
        }

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public User localUser { get; } = new User();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }
        public static void Activate() { }

        public void Authenticate(Action<bool> callback)
        {
            localUser.id = SystemInfo.deviceUniqueIdentifier;
            Debug.Log("Play Games stand-in: signed in as " + localUser.id);
            callback(true);
        }
    }
}
