/*
 * Runs a two-button message box: init sets the title and the first button's action and clears the
 * second, and either button runs its stored action, if any, then deactivates the box.
 */
using UnityEngine;

public class IntroMessageHandler : MonoBehaviour {

	public UIButton btn1;
	public UIButton btn2;

	public UILabel title_lbl;
	public UILabel btn1_lbl;
	public UILabel btn2_lbl;

	private EventDelegate btn1_evt;
	private EventDelegate btn2_evt;

	public void init(string title_txt, EventDelegate btn1_evt) {
		title_lbl.text = title_txt;
		this.btn1_evt = btn1_evt;
		btn2_evt = null;
	}

	//button
	public void touchedBtn1() {
		if(btn1_evt!=null) {
			btn1_evt.Execute();
		}
		hideThis();
	}
	public void touchedBtn2() {
		if(btn2_evt!=null) {
			btn2_evt.Execute();
		}
		hideThis();
	}

	private void hideThis() {
		gameObject.SetActive(false);
	}
}
