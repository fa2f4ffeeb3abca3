/*
 * Holds client-side state for an upgrade in progress and for four reward-box slots. BoxSlots keeps
 * one stored value per slot, filled from a server state message through SetRcState. It sends
 * start, finish and state-load requests through Rc.Instance. Remaining opening time is measured
 * from the local Time.time saved when the last state arrived, so Sec2Open only gives useful
 * numbers after SetRcState has run. Listeners on onUpdateData are called after each state is
 * applied and after each load reply.
 */
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;
using MMO.Common.World;
using MMO.Common.World.Rules;
using System;
using UnityEngine;
using MMO.Client.Unity.Items;
using MMO.Client.Unity.Operations;
using StaticData.Upgrades;

namespace MMO.Client.Unity.Reseption
{
    public class ActiveUpgrade
    {
        public int VehicleId { get; set; }
        public int ItemId { get; set; }
        public EUpgradeType UpgradeType { get; set; }
        public int Level { get; set; }
        public int TimeDiff { get; set; }
        public float ResponceTime { get; set; }
    }

    public class BoxSlots
    {
        public int TimeDiff { get; set; }
        public float ResponceTime { get; set; }

        public int OpeningSlotIndex { get; set; }

        /// <summary>
        /// Seconds left on the opening box: the box's static open_time, minus whole seconds since
        /// the last state arrived, minus TimeDiff. For example, open_time 600, 30 s elapsed and
        /// TimeDiff 100 gives 470. Returns -1 when the opening index is outside 0..3 or the slot's
        /// box value is negative.
        /// </summary>
        public int Sec2Open
        {
            get
            {
                if (OpeningSlotIndex < 0 || OpeningSlotIndex > 3)
                {
                    return -1;
                }
                int boxId = GetBoxBySlot(OpeningSlotIndex);
                if (boxId < 0)
                {
                    return -1;
                }
                int iSec2Open = StaticDb.Instance.box[boxId].open_time.Value;
                int secFromResponce = (int)(Time.time - ResponceTime);
                return iSec2Open - secFromResponce - TimeDiff;
            }
        }

        /// <summary>
        /// Starts at -1 per slot. A stored value above 1000 marks a ready box, and its box id is
        /// that value minus 1000.
        /// </summary>
        int[] m_boxes = new int[4];

        public Action onUpdateData;

        public BoxSlots()
        {
            for (int i = 0; i < m_boxes.Length; i++)
            {
                m_boxes[i] = -1;
            }
        }

        /// <summary>
        /// Copies the four slots in order, then records Time.time in ResponceTime so Sec2Open
        /// counts elapsed time from this moment.
        /// </summary>
        public void SetRcState(RcBoxesState state)
        {
            SetBox2Slot(0, state.m_boxId1);
            SetBox2Slot(1, state.m_boxId2);
            SetBox2Slot(2, state.m_boxId3);
            SetBox2Slot(3, state.m_boxId4);

            OpeningSlotIndex = state.m_openingIndex;
            TimeDiff = state.m_timeToEndOpening;
            ResponceTime = Time.time;

            if (onUpdateData != null)
            {
                onUpdateData();
            }
        }

        public void TryStartOpenBox(int slotId)
        {
            Operations.Cl2Rc_TryStartOpenBox.SendRequest(Rc.Instance, slotId);
        }

        public void TryBuyOpenBox(int slotId, bool useMoney = true)
        {
            Operations.Cl2Rc_TryEndOpenBox.SendRequest(Rc.Instance, slotId, useMoney);
        }

        /// <summary>
        /// The reply callback ignores the handler and return code. It runs finish first and then
        /// notifies onUpdateData, whatever the result.
        /// </summary>
        public void LoadAsynch(Action finish = null)
        {
            Operations.Cl2Rc_GetBoxesState.SendRequest(Rc.Instance, delegate(IOperationHandler handler, EOpRet retCode)
            {
                if (finish != null)
                {
                    finish();
                }
                if (onUpdateData != null)
                {
                    onUpdateData();
                }
            });
        }

        /// <summary>
        /// Slot ids outside 0..3 are ignored without error.
        /// </summary>
        public void SetBox2Slot(int slotId, int boxId)
        {
            if (slotId < 0 || slotId > 3)
            {
                return;
            }
            m_boxes[slotId] = boxId;
        }

        /// <summary>
        /// A stored value of 1005 is ready; a stored value of 5 is not.
        /// </summary>
        public bool IsBoxReady(int slotId)
        {
            if (slotId < 0 || slotId > 3)
            {
                return false;
            }
            if (m_boxes[slotId] > 1000)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Removes the ready offset: a stored 1005 and a stored 5 both return box 5. Out-of-range
        /// slots return -1.
        /// </summary>
        public int GetBoxBySlot(int slotId)
        {
            if (slotId < 0 || slotId > 3)
            {
                return -1;
            }
            if (m_boxes[slotId] > 1000)
            {
                return m_boxes[slotId] - 1000;
            }
            else
            {
                return m_boxes[slotId];
            }
        }
    }

}
