namespace MMO.Common.NetData
{
    // Runs the handler of an event on the event's data
    public interface IEventHandler
    {
        EventDataReader Data { get; set; }
        bool Exec();
    }

    // Gives the handler for each event type a peer handles, or null for one it doesn't handle
    public interface IEventDataDb
    {
        IEventHandler Instance(EDataType type);
    }
}
