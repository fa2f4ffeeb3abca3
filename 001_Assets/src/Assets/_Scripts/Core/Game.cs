using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using MMO.Client.Unity;
using MMO.Client.Unity.World;
using MMO.Client.Unity.World.Objects;
using MMO.Client.Unity.World.Rules;
using MMO.Common;
using MMO.Common.NetData;
using UnityEngine;
using Utils;

namespace Core {
    // The battle client for the whole run (kept across level loads): starts NetGame on a game server,
    // pumps it each frame and turns its listener calls into the events the battle's screens subscribe
    public class Game : MonoBehaviour, IGameListener, IPoolObjectsFactory {
        private static Game s_instance;

        private List<Action<Item>> m_waitPlayerConnected = new List<Action<Item>>();
        // the level the battle was started from: the battle client runs once the battle level replaces it,
        // and ends when another level replaces the battle level
        private string m_startLevel;
        private string m_battleLevel;

        public static Game Instance {
            get {
                if (s_instance == null) {
                    GameObject go = new GameObject("Game");
                    DontDestroyOnLoad(go);
                    s_instance = go.AddComponent<Game>();
                }
                return s_instance;
            }
        }

        public NetGame NetGame { get; private set; }

        // the game rules of the battle level, set by them
        public global::Rules.GameRules Rules { get; set; }

        public Vector3 LocalPlayerPos {
            get { return Rules != null && Rules.LocalPlayer != null ? Rules.LocalPlayer.transform.position : Vector3.zero; }
        }

        public Action<bool> OnConnectingResult;
        public Action<Item> OnConnectPlayer;
        public Action<int, List<PlayerInfo>> OnGameEndResult;
        public Action OnLocalPlayerDeath;
        public Action<string, string, int> GameRules_OnKill;
        public Action<string, object> onGameRulesPropertyChanged;
        // the gold the player has with the gift chest's gold (RewardDlg opens it)
        public int Gift { get; set; }

        // the controls scheme the player picked (ControlSelector), for the panels of each scheme
        public Action<int> OnChangeControlsMode;

        // Starts the battle client on the settings' game server (the local server in a local game)
        public void Init(GameSettings settings) {
            EndGame();
            m_waitPlayerConnected.Clear();
            NetGame = new NetGame(this, this, settings);
            m_startLevel = Application.loadedLevelName;
            m_battleLevel = null;
            NetGame.Connect();
        }

        // A text that may be a key of the game's texts (a server's name for a bot)
        public string LocalizeString(string text) {
            return string.IsNullOrEmpty(text) ? string.Empty : LocalizedText.GetText(text);
        }

        // The level a player's xp has reached (the levelup table's last level at or under it), as shown
        public static string Xp2LevelName(int xp) {
            return Xp2LevelId(xp).ToString();
        }

        // The levelup table's key of that level
        public static int Xp2LevelId(int xp) {
            long level = 1;
            foreach (KeyValuePair<long, StaticData.levelup> pair in StaticDb.Instance.levelup) {
                if (pair.Value.xp.Value <= xp && pair.Key > level)
                    level = pair.Key;
            }
            return (int)level;
        }

        // A time left, in seconds, as the timers show it: "H:MM:SS", or "M:SS" under an hour
        public static string Time2Str(int iTime) {
            int iHour = iTime / 3600;
            int iMin = iTime % 3600 / 60;
            int iSec = iTime % 60;
            return (iHour > 0 ? iHour + ":" + iMin.ToString("00") : iMin.ToString()) + ":" + iSec.ToString("00");
        }

        // The same in its two largest units, as the boxes show it: "2h 05m", "5m 09s" or "9s"
        public static string Time2StrShort(int iTime) {
            int iHour = iTime / 3600;
            int iMin = iTime % 3600 / 60;
            int iSec = iTime % 60;
            if (iHour > 0)
                return iHour + "h " + iMin.ToString("00") + "m";
            if (iMin > 0)
                return iMin + "m " + iSec.ToString("00") + "s";
            return iSec + "s";
        }

        // The review mode, as RcClient decides it
        public bool IsAppleReviw() {
            return RemoteSettings.GetBool("AppleReviewMode_v" + Application.version, false);
        }

        public void EndGame() {
            NetGame game = NetGame;
            NetGame = null;
            if (game != null)
                game.SetDisconnected(StatusCode.Disconnect);
        }

        // Calls back with the local player's item once it is in the world
        public void WaitPlayerConnected(Action<Item> onConnected) {
            if (NetGame != null && NetGame.Avatar != null)
                onConnected(NetGame.Avatar);
            else
                m_waitPlayerConnected.Add(onConnected);
        }

        void Update() {
            if (NetGame == null)
                return;
            if (m_battleLevel == null && Application.loadedLevelName != m_startLevel)
                m_battleLevel = Application.loadedLevelName;
            if (m_battleLevel == null)
                return;
            if (Application.loadedLevelName != m_battleLevel)
                EndGame();
            else
                NetGame.Update();
        }

        // ---- IGameListener ----

        public bool IsDebugLogEnabled { get { return true; } }

        public void LogDebug(NetGame game, string message) {
            Debug.Log(message);
        }

        public void LogError(NetGame game, string message) {
            Debug.LogError(message);
        }

        public void OnConnect(NetGame game) {
            if (OnConnectingResult != null)
                OnConnectingResult(true);
        }

        public void OnSpawnLocalPlayer(NetGame game, Item item, string strPrefabName, Vector3 pos) {
            Debug.Log("Local player " + item.Id + " spawned at " + pos);
            item.StateChanged += OnLocalPlayerStateChanged;
            if (LevelObjects.Factory.Instance != null) {
                LevelObjects.Player player = Instantiate(LevelObjects.Factory.Instance.m_playerPref, pos, Quaternion.identity);
                player.Init((MMO.Client.Unity.Items.MyItem)item);
                CreateLable(player);
                if (Rules != null)
                    Rules.OnCreatePlayer(player);
                Action onTeam = () => {
                    if (Rules != null)
                        Rules.OnCangePlayerTeam(player, item.Team);
                };
                item.SetProperty += changed => onTeam();
                item.PropertyChanged += (changed, name, value) => {
                    if (name == MMO.Common.World.Rules.Base.Property_ItemTeam)
                        onTeam();
                };
            }
            OnPlayerConnected(item);
            List<Action<Item>> waiting = new List<Action<Item>>(m_waitPlayerConnected);
            m_waitPlayerConnected.Clear();
            foreach (Action<Item> onConnected in waiting)
                onConnected(item);
        }

        public void OnDisconnect(NetGame game, StatusCode returnCode) {
            Debug.Log("Disconnect from game server. Code:" + returnCode.ToString());
            if (game != NetGame)
                return;
            if (OnConnectingResult != null)
                OnConnectingResult(false);
            NetGame = null;
        }

        public void OnItemAdded(NetGame game, Item item) {
            Debug.Log(item.Type + " " + item.Id + " added at " + item.Position);
            if (item.Type == EItemType.Static && LevelObjects.Factory.Instance != null) {
                LevelObjects.Weapon weapon = Instantiate(LevelObjects.Factory.Instance.m_weaponPref, item.Position, Quaternion.identity);
                weapon.AttachItem(item);
                item.OnDestroy += removed => Destroy(weapon.gameObject);
            }
            if (item.Type != EItemType.Avatar)
                return;
            if (LevelObjects.Factory.Instance != null)
            {
                LevelObjects.ForeignPlayer robot = Instantiate(LevelObjects.Factory.Instance.m_foreignPlayerPref, item.Position, Quaternion.identity);
                robot.Init(item);
                CreateLable(robot);
            }
            OnPlayerConnected(item);
        }

        public void OnItemRemoved(NetGame game, Item item) {
            Debug.Log(item.Type + " " + item.Id + " removed");
        }

        public void OnSceneObjectAdded(SceneObjectWrapper so) {
            if (NetGame != null)
                NetGame.Scene.Add(so);
        }

        public void ShowKillInfo(NetGame game, string killer, string target, int weaponId) {
            if (GameRules_OnKill != null)
                GameRules_OnKill(killer, target, weaponId);
        }

        public void OnGameEnd(int iWinnerTeam, List<PlayerInfo> arPlayersInfo) {
            Debug.Log("Game end, winner team " + iWinnerTeam);
            if (OnGameEndResult != null)
                OnGameEndResult(iWinnerTeam, arPlayersInfo);
        }

        public void OnGameRulerEvent(NetGame game, int iEvent, Hashtable param) {
            if (Rules != null)
                Rules.OnGameRulerEvent(iEvent, param);
        }

        public void OnGameRulesPropertyChanged(NetGame game, string name, object value) {
            if (onGameRulesPropertyChanged != null)
                onGameRulesPropertyChanged(name, value);
        }

        public void OnPlayerDamageInfo(Item caster, Sv2Cl_DamageInfo data) {
            if (Rules != null)
                Rules.OnPlayerDamageInfo(caster, data);
        }

        // ---- IPoolObjectsFactory ----

        public ObjectInPool SpawnEffect(Transform prefab, Vector3 vPos, Quaternion qRol, float fNotUseTime) {
            Transform effect = Instantiate(prefab, vPos, qRol);
            Destroy(effect.gameObject, fNotUseTime);
            return effect.gameObject.AddComponent<ObjectInPool>();
        }

        // The label over a robot: its name, HP and team colour, and the emojis its player sends
        private void CreateLable(MMO.Client.Unity.Items.ItemView robot) {
            if (Rules == null || LevelObjects.Factory.Instance.m_lablePref == null)
                return;
            UI.ObjectLable lable = Instantiate(LevelObjects.Factory.Instance.m_lablePref, Rules.m_lablesRoot, false);
            lable.Anchore = robot.transform;
            if (robot is LevelObjects.Player)
                lable.LocalPlayer = true;
            else
                ((LevelObjects.ForeignPlayer)robot).Lable = lable;
            Item item = robot.Item;
            Action update = () => {
                lable.m_name.text = LocalizeString(item.Name);
                lable.IsEnemy = NetGame != null && NetGame.Avatar != null && item.Team != NetGame.Avatar.Team;
                if (item.Property["hp"] is int && item.Property["hp.max"] is int)
                    lable.SetHpProgress((int)item.Property["hp"] / (float)(int)item.Property["hp.max"]);
            };
            update();
            item.SetProperty += changed => update();
            item.PropertyChanged += (changed, name, value) => update();
            item.EmojiShown += lable.OnShowEmoji;
            Rules.onChangeLocalPlayerTeam += update;
        }

        private void OnPlayerConnected(Item item) {
            if (OnConnectPlayer != null)
                OnConnectPlayer(item);
        }

        private void OnLocalPlayerStateChanged(Item item) {
            if (item.State == EItemStates.Dead && OnLocalPlayerDeath != null)
                OnLocalPlayerDeath();
        }
    }
}
