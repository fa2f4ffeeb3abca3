/*
 * Lists open custom game rooms and creates new ones. Enabling or refreshing first fetches the game
 * server list and fills the region dropdown from it. It then collects server pings through
 * Lobby.CollectServersPing and only after that requests the rooms, so each row can show its
 * region's ping. m_gameListLocker is shown while requests are pending and hidden once they fail or
 * finish. The password dialog hands the typed text to a callback stored by ShowPasswordDlg.
 */
using EntryPoint;
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Common;
using MMO.Common.Operations;
using Reseption;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
namespace UI
{
	public class CustomGameDlg : MonoBehaviour
	{
		public Transform m_selectGamePage;

		public Transform m_createGamePage;

		public Color m_gameListItemColor1;

		public Color m_gameListItemColor2;

		public GameListItem m_gameListItemPref;

		public RectTransform m_gameList;

		public Transform m_gameListLocker;

		public Dropdown m_cgMap;

		public Dropdown m_cgMaxPlayers;

		public Dropdown m_cgRegion;

		public Toggle m_cgIsPrivateGame;

		public InputField m_cgPassword;

		public Transform m_dlgLocker;

		public Transform m_enterPasswordDlg;

		public InputField m_password;

		private Lobby m_lobby;

		/// <summary>
		/// Set by ShowPasswordDlg and invoked by OnPressOkPasswordDlg, which needs ShowPasswordDlg
		/// to have run first.
		/// </summary>
		private Action<string> m_onPasswordOk;

		private void OnEnable()
		{
			m_enterPasswordDlg.gameObject.SetActive(value: false);
			m_gameListLocker.gameObject.SetActive(value: true);
			MMO.Client.Unity.Operations.Cl2Rc_GetGameServersList.SendRequest(RcClient.Instance.Rc, Responce_GetGameServersList);
		}

		public void OnPressCancelPasswordDlg()
		{
			m_enterPasswordDlg.gameObject.SetActive(value: false);
			m_gameListLocker.gameObject.SetActive(value: false);
		}

		public void OnPressOkPasswordDlg()
		{
			// The list locker stays on after OK; OnJoinGameFauled or the cancel button hides it.
			m_enterPasswordDlg.gameObject.SetActive(value: false);
			m_onPasswordOk(m_password.text);
		}

		public void RefrashGamesList()
		{
			m_gameListLocker.gameObject.SetActive(value: true);
			MMO.Client.Unity.Operations.Cl2Rc_GetOpenGameRooms.SendRequest(RcClient.Instance.Rc, Responce_RefrashServersList);
		}

		public void ShowPasswordDlg(Action<string> onOk)
		{
			m_onPasswordOk = onOk;
			m_enterPasswordDlg.gameObject.SetActive(value: true);
			m_gameListLocker.gameObject.SetActive(value: true);
		}

		public void OnJoinGameFauled()
		{
			m_gameListLocker.gameObject.SetActive(value: false);
		}

		private void Responce_RefrashServersList(IOperationHandler handler, EOpRet ret)
		{
			// Unity's null comparison is true once this component is destroyed, so a reply that
			// arrives after the dialog is gone is dropped.
			if (this == null)
			{
				return;
			}
			// Children are destroyed from the last index down, and the list is cleared whether or
			// not the request succeeded.
			for (int i = m_gameList.childCount - 1; i >= 0; i--)
			{
				UnityEngine.Object.Destroy(m_gameList.GetChild(i).gameObject);
			}
			if (ret != EOpRet.Success)
			{
				m_gameListLocker.gameObject.SetActive(value: false);
				return;
			}
			MMO.Common.Operations.Cl2Rc_GetOpenGameRooms.Response response = handler.GetResponse() as MMO.Common.Operations.Cl2Rc_GetOpenGameRooms.Response;
			foreach (SGameRoomInfo room in response.m_rooms)
			{
				GameListItem gameListItem = UnityEngine.Object.Instantiate(m_gameListItemPref);
				gameListItem.m_lockIcon.gameObject.SetActive(room.m_isPrivate);
				gameListItem.m_gameName.text = room.m_name;
				gameListItem.m_mapName.text = room.m_map;
				// Rooms whose region matches no game server show a ping of 999.
				gameListItem.m_ping.text = GetServerPing(room.m_region).ToString();
				gameListItem.m_playersCount.text = room.m_player + "/" + room.m_maxPlayer;
				gameListItem.transform.SetParent(m_gameList, worldPositionStays: false);
				gameListItem.transform.SetSiblingIndex(GetServerPing(room.m_region));
				gameListItem.Init(room.m_guid, this, room.m_isPrivate);
			}
			m_gameListLocker.gameObject.SetActive(value: false);
		}

		private int GetServerPing(string serverName)
		{
			foreach (MMO.Client.Unity.Reseption.GameServerInfo gameServer in RcClient.Instance.Rc.GameServers)
			{
				if (gameServer.name == serverName)
				{
					return gameServer.ping;
				}
			}
			// Fallback when no game server has the given name.
			return 999;
		}

		private void Responce_GetGameServersList(IOperationHandler handler, EOpRet ret)
		{
			if (ret != EOpRet.Success)
			{
				m_gameListLocker.gameObject.SetActive(value: false);
				return;
			}
			m_cgRegion.ClearOptions();
			List<string> serverNames = new List<string>();
			foreach (MMO.Client.Unity.Reseption.GameServerInfo gameServer in RcClient.Instance.Rc.GameServers)
			{
				serverNames.Add(gameServer.name);
			}
			m_cgRegion.AddOptions(serverNames);
			// Rooms are requested only after ping collection finishes, through the
			// RefrashGamesList callback.
			StartCoroutine(Lobby.CollectServersPing(this, RefrashGamesList));
		}

		public void OnPressRefrashList()
		{
			m_gameListLocker.gameObject.SetActive(value: true);
			for (int i = m_gameList.childCount - 1; i >= 0; i--)
			{
				UnityEngine.Object.Destroy(m_gameList.GetChild(i).gameObject);
			}
			MMO.Client.Unity.Operations.Cl2Rc_GetGameServersList.SendRequest(RcClient.Instance.Rc, Responce_GetGameServersList);
		}

		public void OnPressCreateNewGame()
		{
			// Creates a temporary Lobby object marked FromCustomGame; OnPressExit and
			// OnPressBack2GameList destroy it and clear m_lobby.
			m_lobby = new GameObject("TMP_Lobby").AddComponent<Lobby>();
			m_lobby.FromCustomGame = true;
			m_selectGamePage.gameObject.SetActive(value: false);
			m_createGamePage.gameObject.SetActive(value: true);
		}

		public void OnPressExit()
		{
			if (m_lobby != null)
			{
				UnityEngine.Object.Destroy(m_lobby.gameObject);
			}
			m_lobby = null;
			base.gameObject.SetActive(value: false);
		}

		public void OnPressBack2GameList()
		{
			if (m_lobby != null)
			{
				UnityEngine.Object.Destroy(m_lobby.gameObject);
			}
			m_lobby = null;
			m_selectGamePage.gameObject.SetActive(value: true);
			m_createGamePage.gameObject.SetActive(value: false);
		}

		public void OnPressCreateGame()
		{
			// Creating a game costs 10 money. The cost is taken locally before the request and
			// given back in Responce_Cl2Rc_CreateCustomGame if the request fails; with less than
			// 10, nothing happens.
			if (RcClient.Instance.Rc.Money < 10)
			{
				return;
			}
			RcClient.Instance.Rc.Money -= 10;
			m_dlgLocker.gameObject.SetActive(value: true);
			int maxPlayers = 10;
			// The player count is parsed from the chosen dropdown text, and the password is sent
			// only when the private toggle is on.
			int.TryParse(m_cgMaxPlayers.options[m_cgMaxPlayers.value].text, out maxPlayers);
			MMO.Client.Unity.Operations.Cl2Rc_CreateCustomGame.SendRequest(RcClient.Instance.Rc, Core.LocalStorage.Instance.m_selectedMech, maxPlayers, m_cgRegion.options[m_cgRegion.value].text, m_cgIsPrivateGame.isOn ? m_cgPassword.text : string.Empty, m_cgMap.options[m_cgMap.value].text, Responce_Cl2Rc_CreateCustomGame);
		}

		private void Responce_Cl2Rc_CreateCustomGame(IOperationHandler handler, EOpRet opRet)
		{
			// Only failure is handled here; on success m_dlgLocker stays up.
			if (opRet != EOpRet.Success)
			{
				RcClient.Instance.Rc.Money += 10;
				m_dlgLocker.gameObject.SetActive(value: false);
			}
		}

		public void OnPressTogglePrivateGame()
		{
			// The password field is editable only while the private toggle is on.
			m_cgPassword.interactable = m_cgIsPrivateGame.isOn;
		}
	}
}
