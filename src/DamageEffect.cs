using UnityEngine;

public class DamageEffect : MonoBehaviour {

	// hit effect
	//Player
	public Color c1; // 내가 상대의 라이프를 깎았을 때 (top)
	public Color c2; // 내가 상대의 라이프를 깎았을 때 (bottom)

	// Enermy
	public Color c3; // 상대가 내 라이프를 깎았을 때 (top)
	public Color c4; // 상대가 내 라이프를 깎았을 때 (bottom)

	public void init(CData.ROBOT_OWNER hitter, string _txt){
		UILabel the_label = GetComponent<UILabel>();
		the_label.text = _txt;
		// Damage from the local player gets fontSize 20. Other hitters keep the prefab's size.
		if(hitter == CData.ROBOT_OWNER.MultiHumanMine || hitter == CData.ROBOT_OWNER.SingleHuman){
			the_label.fontSize = 20;
			the_label.gradientTop = c1;
			the_label.gradientBottom = c2;
		}
		else{
			the_label.gradientTop = c3;
			the_label.gradientBottom = c4;
		}

		// GameManager puts the popup in at zero scale; it shows at full size for 2 s.
		transform.localScale = Vector3.one;
		Destroy(gameObject, 2f);
	}
}
