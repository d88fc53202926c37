/*
 * Spawns two CPU robots 20 units apart on opposite sides, Union at z = -10 and Enermy at z = 10,
 * without any stage flow, counters or game-over checks.
 */
using UnityEngine;

public class TestGameManager : MonoBehaviour {
    

	// Use this for initialization
	void Start () {

        GameObject robot1_prefab = Resources.Load("Robot/Robot1") as GameObject;
        GameObject robot2_prefab = Resources.Load("Robot/Robot2") as GameObject;

        GameObject tmp_gm = Instantiate(robot1_prefab, new Vector3(0,0,-10), Quaternion.identity) as GameObject;
        RobotController tmp_rc = tmp_gm.GetComponent<RobotController>();
        tmp_rc.RCInit(CData.ROBOT_OWNER.SingleCPU, CData.SIDE.Union);

        tmp_gm = Instantiate(robot1_prefab, new Vector3(0, 0, 10), Quaternion.identity) as GameObject;
        tmp_rc = tmp_gm.GetComponent<RobotController>();
        tmp_rc.RCInit(CData.ROBOT_OWNER.SingleCPU, CData.SIDE.Enermy);
    }
}
