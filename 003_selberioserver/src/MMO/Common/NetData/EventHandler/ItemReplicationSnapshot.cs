/*
 * Plain replication record carried inside ItemSubscribed; it is not a Data subclass, so it has no
 * event id.
 */
namespace MMO.Common.NetData
{
  public class ItemReplicationSnapshot
  {
    public byte m_state;
    public int m_id;
    public int m_casterId;
    public int m_weaponId;
    public int m_slotId;
    public int m_targetId;
  }  
}
