/*
 * Holds a bundle id together with the time it ends.
 */
using System;
using MMO.Common.Operations;
using StaticData;

namespace MMO.Client.Unity.Reseption
{
    public class Bundle
    {
        public int id;
        public DateTime endtime;
    }
}
