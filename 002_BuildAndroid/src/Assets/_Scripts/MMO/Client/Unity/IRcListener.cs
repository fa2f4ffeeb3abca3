/*
 * Declares callbacks for connect, for login with an account id and token, and for disconnect with
 * its status code.
 */
using ExitGames.Client.Photon;

namespace MMO.Client.Unity
{
    public interface IRcListener
    {
        void OnConnect();
        void OnLogining(int iAccountId, string strToken);
        void OnDisconnect(StatusCode returnCode);
    }
}
