/*
 * Event data naming the interactor instance to destroy by its instance id, the same kind of id as
 * CreateInteractor.m_instanceId.
 */
using System;

namespace MMO.Common.NetData
{
  public class DestroyInteractor : Data
  {
    public int m_instanceId;

    public override EDataType Type
    {
      get { return EDataType.DestroyInteractor; }
    }

    public DestroyInteractor()
      : this(0)
    {
    }

    public DestroyInteractor(int instanceId)
    {
      m_instanceId = instanceId;
    }
  }
}
