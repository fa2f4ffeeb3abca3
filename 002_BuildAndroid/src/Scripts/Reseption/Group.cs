/*
 * Tracks a party of up to four members on the client and keeps it updated from server group-state
 * messages. The creator fills slot 0 when the group is built. ProcessRcEvent then adds members,
 * removes them or changes their ready flags, matching them by account id. A removed member leaves
 * a null slot, so code reading Members must skip nulls.
 */
using MMO.Common.NetData;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Reseption
{
    public class Group
    {
        public class MemberInfo
        {
            public int accountId;
            public string name;
            public bool ready;
        }

        public MemberInfo[] Members
        {
            get
            {
                return m_arMembers;
            }
        }

        /// <summary>
        /// Fixed length of 4, with null marking a free slot. Slots are never compacted, so order
        /// does not follow join order.
        /// </summary>
        MemberInfo[] m_arMembers = new MemberInfo[4];

        public Group(int iAccId, string strName)
        {
            m_arMembers[0] = new MemberInfo() { accountId = iAccId, name = strName };
        }

        /// <summary>
        /// Invitation and OutOfGroup leave the members unchanged. Every other branch acts only on
        /// the first matching slot and then returns. An add with all four slots taken does nothing.
        /// An add does not check for an existing entry, so a repeated account id takes a second
        /// slot.
        /// </summary>
        public void ProcessRcEvent(Rc2Cl_ChangeGroupState data)
        {
            EGroupStateCommand state = (EGroupStateCommand)data.m_state;
            switch (state)
            {
                case EGroupStateCommand.Invitation:
                    break;

                case EGroupStateCommand.OutOfGroup:
                    break;

                // The first null slot is filled. If slot 1 was freed, the next member goes there
                // before slot 3 is used.
                case EGroupStateCommand.AddMember:
                {
                    for (int i = 0; i < m_arMembers.Length; i++)
                    {
                        if (m_arMembers[i] == null)
                        {
                            m_arMembers[i] = new MemberInfo() { accountId = data.m_accId, name = data.m_name };
                            return;
                        }
                    }
                    break;
                }

                case EGroupStateCommand.RemoveMember:
                    {
                        for (int i = 0; i < m_arMembers.Length; i++)
                        {
                            if (m_arMembers[i] != null && m_arMembers[i].accountId == data.m_accId)
                            {
                                m_arMembers[i] = null;
                                return;
                            }
                        }
                        break;
                    }

                case EGroupStateCommand.MemberReady:
                    {
                        for (int i = 0; i < m_arMembers.Length; i++)
                        {
                            if (m_arMembers[i] != null && m_arMembers[i].accountId == data.m_accId)
                            {
                                m_arMembers[i].ready = true;
                                return;
                            }
                        }
                        break;
                    }
                case EGroupStateCommand.MemberUnready:
                    {
                        for (int i = 0; i < m_arMembers.Length; i++)
                        {
                            if (m_arMembers[i] != null && m_arMembers[i].accountId == data.m_accId)
                            {
                                m_arMembers[i].ready = false;
                                return;
                            }
                        }
                        break;
                    }
            }
        }
    }
}
