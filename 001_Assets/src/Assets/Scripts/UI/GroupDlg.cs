/*
 * Shows the player's party as a row of slots, fading the panel in while a group exists and hiding
 * it otherwise. While enabled it listens to the client's group-state event and rebuilds every slot
 * from RcClient's current group after each event. The exit button sends a leave request.
 */
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;
using Reseption;
using System;
using System.Collections;
using UnityEngine;

namespace UI.Group
{
  public class GroupDlg : MonoBehaviour
  {
    public GroupSlot[] m_arSlots;
    public CanvasGroup m_canvasGroup;

    private void OnEnable()
    {
      // Starts hidden and non-interactive; it fades in only if a group already exists.
      this.m_canvasGroup.interactable = false;
      this.m_canvasGroup.alpha = 0.0f;
      RcClient.Instance.Rc.OnChangeGroupState += new System.Action<Rc2Cl_ChangeGroupState>(this.OnChangeGroupState);
      this.RebuildGroupView();
      if (RcClient.Instance.Rc.Group == null)
        return;
      this.StartCoroutine(this.AnimateShow());
    }

    private void OnDisable()
    {
      // Pairs with the subscription in OnEnable so a disabled dialog receives no group events;
      // delegates for the same method compare equal, so removal works.
      RcClient.Instance.Rc.OnChangeGroupState -= new System.Action<Rc2Cl_ChangeGroupState>(this.OnChangeGroupState);
    }

    public void OnPressExitGroup() => MMO.Client.Unity.Operations.Cl2Rc_GroupAction.SendRequest(RcClient.Instance.Rc, EGroupAction.EG_LEAVE, null);

    private void OnChangeGroupState(Rc2Cl_ChangeGroupState state)
    {
      // A create command fades the panel in and a close command hides it; every command, including
      // others, then rebuilds the slots.
      switch ((EGroupStateCommand) state.m_state)
      {
        case EGroupStateCommand.GS_CREATE:
          this.CreateGroup(state);
          break;
        case EGroupStateCommand.GS_CLOSE:
          this.DeleteGroup(state);
          break;
      }
      this.RebuildGroupView();
    }

    private void CreateGroup(Rc2Cl_ChangeGroupState state) => this.StartCoroutine(this.AnimateShow());

    private void DeleteGroup(Rc2Cl_ChangeGroupState state)
    {
      this.m_canvasGroup.interactable = false;
      this.m_canvasGroup.alpha = 0.0f;
    }

    private void RebuildGroupView()
    {
      MMO.Client.Unity.Reseption.Group group = RcClient.Instance.Rc.Group;
      if (group == null)
      {
        this.m_canvasGroup.interactable = false;
        this.m_canvasGroup.alpha = 0.0f;
      }
      else
      {
        // Slot index matches member index, so m_arSlots needs at least as many entries as Members;
        // a null member shows as a free slot.
        for (int index = 0; index < group.Members.Length; ++index)
        {
          if (group.Members[index] == null)
            this.m_arSlots[index].SetFree();
          else
            this.m_arSlots[index].SetFull(group.Members[index].name, group.Members[index].accountId, group.Members[index].ready);
        }
      }
    }

    /// <summary>
    /// Adds 0.05 alpha every 0.05 s, so from 0 it passes 0.99 after about 20 steps, roughly one
    /// second, then snaps to full opacity and accepts input.
    /// </summary>
    private IEnumerator AnimateShow()
    {
      while (true)
      {
        yield return new WaitForSeconds(0.05f);
        this.m_canvasGroup.alpha += 0.05f;
        if (this.m_canvasGroup.alpha >= 0.99f)
          break;
      }
      this.m_canvasGroup.interactable = true;
      this.m_canvasGroup.alpha = 1f;
    }
  }
}
