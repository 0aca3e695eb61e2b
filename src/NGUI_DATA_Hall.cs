/*
 * Fills the lobby header with a fixed player name and the saved gold count, with no decimals, and
 * turns the centre display to face the car in use.
 */
using UnityEngine;

public class NGUI_DATA_Hall : MonoBehaviour {

    public UILabel playerName;

    public UILabel playerMoney;

    //旋转的车头
    public Transform carInCenter;

	// Use this for initialization
	void Start () {

        playerName.text = "Tom";

        playerMoney.text = saveData.getInstance().getGolds().ToString("F0");

        //已驶入的车辆
        int useCar = saveData.getInstance().getSelectCarID();

        Debug.Log("car----------->" + useCar);
        //设置旋转的车头
        carInCenter.Rotate(Vector3.up * 60.0f * (useCar-1));

	}
}
