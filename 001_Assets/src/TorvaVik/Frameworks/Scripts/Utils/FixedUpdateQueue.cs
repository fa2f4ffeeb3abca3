namespace Utils
{
    public interface IFixedUpdateQueue
    {
        IFixedUpdatable head { get; set; }
        IFixedUpdatable current { get; set; }
    }
}
