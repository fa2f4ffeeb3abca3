/*
 * Late-update items store their own next and prev neighbours, and a queue exposes head and current
 * entries.
 */
namespace Utils
{
    public interface ILateUpdatable
    {
        ILateUpdatable next { get; set; }
        ILateUpdatable prev { get; set; }

        void DoLateUpdate();
    }

    public interface ILateUpdateQueue
    {
        ILateUpdatable head { get; set; }
        ILateUpdatable current { get; set; }
    }
}
