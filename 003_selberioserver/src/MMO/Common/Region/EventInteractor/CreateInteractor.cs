/*
 * Event data for creating an interactor instance over a list of object ids.
 */
using System;
using System.Collections.Generic;

namespace MMO.Common.NetData
{
  public class CreateInteractor : Data
  {
    public int m_interactorId;
    public int m_instanceId;
    public List<int> m_objects;

    public override EDataType Type
    {
      get { return EDataType.CreateInteractor; }
    }

    /// <summary>
    /// The default builds an empty list, so m_objects is not null.
    /// </summary>
    public CreateInteractor()
      : this(0, 0, new List<int>())
    {
    }

    public CreateInteractor(int interactorId, int instanceId, List<int> objects)
    {
      m_interactorId = interactorId;
      m_instanceId = instanceId;
      m_objects = objects;
    }
  }
}
