/*
 * Plays a vehicle purchase as an animation, with EState gating each step. The buy request and the
 * mix animation start together, and a selection is accepted only after at least two seconds of
 * mixing and a successful server reply. Selecting spawns the bought vehicle at the chosen pivot
 * and then shows the play button. A failed reply, or re-enabling the dialog, resets everything to
 * START.
 */
using Core;
using EntryPoint;
using LevelObjects;
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Common;
using MMO.Common.Operations;
using Reseption;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace UI
{
	public class BuyVehicleDlg : MonoBehaviour
	{
		public enum EState
		{
			START,
			MIXED,
			MIXED_SUCCESS,
			WAIT_SELECT,
			SELECTED
		}

		public SelectCharacterScreen m_root;

		public Button m_buyBtn;

		public Transform m_playBtn;

		public Animator m_boxAnimator;

		public Transform[] m_pivots;

		public Transform[] m_thimble;

		public Transform m_selectionEffect;

		private EState m_state;

		private TankView m_view;

		private int m_vehicleId;

		private Transform m_effect;

		public void OnStartBuy()
		{
			m_buyBtn.gameObject.SetActive(value: false);
			m_playBtn.gameObject.SetActive(value: false);
			m_state = EState.MIXED;
			// The reply arrives in OpBuyVehicleResult, possibly while MixAnimation is still
			// running.
			RcClient.Instance.Rc.TryBuyVehicle(-1, string.Empty, string.Empty, string.Empty, OpBuyVehicleResult);
			m_boxAnimator.SetTrigger("mix");
			StartCoroutine(MixAnimation());
		}

		public void OnSelect(int iId)
		{
			// Only WAIT_SELECT is accepted and it is left at once, so presses before the reply and
			// any after the first selection are ignored.
			if (m_state == EState.WAIT_SELECT)
			{
				m_state = EState.SELECTED;
				m_boxAnimator.SetInteger("select", iId);
				StartCoroutine(AnimateSelection(iId));
			}
		}

		private IEnumerator AnimateSelection(int iId)
		{
			// iId is 1-based: selection 1 uses m_thimble[0] and m_pivots[0].
			Transform spawnTransform = m_thimble[iId - 1];
			if (m_selectionEffect != null)
			{
				m_effect = Object.Instantiate(m_selectionEffect, spawnTransform.position, spawnTransform.rotation);
				m_effect.localScale = new Vector3(6f, 6f, 6f);
				m_effect.parent = base.transform;
				// The effect is removed after 40 seconds, or at once if OnEnable runs first.
				AppEntry.DestroyGameObject(m_effect.gameObject, 40f);
			}
			yield return new WaitForSeconds(0.1f);
			m_view = Factory.Instance.InstanceTankView(m_vehicleId, m_pivots[iId - 1]);
			m_view.transform.localScale = Vector3.one;
			m_view.EnableParticles(bEnable: false);
			yield return new WaitForSeconds(1f);
			m_playBtn.gameObject.SetActive(value: true);
		}

		private IEnumerator MixAnimation()
		{
			yield return new WaitForSeconds(2f);
			while (true)
			{
				yield return null;
				// Polls every frame after the two-second wait, so a reply that came in earlier is
				// picked up on the first check.
				if (m_state == EState.MIXED_SUCCESS)
				{
					m_boxAnimator.SetTrigger("idle");
					yield return null;
					m_state = EState.WAIT_SELECT;
					break;
				}
			}
		}

		public void OpBuyVehicleResult(IOperationHandler handler, EOpRet retCode)
		{
			MMO.Client.Unity.Operations.TryBuyVehicle.Handler buyHandler = handler as MMO.Client.Unity.Operations.TryBuyVehicle.Handler;
			if (retCode != EOpRet.Success || buyHandler == null || !buyHandler.Response.m_bSuccess)
			{
				// Stopping coroutines ends MixAnimation's polling loop, and OnEnable puts the
				// buttons, animator and state back to START.
				StopAllCoroutines();
				OnEnable();
				return;
			}
			m_vehicleId = buyHandler.Response.m_iVehicleId;
			m_state = EState.MIXED_SUCCESS;
		}

		private void OnEnable()
		{
			m_state = EState.START;
			m_boxAnimator.ResetTrigger("idle");
			m_boxAnimator.ResetTrigger("mix");
			m_boxAnimator.SetTrigger("idle");
			m_boxAnimator.SetInteger("select", 0);
			m_playBtn.gameObject.SetActive(value: false);
			m_buyBtn.gameObject.SetActive(value: true);
			if (m_effect != null)
			{
				AppEntry.DestroyGameObject(m_effect.gameObject, 0f);
			}
			m_effect = null;
			if (m_view != null)
			{
				AppEntry.DestroyGameObject(m_view.gameObject, 0f);
			}
			m_view = null;
		}

		private void Update()
		{
			if (m_view != null)
			{
				// Spins the shown vehicle at 40 degrees per second about its local Y axis.
				m_view.transform.localRotation *= Quaternion.Euler(0f, 40f * Time.deltaTime, 0f);
			}
		}
	}
}
