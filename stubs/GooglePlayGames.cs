// Stand-in for the Google Play Games plugin (GooglePlayGames), the sign-in service the account sync uses:
// activated, it is Unity's social platform; its player is not signed in, and signing in fails, unless the
// test's own call has signed one in (PlayGamesPlatform.SignedInId). Not Google's code; written from the
// game's calls.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        // Host API (not Google's): the player id a sign-in gives, null while no player is signed in
        public static string SignedInId;

        private static PlayGamesPlatform s_instance;

        private bool m_authenticated;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new PlayGamesPlatform();
                return s_instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }

        public string id { get { return m_authenticated ? SignedInId : ""; } }

        public bool authenticated { get { return m_authenticated; } }

        public void Authenticate(Action<bool> callback)
        {
            m_authenticated = SignedInId != null;
            UnityEngine.Debug.Log("[PlayGames] sign-in " + (m_authenticated ? "of " + SignedInId : "failed: no player signed in"));
            callback(m_authenticated);
        }
    }
}
