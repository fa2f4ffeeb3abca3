/*
 * Holds a leaderboard snapshot on the client: five top entries, the player's own entry and the
 * entries just above and below it, and reports when fresh data arrives. TryUpdateData stamps the
 * current Unity time and sends a top-info request. Its completion callback raises onUpdateData
 * only when the request succeeded and a listener is attached.
 */
using MMO.Common.Operations;
using System;

namespace MMO.Client.Unity.Reseption
{
    public class TopPlayersItem
    {
        public int pos;
        public string name;
        public int xp;

        public TopPlayersItem()
        { }

        public TopPlayersItem(string _name, int _pos, int _xp)
        {
            name = _name;
            pos = _pos;
            xp = _xp;
        }
    }

    public class TopPlayers
    {
        /// <summary>
        /// The five array entries start as null, so code reading Top5 has to handle null entries.
        /// </summary>
        private TopPlayersItem[] m_top5PLayers = new TopPlayersItem[5];
        private TopPlayersItem m_relativeMyTop = new TopPlayersItem();
        private TopPlayersItem m_myPos = new TopPlayersItem();
        private TopPlayersItem m_relativeMyBottom = new TopPlayersItem();

        private float m_oldUpdateTime;

        public bool     Inited { get; set; }
        public Action   onUpdateData;

        public TopPlayersItem[] Top5
        {
            get { return m_top5PLayers; }
        }

        public TopPlayersItem RelativeTop
        {
            get { return m_relativeMyTop; }
        }

        public TopPlayersItem RelativeBottom
        {
            get { return m_relativeMyBottom; }
        }

        public TopPlayersItem MyPos
        {
            get { return m_myPos; }
        }

        public float DataTime
        {
            get { return m_oldUpdateTime; }
        }

        public void     TryUpdateData(Rc rc)
        {
            // Stamped before sending, so DataTime gives the time of the last request attempt,
            // including one that later fails.
            m_oldUpdateTime = UnityEngine.Time.time;
            Operations.Cl2Rc_GetTopInfo.SendRequest(rc, OnReciveData);
        }

        private void    OnReciveData(MMO.Common.IOperationHandler handler, MMO.Common.EOpRet opRet)
        {
            if(opRet == MMO.Common.EOpRet.Success && onUpdateData != null)
            {
                onUpdateData();
            }
        }
    }
}
