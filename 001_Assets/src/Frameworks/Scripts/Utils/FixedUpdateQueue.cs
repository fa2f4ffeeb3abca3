/*
 * Items carry their own next and prev links, and a queue exposes its head and current item.
 */
namespace Utils
{
    public interface IFixedUpdatable
    {
        IFixedUpdatable next { get; set; }
        IFixedUpdatable prev { get; set; }

        void DoFixedUpdate();
    }

    public interface IFixedUpdateQueue
    {
        IFixedUpdatable head { get; set; }
        IFixedUpdatable current { get; set; }
    }
}
