/*
 * One stage row in the single-player list: init compares its stage with the highest opened stage
 * to show either a lock label or the name and progress slider, and play repeats that check before
 * starting the stage or playing an error sound.
 */
using UnityEngine;

public class IntroSingleRow : MonoBehaviour {
	
	public UILabel lock_lbl;
	public UILabel name_lbl;
	public UISlider rate_slider;

	public CData.SingleStages stage;

	public void init(CData.SingleStages _stage) {
		stage = _stage;
		CData.SingleStages nowStage = CData.openedStage;
		if(stage<=nowStage) {
			lock_lbl.gameObject.SetActive(false);
			name_lbl.gameObject.SetActive(true);
			rate_slider.gameObject.SetActive(true);
			name_lbl.text = stage.ToString().ToUpper();
			// Stages below the opened one show as fully complete, and the opened stage keeps the
			// slider's existing value.
			if(stage<nowStage) {
				rate_slider.value = 1;
			}
		} else {
			lock_lbl.gameObject.SetActive(true);
			name_lbl.gameObject.SetActive(false);
			rate_slider.gameObject.SetActive(false);
		}
	}

	public void play() {
		CData.SingleStages nowStage = CData.openedStage;
		if(stage<=nowStage) {

			CData.curStage = stage;

			IntroManager.instance.playSfx(CData.SFX_UI.play_btn);

			//loding panel
			IntroManager.instance.loadingPanel_gm.SetActive(true);

			Application.LoadLevel("single");

		} else {
			IntroManager.instance.playSfx(CData.SFX_UI.error_btn);
		}
	}
}
