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

        public bool Show()
        {
            foreach (IAdNetwork network in m_networks)
            {
                if (network.IsEnable() && network.IsReady(EPlaceType.VIDEO_ADS))
                    return network.Show(EPlaceType.VIDEO_ADS);
            }
            return false;
        }
    }
}
