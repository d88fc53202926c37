/*
 * Runs the intro menu: Start fills the single-player scroll grid with eleven row prefabs, one for
 * each stage value 0 to 10, and a lazily found singleton lets rows and panels play UI sounds and
 * show the loading panel. Awake looks up both speakers by scene path before Start runs, and the
 * single and multi panels are switched by setting their widget alpha, not by activating them.
 */
using UnityEngine;

public class IntroManager : MonoBehaviour {
	
	public GameObject singlePanel_gm;
	public GameObject multiPanel_gm;
	public GameObject loadingPanel_gm;
	
	public AudioClip play_clip;
	public AudioClip normal_clip;
	public AudioClip error_clip;
	
	public AudioSource bgm_speaker;
	public AudioSource sfx_speaker;

	//initiate
	private static IntroManager _instance;
	public static IntroManager instance {
		get { 
			// The scene search runs only until an instance is found and cached, and the getter
			// returns null when the scene has no IntroManager.
			if(_instance == null) {
				_instance = FindObjectOfType<IntroManager>();
			}
			return _instance;
		}
	}

	void Awake () {
	
		bgm_speaker = GameObject.Find("Main Camera/BGM_Speaker").GetComponent<AudioSource>();
		sfx_speaker = GameObject.Find("Main Camera/Button_Speaker").GetComponent<AudioSource>();
	}

	// Use this for initialization
	void Start () {
		Transform gridCont = GameObject.Find("UI Root/MainMenu_panel/Single/Scroll View/Grid").transform;

		GameObject rowObj = Resources.Load("UI/IntroSingleRow") as GameObject;
		// Each index is cast straight to a stage value, so the rows follow the enum's numeric
		// order.
		for(int i = 0, length=11 ; i < length ; i++) {

			GameObject clone = Instantiate(rowObj, Vector3.zero, Quaternion.identity) as GameObject;
			clone.GetComponent<IntroSingleRow>().init((CData.SingleStages)i);
			clone.transform.parent = gridCont;
			clone.transform.localScale = Vector3.one;
		}

		gridCont.GetComponent<UIGrid>().Reposition();
		
	}

	//사운드
	public void playSfx(CData.SFX_UI sfx) {
		switch(sfx) {
		case CData.SFX_UI.normal_btn:
			sfx_speaker.clip = normal_clip;
			break;
		case CData.SFX_UI.play_btn:
			sfx_speaker.clip = play_clip;
			break;
		case CData.SFX_UI.error_btn:
			sfx_speaker.clip = error_clip;
			break;
		}
		// A value outside the three cases keeps the previous clip, which is then played again.
		sfx_speaker.Play();
	}

	//버튼이벤트-SINGLE
	public void touchSinglePlay() {
		playSfx(CData.SFX_UI.normal_btn);
		// Alpha 0 hides a panel while its object stays active.
		multiPanel_gm.GetComponent<UIWidget>().alpha = 0;
		singlePanel_gm.GetComponent<UIWidget>().alpha = 1;
	}

	//버튼이벤트-MULTI
	public void toucheMultiPlay() {
		playSfx(CData.SFX_UI.normal_btn);
		singlePanel_gm.GetComponent<UIWidget>().alpha = 0;
		multiPanel_gm.GetComponent<UIWidget>().alpha = 1;
	}

}
