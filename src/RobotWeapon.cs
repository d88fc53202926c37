/*
 * Runs one weapon mounted on a robot. init picks prefabs, cooldown and damage from the weapon
 * kind. switchOn and switchOff start and stop a coroutine that fires a hitscan ray once per
 * cooldown, and fireMissile launches a MissileWeapon with its own recharge. For the robot
 * controlled on this device, LateUpdate also moves an aiming reticle to where this weapon's
 * forward ray hits. init must run first, since it sets rc, tr and the effect objects the other
 * methods use.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class RobotWeapon : MonoBehaviour {

	public CData.ROBOT_WEAPON weapon = CData.ROBOT_WEAPON.Missile;
	GameObject muzzle_gm;
	GameObject explode_prefab;
	GameObject explode_gm;
	GameObject missile_prefab;

	GameObject parent_gm;
	Animator weapon_ani;
	/// <summary>
	/// True between switchOn and switchOff; fireAction checks it both before and after each
	/// cooldown wait.
	/// </summary>
	bool isFire = false;
	/// <summary>
	/// Stays false until init ends, which keeps LateUpdate from using rc and tr before they are
	/// set.
	/// </summary>
	bool isInit = false;
	float coolTimeSec;

	Transform tr;
	public float weapon_damage;
	RobotController rc;
	/// <summary>
	/// Cleared when a missile launches and set again by fireMissileMakeReady after the cooldown;
	/// while it is false the top reticle is hidden.
	/// </summary>
	bool isMissileReady = true;
	CData.ROBOT_WEAPON_TYPE weapon_type;
	/// <summary>
	/// Set when the last hitscan ray hit any collider, not only a robot, and reset at the start of
	/// each shot.
	/// </summary>
	public bool isEnermyHit = false;

	AudioSource sfx_speaker;
	void Awake(){
		sfx_speaker = GetComponent<AudioSource>();
		// While this parent object is inactive, switchOn and switchOff do nothing and the firing
		// loop ends.
		parent_gm = transform.parent.gameObject;
	}

	public void init(RobotController _rc, CData.ROBOT_WEAPON_TYPE _weapon_type){
		weapon_type = _weapon_type;
		rc = _rc;
		tr = GetComponent<Transform>();

		// The Animator is optional; when present it stays disabled until switchOn, so the weapon
		// animates only while firing.
		if(GetComponent<Animator>()){
			weapon_ani = GetComponent<Animator>();
			weapon_ani.enabled = false;
		}
		isFire = false;

		GameObject resource_prefab = null;
		Vector3 muzzle_rot = Vector3.zero;
		Vector3 muzzle_pos = Vector3.zero;
		// Missile: projectile prefab, 5 s cooldown, 150 damage, no muzzle effect. Minigun and
		// Machinegun: shared impact and muzzle effects, 0.1 s cooldown, 2 and 3 damage. Any other
		// kind only gets the cannon muzzle and keeps its current coolTimeSec and weapon_damage.
		switch(weapon){
		case CData.ROBOT_WEAPON.Missile:
			missile_prefab = Resources.Load("Particles/Missile") as GameObject;
			muzzle_pos = new Vector3(-0.42f,0,2.17f);
			coolTimeSec = 5f;
			weapon_damage = 150;
			break;
		case CData.ROBOT_WEAPON.Minigun:
			// minigun effect
			explode_gm = Instantiate(Resources.Load("Particles/FxMinigunImpact") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
			// The gun impact effect is created once and hidden; fireAction moves it to each hit
			// point instead of spawning one per shot.
			explode_gm.transform.parent = transform;
			explode_gm.transform.localPosition = Vector3.zero;
			explode_gm.SetActive(false);

			resource_prefab = Resources.Load("Particles/FxMinigunMuzzle") as GameObject;
			muzzle_pos = new Vector3(-0.40f,0,2.09f);
			muzzle_rot = new Vector3(90,0,0);
			coolTimeSec = 0.1f;
			weapon_damage = 2;
			break;
		case CData.ROBOT_WEAPON.Machinegun:
			// machinegun effect
			explode_gm = Instantiate(Resources.Load("Particles/FxMinigunImpact") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
			explode_gm.transform.parent = transform;
			explode_gm.transform.localPosition = Vector3.zero;
			explode_gm.SetActive(false);

			resource_prefab = Resources.Load("Particles/FxMinigunMuzzle") as GameObject;
			muzzle_pos = new Vector3(-0.40f,0,2.09f);
			muzzle_rot = new Vector3(90,0,0);
			coolTimeSec = 0.1f;
			weapon_damage = 3;
			break;
		default:
			resource_prefab =  Resources.Load("Particles/FxCannonMuzzle") as GameObject;
			muzzle_pos = new Vector3(-0.42f,0,2.17f);
			break;
		}

		// Only kinds that loaded a muzzle prefab get muzzle_gm, placed at the barrel offset under
		// this weapon and hidden until switchOn.
		if(resource_prefab != null){
			muzzle_gm = Instantiate(resource_prefab, Vector3.zero, Quaternion.identity) as GameObject;
			muzzle_gm.transform.parent = transform;
			muzzle_gm.transform.localPosition = muzzle_pos;
			muzzle_gm.transform.localEulerAngles = muzzle_rot;
			muzzle_gm.SetActive(false);
		}
		isInit = true;
	}
	void LateUpdate(){
		if(!isInit){
			return;
		}
		if(rc.owner == CData.ROBOT_OWNER.SingleHuman || rc.owner == CData.ROBOT_OWNER.MultiHumanMine){
			switch (weapon_type) {
			case CData.ROBOT_WEAPON_TYPE.Left:
				if (rc.leftArmUI_tr != null) {
					UISprite left_arm_UI_sp = rc.leftArmUI_tr.GetComponent<UISprite>();
					RaycastHit hitInfo;
					// Casts up to 300 units along the barrel. On a hit the reticle shrinks with
					// distance d: beyond 50 it is 20 wide, otherwise ceil((101 - d) / 2), so d =
					// 10 gives 46 and d = 50 gives 26.
					if(Physics.Raycast(tr.position, tr.forward, out hitInfo, 300f)){
						left_arm_UI_sp.alpha = 1f;
						float distance = Vector3.Distance(hitInfo.point, tr.position);
						if(distance > 50f){
							left_arm_UI_sp.width = 20;
						}
						else{
							left_arm_UI_sp.width = Mathf.CeilToInt((100f + (1f-distance))/2);
						}

						// The hit point is projected to the screen by the world camera, then into
						// UI-camera space with z flattened. The reticle eases toward it by
						// deltaTime*10 each frame.
						Vector3 targetWorldPos = GameManager.instance.main_camera.WorldToScreenPoint(hitInfo.point);
						targetWorldPos = GameManager.instance.ui_camera.ScreenToWorldPoint(targetWorldPos);
						targetWorldPos.z = 0;
						targetWorldPos = Vector3.Slerp(rc.leftArmUI_tr.position, targetWorldPos, Time.deltaTime*10);
						rc.leftArmUI_tr.position = targetWorldPos;
					}
					else{
						// On a miss the reticle is faded out and parked far below the screen.
						left_arm_UI_sp.alpha = 0;
						rc.leftArmUI_tr.localPosition = new Vector3(0,-1000f,0);
					}
				}
				break;
			case CData.ROBOT_WEAPON_TYPE.Right:
				if (rc.rightArmUI_tr != null) {
					UISprite right_arm_UI_sp = rc.rightArmUI_tr.GetComponent<UISprite>();
					RaycastHit hitInfo;
					if(Physics.Raycast(tr.position, tr.forward, out hitInfo, 300f)){
						right_arm_UI_sp.alpha = 1f;
						float distance = Vector3.Distance(hitInfo.point, tr.position);
						if(distance > 50f){
							right_arm_UI_sp.width = 20;
						}
						else{
							right_arm_UI_sp.width = Mathf.CeilToInt((100f + (1f-distance))/2);
						}
						Vector3 targetWorldPos = GameManager.instance.main_camera.WorldToScreenPoint(hitInfo.point);
						targetWorldPos = GameManager.instance.ui_camera.ScreenToWorldPoint(targetWorldPos);
						targetWorldPos.z = 0;
						targetWorldPos = Vector3.Slerp(rc.rightArmUI_tr.position, targetWorldPos, Time.deltaTime*10);
						rc.rightArmUI_tr.position = targetWorldPos;
					}
					else{
						right_arm_UI_sp.alpha = 0;
						rc.rightArmUI_tr.localPosition = new Vector3(0,-1000f,0);
					}
				}
				break;
			case CData.ROBOT_WEAPON_TYPE.TopLeft:
			case CData.ROBOT_WEAPON_TYPE.TopRight:
				if (rc.topMissileUI_tr != null) {
					// While the missile recharges, the top reticle is moved off screen and no aim
					// ray is cast.
					if(isMissileReady == false){
						rc.topMissileUI_tr.localPosition = new Vector3(0,-1000f,0);
						break;
					}
					UISprite top_missile_UI_sp = rc.topMissileUI_tr.GetComponent<UISprite>();
					RaycastHit hitInfo;
					// The ray starts 1.5 units ahead, where fireMissile spawns the missile, but
					// distance is still measured from the weapon.
					if(Physics.Raycast(tr.position + tr.forward * 1.5f, tr.forward, out hitInfo, 300f)){
						top_missile_UI_sp.alpha = 1f;
						float distance = Vector3.Distance(hitInfo.point, tr.position);
						if(distance > 50f){
							top_missile_UI_sp.width = 20;
						}
						else{
							top_missile_UI_sp.width = Mathf.CeilToInt((100f + (1f-distance))/2);
						}
						Vector3 targetWorldPos = GameManager.instance.main_camera.WorldToScreenPoint(hitInfo.point);
						targetWorldPos = GameManager.instance.ui_camera.ScreenToWorldPoint(targetWorldPos);
						targetWorldPos.z = 0;
						targetWorldPos = Vector3.Slerp(rc.topMissileUI_tr.position, targetWorldPos, Time.deltaTime*10);
						rc.topMissileUI_tr.position = targetWorldPos;
					}
					else{
						top_missile_UI_sp.alpha = 0;
						rc.topMissileUI_tr.localPosition = new Vector3(0,-1000f,0);
					}
				}
				break;
			}
		}

	}
	public void switchOn(){
		if(parent_gm.activeSelf == false){
			return;
		}
		isFire = true;
		// The coroutine handle is kept so switchOff can stop this exact loop.
		fireActionIE = fireAction();
		StartCoroutine(fireActionIE);
		sfx_speaker.Play();
		muzzle_gm.SetActive(true);
		weapon_ani.enabled = true;
	}
	public void switchOff(){
		if(parent_gm.activeSelf == false){
			return;
		}
		isFire = false;
		if(fireActionIE != null)
			StopCoroutine(fireActionIE);
		weapon_ani.enabled = false;
		muzzle_gm.SetActive(false);
		sfx_speaker.Stop();
		// Hides the impact effect at once and disables it 1.2 s later.
		StartCoroutine(fadeoutExplodeEffect(1.2f));
	}
	IEnumerator fireActionIE = null;
	public void fireMissile(){
		if(isMissileReady){
			sfx_speaker.Play();
			// Pushes the robot backward with a force of 1500 as recoil, then spawns the missile
			// under the particle holder, 1.5 units ahead, with force 3500 along the barrel.
			rc.rigidbody.AddForce(-rc.transform.forward * 1500f);
			GameObject fire_missile = Instantiate(missile_prefab, Vector3.zero, Quaternion.identity) as GameObject;
			fire_missile.transform.parent = GameManager.instance.particles_tr;
			fire_missile.GetComponent<MissileWeapon>().init(rc, transform.position + transform.forward* 1.5f, transform.forward, 3500f, weapon_damage);
			isMissileReady = false;
			// Human owners see the recharge on their missile button; other owners re-arm after
			// coolTimeSec through Invoke.
			if(rc.owner == CData.ROBOT_OWNER.SingleHuman || rc.owner == CData.ROBOT_OWNER.MultiHumanMine){
				StartCoroutine(refreshMissileCooltimeUI());
			}
			else{
				Invoke("fireMissileMakeReady",coolTimeSec);
			}
		}
	}
	void fireMissileMakeReady(){
		isMissileReady = true;
	}
	public IEnumerator refreshMissileCooltimeUI() {
		float curCoolTime = 0;
		// Uses the left missile button by default and the right one for a TopRight weapon.
		UISprite tmp_sprite = GameManager.instance.uiMissileLeft_sprite;
		if(weapon_type == CData.ROBOT_WEAPON_TYPE.TopRight){
			tmp_sprite = GameManager.instance.uiMissileRight_sprite;
		}
		// Fills the button in 0.1 s steps as elapsed / coolTimeSec; with the 5 s missile cooldown
		// that is about 50 steps, and the missile is armed again at the end.
		while(curCoolTime <= coolTimeSec){
			curCoolTime += 0.1f;
			tmp_sprite.fillAmount = curCoolTime/coolTimeSec;
			yield return new WaitForSeconds(0.1f);
		}
		fireMissileMakeReady();
	}
	IEnumerator fireAction(){
		// Each pass waits one cooldown, checks the state again, then casts one ray with no range
		// limit, so the first shot comes one cooldown after switchOn.
		while(isFire && parent_gm.activeSelf){
			yield return new WaitForSeconds(coolTimeSec);
			if(!isFire || !parent_gm.activeSelf){
				break;
			}
			isEnermyHit = false;
			RaycastHit hitInfo;
			// If there was a hit
			if(Physics.Raycast(tr.position, tr.forward, out hitInfo, Mathf.Infinity)){
				isEnermyHit = true;
				if(weapon == CData.ROBOT_WEAPON.Missile){
				    GameObject gm = Instantiate(explode_prefab, Vector3.zero, Quaternion.identity) as GameObject;
				    gm.transform.position = hitInfo.point - (hitInfo.point - tr.position).normalized;
				    gm.transform.rotation = Quaternion.LookRotation(hitInfo.point - tr.position);
				    gm.transform.parent = GameManager.instance.particles_tr;

					sfx_speaker.PlayOneShot(sfx_speaker.clip);
				}
				else if(weapon == CData.ROBOT_WEAPON.Machinegun || weapon == CData.ROBOT_WEAPON.Minigun){
					if(!explode_gm.activeSelf){
						explode_gm.SetActive(true);
					}
				    // Gun impacts reuse the single effect, moved 0.2 units back toward the shooter
				    // and turned along the shot.
				    explode_gm.transform.position = hitInfo.point - (hitInfo.point - tr.position).normalized*0.2f;
				    explode_gm.transform.rotation = Quaternion.LookRotation(hitInfo.point - tr.position);
				}
				// Only colliders with a RobotHitChecker take damage; comboMessage runs first, and
				// the hit rotation faces back toward the shooter.
				if(hitInfo.transform.GetComponent<RobotHitChecker>() !=null){

					rc.comboMessage();
					hitInfo.transform.GetComponent<RobotHitChecker>().hit(rc, weapon_damage, hitInfo.point, Quaternion.LookRotation(tr.position - hitInfo.point));
				}
			}else{
				isEnermyHit = false;
				// A miss hides the gun impact effect until the next hit.
				if(weapon == CData.ROBOT_WEAPON.Machinegun || weapon == CData.ROBOT_WEAPON.Minigun){
					if(explode_gm.activeSelf){
						explode_gm.SetActive(false);
					}
				}
			}
		}
	}
	void offMuzzleEffect(){
		if(muzzle_gm != null){
			muzzle_gm.SetActive(false);
		}
	}
	IEnumerator fadeoutExplodeEffect(float waitSec){
		// Does nothing for kinds without an impact effect or while the parent is inactive.
		if(parent_gm.activeSelf && explode_gm != null){
		explode_gm.transform.position = new Vector3(0,-10000,0);
			yield return new WaitForSeconds(waitSec);
			explode_gm.SetActive(false);
		}
	}
}
