/*
 * Per-frame update items link to neighbours through next and prev, and queues expose head and
 * current.
 */
namespace Utils
{
    public interface IUpdatable
    {
        IUpdatable next { get; set; }
        IUpdatable prev { get; set; }

        void DoUpdate();
    }

    public interface IUpdateQueue
    {
        IUpdatable head { get; set; }
        IUpdatable current { get; set; }
    }
}
