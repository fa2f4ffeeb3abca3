using System.Collections.Generic;
using Utils.ADS;

namespace Utils
{
    // The game's ads: a video shows on the first ad network, by priority, that has one ready
    public class AdsManager
    {
        private static AdsManager s_instance;

        private List<IAdNetwork> m_networks = new List<IAdNetwork>();

        public static AdsManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new AdsManager();
                    s_instance.Add(new VideoAdNetwork());
                }
                return s_instance;
            }
        }

        private void Add(IAdNetwork network)
        {
            network.Init();
            m_networks.Add(network);
            m_networks.Sort((a, b) => b.GetPriority().CompareTo(a.GetPriority()));
        }

        // how many times an ad was asked for and none was ready
        public int NoAdsCount { get; private set; }

        public bool IsReady()
        {
            if (ReadyNetwork() != null)
                return true;
            NoAdsCount++;
            return false;
        }

        // The ad the garage shows as the game starts
        public bool ShowInStart()
        {
            return Show();
        }

        public bool Show()
        {
            IAdNetwork network = ReadyNetwork();
            return network != null && network.Show(EPlaceType.VIDEO_ADS);
        }

        // the first ad network, by priority, with a video ready
        private IAdNetwork ReadyNetwork()
        {
            foreach (IAdNetwork network in m_networks)
            {
                if (network.IsEnable() && network.IsReady(EPlaceType.VIDEO_ADS))
                    return network;
            }
            return null;
        }
    }
}
