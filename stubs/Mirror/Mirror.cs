// Stand-in for the Mirror networking library in host mode: one process is the server and the local
// client at once. Commands are plain method calls. An RPC runs where Mirror would deliver it: a
// ClientRpc on every client, so here unless this process is the server alone; a TargetRpc on its
// owner's client alone, so here for the local player, while one to another client is printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HarmonyLib;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Mirror
{
    public class SyncVarAttribute : Attribute { public string hook; }
    public class CommandAttribute : Attribute { public bool requiresAuthority = true; }
    public class ClientRpcAttribute : Attribute { }
    public class TargetRpcAttribute : Attribute { }

    public class SyncList<T> : List<T> { }

    public class NetworkBehaviour : MonoBehaviour
    {
        static Dictionary<Type, (FieldInfo, MethodInfo)[]> syncVars = new Dictionary<Type, (FieldInfo, MethodInfo)[]>();
        object[] synced;

        public bool isLocalPlayer { get; internal set; }
        internal string owner;

        static NetworkBehaviour()
        {
            var harmony = new Harmony("Mirror");
            foreach (var m in typeof(NetworkBehaviour).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
            {
                if (m.IsDefined(typeof(ClientRpcAttribute))) harmony.Patch(m, new HarmonyMethod(typeof(NetworkBehaviour), nameof(ToClients)));
                if (m.IsDefined(typeof(TargetRpcAttribute))) harmony.Patch(m, new HarmonyMethod(typeof(NetworkBehaviour), nameof(ToOwner)));
            }
        }

        static bool ToClients() { return NetworkManager.singleton.client != null; }

        static bool ToOwner(NetworkBehaviour __instance, MethodBase __originalMethod, object[] __args)
        {
            if (!__instance.isLocalPlayer) Debug.Log(__instance.owner + " gets " + __originalMethod.Name + "(" + string.Join(", ", __args) + ")");
            return __instance.isLocalPlayer;
        }

        // Each frame the SyncVars are compared with their last values and the hook gets (old, new),
        // as a client does when the server's new value arrives. The values an object starts with
        // call no hook.
        void LateUpdate()
        {
            if (!syncVars.TryGetValue(GetType(), out var vars))
                syncVars[GetType()] = vars = Engine.Fields(GetType()).Where(f => f.IsDefined(typeof(SyncVarAttribute)))
                    .Select(f => (f, Engine.Method(GetType(), f.GetCustomAttribute<SyncVarAttribute>().hook ?? ""))).ToArray();
            var now = vars.Select(v => v.Item1.GetValue(this)).ToArray();
            for (int i = 0; synced != null && i < vars.Length; i++)
                if (!Equals(synced[i], now[i]) && vars[i].Item2 != null)
                {
                    try { vars[i].Item2.Invoke(this, new[] { synced[i], now[i] }); }
                    catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
                }
            synced = now;
        }
    }

    public class NetworkMatch : MonoBehaviour
    {
        public Guid matchId;
    }

    public class NetworkConnectionToClient
    {
        internal GameObject identity;
    }

    public static class NetworkServer
    {
        public static bool active { get; internal set; }

        // Activates the scene's objects that hold a NetworkBehaviour and wait inactive for the server.
        public static void SpawnObjects()
        {
            foreach (var g in Engine.objects.ToList())
                if (!g.activeSelf && g.components.Any(c => c is NetworkBehaviour)) g.SetActive(true);
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public GameObject playerPrefab;
        public string onlineScene;
        internal NetworkConnectionToClient client;

        void Awake()
        {
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        // Mirror starts nothing here unless told to; AutoConnect does the starting.
        public virtual void Start() { }

        public void StartServer()
        {
            if (NetworkServer.active) return;
            NetworkServer.active = true;
            OnStartServer();
        }

        public void StartClient()
        {
            if (client != null) return;
            StartServer();
            SceneManager.LoadSceneAsync(onlineScene);
            client = new NetworkConnectionToClient { identity = Spawn(true, playerPrefab.name) };
        }

        public void StopClient()
        {
            if (client == null) return;
            var conn = client;
            client = null;
            OnServerDisconnect(conn);
        }

        public void ServerChangeScene(string newSceneName) { SceneManager.LoadSceneAsync(newSceneName); }

        public virtual void OnStartServer() { }

        public virtual void OnServerDisconnect(NetworkConnectionToClient conn) { Destroy(conn.identity); }

        // The local player, or another client's player that this process only shows.
        internal GameObject Spawn(bool local, string name)
        {
            var player = Instantiate(playerPrefab);
            player.name = name;
            foreach (var b in player.components.OfType<NetworkBehaviour>()) (b.isLocalPlayer, b.owner) = (local, name);
            return player;
        }
    }
}
