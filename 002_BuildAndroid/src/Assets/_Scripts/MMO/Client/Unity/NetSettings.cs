namespace MMO.Client.Unity
{
    // Where and as what the client connects
    public class NetSettings
    {
        // the battle is played against the local server, with no game server
        public static bool IsLocalGame { get; set; }

        public string ApplicationName { get; set; }
        public string ServerAddress { get; set; }
        public string WorldName { get; set; }

        public string DeterminatedServerAddress
        {
            get { return ServerAddress; }
        }
    }
}
