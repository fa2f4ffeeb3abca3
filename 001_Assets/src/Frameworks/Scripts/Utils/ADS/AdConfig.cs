/*
 * Declares the contract an ad network provides: setup, enablement, priority, and per-placement
 * readiness and showing.
 */
namespace Utils.ADS
{
    public enum EPlaceType
    {
        VIDEO_ADS,
    }

    internal interface IAdNetwork
    {
        string Name { get; }

        void Init();
        bool IsEnable();
        int GetPriority();
        bool IsReady(EPlaceType place);
        bool Show(EPlaceType place);
    }
}
