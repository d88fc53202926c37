// Stand-in for the Photon network (PUN) and its cloud server: a plain in-process server with one
// client. Callbacks come on the next frame, by name, to every live MonoBehaviour, as PUN sends them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour { }

    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnJoinedLobby() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }
        public virtual void OnPhotonMaxCccuReached() { }
    }
}

public enum DisconnectCause { ExceptionOnConnect, DisconnectByServerTimeout, DisconnectByServerUserLimit, InvalidRegion, MaxCcuReached }

public class RoomInfo
{
    public string name;
    public int playerCount;
    public int maxPlayers;
}

public class RoomOptions
{
    public bool isOpen;
    public int maxPlayers;
}

public class TypedLobby { }
public class PhotonStream { }
public class PhotonMessageInfo { }

public static class PhotonNetwork
{
    /// <summary>The server's rooms.</summary>
    public static List<RoomInfo> rooms = new List<RoomInfo>();
    static RoomInfo room;
    public static bool connected;
    public static bool autoJoinLobby;
    public static int sendRate;
    public static int sendRateOnSerialize;

    static void Callback(string name)
    {
        Engine.NextFrame(() =>
        {
            foreach (UnityEngine.MonoBehaviour c in Object.FindObjectsOfType<UnityEngine.MonoBehaviour>()) Engine.Call(c, name);
        });
    }

    /// <summary>
    /// Empty here, whereas Photon selects the region to connect to.
    /// </summary>
    public static void OverrideBestCloudServer(CloudRegionCode code) { }

    /// <summary>
    /// Connects at once and never fails, whereas Photon connects over the network and can fail.
    /// </summary>
    public static void ConnectToBestCloudServer(string gameVersion)
    {
        connected = true;
        if (autoJoinLobby) Callback("OnJoinedLobby");
    }

    public static void Disconnect()
    {
        if (room != null) room.playerCount--;
        room = null;
        connected = false;
    }

    public static RoomInfo[] GetRoomList() { return rooms.ToArray(); }

    /// <summary>Joins the named room, or creates it; a full one fails.</summary>
    public static void JoinOrCreateRoom(string roomName, RoomOptions options, TypedLobby lobby)
    {
        RoomInfo r = rooms.FirstOrDefault(x => x.name == roomName);
        if (r == null) rooms.Add(r = new RoomInfo { name = roomName, maxPlayers = options.maxPlayers });
        if (r.playerCount >= r.maxPlayers) { Callback("OnPhotonJoinRoomFailed"); return; }
        r.playerCount++;
        room = r;
        Callback("OnJoinedRoom");
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        // Spawns only locally and ignores group, whereas Photon spawns the object for every client
        // in the room.
        return Object.Instantiate(Resources.Load(prefabName), position, rotation) as GameObject;
    }
}
