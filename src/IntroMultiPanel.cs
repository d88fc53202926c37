/*
 * Multiplayer setup panel: an empty name refocuses the input with an error sound, and any other
 * name is stored before the loading panel shows and the multi scene loads.
 */
using UnityEngine;

public class IntroMultiPanel : MonoBehaviour {

	public UIInput name_input;

	void Awake () {
		name_input.value = CData.MultiPlayName;
	}
	
	//set player name && multi play
	public void touchPlay() {
		//저장
		if(string.Empty.Equals(name_input.value)) {
			name_input.isSelected = true;
			IntroManager.instance.playSfx(CData.SFX_UI.error_btn);
			return;
		}
		
		//게임진행
		CData.MultiPlayName = name_input.value;
		IntroManager.instance.playSfx(CData.SFX_UI.play_btn);
		//loding panel
		IntroManager.instance.loadingPanel_gm.SetActive(true);
		Application.LoadLevel("multi");
	}

}
