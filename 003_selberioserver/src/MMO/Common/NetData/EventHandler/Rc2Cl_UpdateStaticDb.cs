/*
 * Event data pairing a version string with the static-data tables to replicate.
 */
using System;

namespace MMO.Common.NetData
{
  public class Rc2Cl_UpdateStaticDb : Data
  {
    public string m_version;
    public StaticData.Data.ReplicateTables m_replication;

    public override EDataType Type
    {
      get { return EDataType.Rc2Cl_UpdateStaticDb; }
    }

    /// <summary>
    /// The default uses an empty version and the default value of ReplicateTables.
    /// </summary>
    public Rc2Cl_UpdateStaticDb()
      : this("", default(StaticData.Data.ReplicateTables))
    {
    }

    public Rc2Cl_UpdateStaticDb(string version, StaticData.Data.ReplicateTables tables)
    {
      m_version = version;
      m_replication = tables;
    }
  }
}
