// Stand-in for the video ad service the game shows its ads with (an ad network SDK that can't be had
// here): it has no ad ready unless a test's own call gives it one, and showing an ad only counts it.
// Not the service's code; written from the game's calls.
namespace Utils.ADS
{
    public class VideoAdNetwork : IAdNetwork
    {
        // Host API (not the service's): ads it has ready, and ads shown
        public static int Ready;
        public static int Shown;

        public string Name { get { return "Video"; } }

        public void Init()
        {
        }

        public bool IsEnable()
        {
            return true;
        }

        public int GetPriority()
        {
            return 1;
        }

        public bool IsReady(EPlaceType place)
        {
            return Ready > 0;
        }

        public bool Show(EPlaceType place)
        {
            if (Ready <= 0)
                return false;
            Ready--;
            Shown++;
            return true;
        }
    }
}
