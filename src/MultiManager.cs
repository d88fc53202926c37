/*
 * Connects to Photon for the multiplayer scene and moves through connect, lobby, room and game
 * start while reporting progress on a status panel. Awake drops any existing connection and
 * connects with automatic lobby join, so OnJoinedLobby fires next and checks the first listed
 * room. JoinOrCreateRoom uses one fixed room name, so players share a single named room. Once in a
 * room, the status panel is destroyed after half a second and GameManager starts the multiplayer
 * stage. Each failure callback shows a message with its own error code and reveals the back
 * button.
 */
using UnityEngine;
using System.Collections;

public class MultiManager : Photon.PunBehaviour {
	
	private UIPanel status_Panel;
	private UILabel status_lbl;
	private GameObject backBtn_gm;

	void Awake () {
		
		status_Panel = GameObject.Find("UI Root/Status_Panel").GetComponent<UIPanel>();
		status_lbl = GameObject.Find("UI Root/Status_Panel/Status/Label").GetComponent<UILabel>();
		backBtn_gm = GameObject.Find("UI Root/Status_Panel/Back_btn");

		status_Panel.alpha = 1;
		status_lbl.text = "CONNECTING...";
		backBtn_gm.SetActive(false);

		//연결
		if(PhotonNetwork.connected) { 
			PhotonNetwork.Disconnect();
		}

		PhotonNetwork.OverrideBestCloudServer(CloudRegionCode.us);
		PhotonNetwork.autoJoinLobby = true;
		PhotonNetwork.ConnectToBestCloudServer(CData.MultiVer);

	}

	public override void OnJoinedLobby() {
            
		if(PhotonNetwork.GetRoomList().Length>0) {
			//기존 룸이 있는 경우
			RoomInfo rm = PhotonNetwork.GetRoomList()[0];
			// Only the first listed room is checked, and when it is full the player is not sent to
			// any other room.
			if(rm.playerCount>=rm.maxPlayers) {
				//풀방이라 입장불가
				status_lbl.text = "SERVER IS FULL";
				backBtn_gm.SetActive(true);
			} else {
				//방 입장
				status_lbl.text = "JOIN THE BATTLE...("+rm.playerCount+"/"+rm.maxPlayers+")";
				joinRoom();
			}
		} else {
			//기존 룸이 읍는 경우 - 생성하여 입장
			status_lbl.text = "JOIN THE BATTLE...";
			// This restarts the typewriter effect for the new text, while the room-exists branch
			// does not restart it.
			status_lbl.GetComponent<TypewriterEffect>().ResetToBeginning();
			joinRoom();
		}
            
	}

	private void joinRoom() {

		RoomOptions roomOptions = new RoomOptions();
		roomOptions.isOpen = true;
		// The full-room check in OnJoinedLobby compares against this cap of 20 once the room
		// exists.
		roomOptions.maxPlayers = 20;
		
		TypedLobby typedLobby = new TypedLobby();
		
		PhotonNetwork.JoinOrCreateRoom(CData.MultiRoomName, roomOptions, typedLobby);
	}

	public override void OnJoinedRoom() {
            
		PhotonNetwork.sendRate = 30;
		PhotonNetwork.sendRateOnSerialize = 20;
		
		StartCoroutine(letsPlayGame());
	}
	
	private IEnumerator letsPlayGame() {

		yield return new WaitForSeconds(0.5f);
		// After this Destroy, status_Panel compares equal to null in Unity, and the
		// player-disconnected handler relies on that.
		Destroy(status_Panel.gameObject);
		StartCoroutine(GameManager.instance.beginMultiStage());

	}

	private void OnConnectionFail() {
		status_lbl.text = "Server is busy. Please try again. errcode-1";
		backBtn_gm.SetActive(true);
	}	

	public override void OnFailedToConnectToPhoton(DisconnectCause cause) {
		status_lbl.text = "Server is busy. Please try again.("+cause.ToString()+") errcode-2";
		backBtn_gm.SetActive(true);

	}
	private void OnPhotonJoinRoomFailed() {
		status_lbl.text = "Server is busy. Please try again. errcode-3";
		backBtn_gm.SetActive(true);
	}
	private void OnPhotonCreateRoomFailed() {
		status_lbl.text = "Server is busy. Please try again. errcode-4";
		backBtn_gm.SetActive(true);
	}
	private void OnCustomAuthenticationFailed() {
		status_lbl.text = "Server is busy. Please try again. errcode-5";
		backBtn_gm.SetActive(true);
	}
	public override void OnPhotonMaxCccuReached() {
		status_lbl.text = "Max ccu reached out. Please try it later. errcode-6";
		backBtn_gm.SetActive(true);
	}
	private void OnPhotonRandomJoinFailed() {
		status_lbl.text = "Server is busy. Please try again. errcode-7";
		backBtn_gm.SetActive(true);
	}
	private void OnPhotonPlayerDisconnected() {
		// Another player leaving once the battle runs is no failure, and the status panel is gone.
		if(status_Panel == null) return;
		status_lbl.text = "Server is busy. Please try again. errcode-8";
		backBtn_gm.SetActive(true);
	}
	/// <summary>
	/// These two handlers only reveal the back button and change no text.
	/// </summary>
	private void OnPhotonInstantiate() {
		backBtn_gm.SetActive(true);
	}
	private void OnPhotonSerializeView() {
		backBtn_gm.SetActive(true);
	}
}
