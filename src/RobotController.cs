using UnityEngine;

/// <summary>
/// Drives one robot: the local human's from the joystick axes and the HUD's messages, a CPU's on
/// its own against the nearest robot of the other side. The weapons, the legs and the model are set
/// in the prefab.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class RobotController : MonoBehaviour {

	public CData.ROBOT_OWNER owner;
	public CData.SIDE side;

	public int dest_legs_cnt = 0;
	public int dest_arm_cnt = 0;
	public int dest_head_cnt = 0;

	public Transform leftArmUI_tr;
	public Transform rightArmUI_tr;
	public Transform topMissileUI_tr;

	public RobotWeapon left_weapon;
	public RobotWeapon right_weapon;
	public RobotWeapon topLeft_weapon;
	public RobotWeapon topRight_weapon;
	public GameObject legs_gm;

	public float walkSpeed = 8f;
	public float turnSpeed = 90f;
	public float gunRange = 25f;
	public float boostPower = 8000f;
	// The launchers tilt this many degrees down at slider 0 and up at slider 1.
	public float bowAngle = 20f;

	bool isInit = false;
	bool isGunOn = false;
	int combo = 0;
	float lastHitTime;
	Animator model_ani;

	public bool isLocalHuman {
		get { return owner == CData.ROBOT_OWNER.SingleHuman || owner == CData.ROBOT_OWNER.MultiHumanMine; }
	}

	public void RCInit(CData.ROBOT_OWNER _owner, CData.SIDE _side){
		owner = _owner;
		side = _side;
		left_weapon.init(this, CData.ROBOT_WEAPON_TYPE.Left);
		right_weapon.init(this, CData.ROBOT_WEAPON_TYPE.Right);
		topLeft_weapon.init(this, CData.ROBOT_WEAPON_TYPE.TopLeft);
		topRight_weapon.init(this, CData.ROBOT_WEAPON_TYPE.TopRight);
		model_ani = GetComponentInChildren<RobotAnimationEvent>().GetComponent<Animator>();

		if(isLocalHuman){
			GameObject.Find("Camera").GetComponent<UserCamera>().cameraInit(transform);
			leftArmUI_tr = GameObject.Find("UI Root/User_Panel/Reticle_Left").transform;
			rightArmUI_tr = GameObject.Find("UI Root/User_Panel/Reticle_Right").transform;
			topMissileUI_tr = GameObject.Find("UI Root/User_Panel/Reticle_Missile").transform;
			for(int i = 0; i < 5; i++){
				GameManager.instance.refreshUserComponentUI((CData.ROBOT_COMPONENT)i, 1f);
			}
		}
		isInit = true;
	}

	void Update(){
		if(!isInit){
			return;
		}
		float turn = 0;
		float walk = 0;
		if(isLocalHuman){
			turn = Input.GetAxis("Horizontal");
			walk = Input.GetAxis("Vertical");
		}
		else{
			RobotController target = null;
			float distance = Mathf.Infinity;
			foreach(RobotController other in FindObjectsOfType<RobotController>()){
				float d = Vector3.Distance(other.transform.position, transform.position);
				if(other.side != side && d < distance){
					target = other;
					distance = d;
				}
			}
			bool facing = false;
			if(target != null){
				Vector3 to = target.transform.position - transform.position;
				float angle = Mathf.DeltaAngle(transform.eulerAngles.y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
				turn = Mathf.Clamp(angle / (turnSpeed * Time.deltaTime + 0.0001f), -1f, 1f);
				walk = distance > gunRange ? 1 : 0;
				facing = Mathf.Abs(angle) < 5f;
			}
			if(facing != isGunOn){
				if(facing){
					fireLeft();
					fireRight();
				}
				else{
					fireLeftStop();
					fireRightStop();
				}
				isGunOn = facing;
			}
			if(target != null){
				fireLeftMissile();
				fireRightMissile();
			}
		}
		transform.rotation = transform.rotation * Quaternion.Euler(0, turn * turnSpeed * Time.deltaTime, 0);
		bool walking = legs_gm.activeSelf && walk != 0;
		if(walking){
			transform.position = transform.position + transform.forward * walk * walkSpeed * Time.deltaTime;
		}
		model_ani.enabled = walking;
	}

	void fireLeft(){
		left_weapon.switchOn();
	}
	void fireRight(){
		right_weapon.switchOn();
	}
	void fireLeftStop(){
		left_weapon.switchOff();
	}
	void fireRightStop(){
		right_weapon.switchOff();
	}
	void fireLeftMissile(){
		topLeft_weapon.fireMissile();
	}
	void fireRightMissile(){
		topRight_weapon.fireMissile();
	}

	/// <summary>
	/// Tilts both launchers by the slider's value: down at 0, level at 0.5, up at 1.
	/// </summary>
	public void topBow(float value){
		Vector3 bow = new Vector3((0.5f - value) * 2f * bowAngle, 0, 0);
		topLeft_weapon.transform.localEulerAngles = bow;
		topRight_weapon.transform.localEulerAngles = bow;
	}

	void boostOn(){
		rigidbody.AddForce(transform.forward * boostPower);
	}

	/// <summary>
	/// Counts the local human's landed hits on the combo label; 2 s without a hit clears it.
	/// </summary>
	public void comboMessage(){
		if(!isLocalHuman){
			return;
		}
		combo++;
		lastHitTime = Time.time;
		GameManager.instance.combo_lbl.text = combo + " COMBO";
		Invoke("clearCombo", 2f);
	}
	void clearCombo(){
		if(Time.time - lastHitTime >= 2f){
			combo = 0;
			GameManager.instance.combo_lbl.text = "";
		}
	}

	void removeThis(){
		Destroy(gameObject);
	}
}
