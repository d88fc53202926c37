/*
 * Applies damage to one robot part and turns its loss into counters, HUD updates, effects and
 * sounds through the GameManager singleton. A lost limb hides only its own object, while a lost
 * body destroys the whole robot.
 */
using UnityEngine;

/// <summary>
/// One on each of a robot's five parts, a direct child of the robot. A hit from the other side takes
/// health from the part; at 0 the part is lost, and a lost body destroys the robot.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
public class RobotHitChecker : MonoBehaviour {

	public CData.ROBOT_COMPONENT component;
	public float health_max = 100f;
	float health;
	RobotController rc;

	void Awake(){
		health = health_max;
		rc = transform.parent.GetComponent<RobotController>();
	}

	public void hit(RobotController hitter, float damage, Vector3 pos, Quaternion rot){
		// Hits from the robot's own side, and any hit on a part already at 0, do nothing, so a
		// part is lost only once.
		if(hitter.side == rc.side || health <= 0){
			return;
		}
		// Example: a 200-health arm hit for 250 drops to -50 and is lost in one blow, and the
		// local player's HUD fraction then reads -0.25.
		health -= damage;
		GameManager gm = GameManager.instance;
		if(hitter.isLocalHuman || rc.isLocalHuman){
			gm.showDamageEffect(hitter.owner, damage.ToString(), pos);
		}
		if(rc.isLocalHuman){
			gm.refreshUserComponentUI(component, health / health_max);
		}

		CData.ROBOT_DAMAGE_TYPE damage_type = CData.ROBOT_DAMAGE_TYPE.None;
		if(health <= 0){
			damage_type = component == CData.ROBOT_COMPONENT.Body ? CData.ROBOT_DAMAGE_TYPE.Dead : CData.ROBOT_DAMAGE_TYPE.ComponentOff;
		}

		switch(damage_type){
		case CData.ROBOT_DAMAGE_TYPE.ComponentOff:
			// Hiding the legs also stops walking, since RobotController checks legs_gm.activeSelf.
			gameObject.SetActive(false);
			gm.showSFX(component, transform.position, rot);
			// The arm defaults stand unless head or legs replace them, and legs keep the limb
			// voice.
			CData.GameClip clip = CData.GameClip.Arm_off;
			CData.GameClip voice = CData.GameClip.VoiceArmLegsOff;
			if(component == CData.ROBOT_COMPONENT.Head){
				hitter.dest_head_cnt++;
				clip = CData.GameClip.Head_off;
				voice = CData.GameClip.VoiceHeadshot;
			}
			else if(component == CData.ROBOT_COMPONENT.Legs){
				hitter.dest_legs_cnt++;
				clip = CData.GameClip.Legs_off;
			}
			else{
				hitter.dest_arm_cnt++;
			}
			gm.playSFX(clip, transform.position, 1f);
			if(hitter.isLocalHuman){
				gm.playSFX(voice, transform.position, 1f);
			}
			break;
		case CData.ROBOT_DAMAGE_TYPE.Dead:
			Destroy(rc.gameObject);
			gm.showSFX(CData.ROBOT_COMPONENT.Body, transform.position, rot);
			gm.playSFX(CData.GameClip.Die, transform.position, 1f);
			if(hitter.isLocalHuman){
				gm.user_destroyed_cnt++;
				gm.playSFX(CData.GameClip.VoiceEnermyDown, transform.position, 1f);
			}
			// The team voice plays when the player's robot shares the destroyed robot's side.
			if(gm.user_rc != null && gm.user_rc.side == rc.side){
				gm.playSFX(CData.GameClip.VoiceTeamHurt, transform.position, 1f);
			}
			break;
		}
	}
}
