using UnityEngine;

/// <summary>
/// A car's race state: laps, lap times, run time and place. The player's car is tagged Player.
/// </summary>
public class selfAttribute : MonoBehaviour {

    //比赛圈数
    public int run_circle;

    // Seconds of each lap; the slot after the last lap stays 0 for the HUD to read at the finish.
    public float[] circle_maxtime_linshi;

    //已跑圈数
    public int circleCount;

    //比赛用时
    public float gameRunTime;

    //名次
    public int mingCi;

    //开赛计时
    float _time;

	void Start () {
        run_circle = saveData.getInstance().getGameCircle();

        circle_maxtime_linshi = new float[run_circle + 1];

        if (gameObject.tag == "Player")
        {
            mingCi = saveData.getInstance().playerMingci;
        }
	}

	void Update () {
        _time += Time.deltaTime;

        // Timing runs from the start signal until the laps are run or the race is over.
        if (_time < GlobalVariate.delaytime || circleCount >= run_circle || gameMode.getInstance().isGameOver)
        {
            return;
        }

        gameRunTime += Time.deltaTime;

        circle_maxtime_linshi[circleCount] += Time.deltaTime;
	}

    void OnTriggerEnter(Collider other)
    {
        //终点
        if (other.tag == "zhongdian")
        {
            circleCount++;

            // Place 1 plus every other running car that has done at least as many laps.
            mingCi = 1;
            foreach (GameObject car in GameObject.FindGameObjectsWithTag("AI"))
            {
                selfAttribute ai = car.GetComponent<selfAttribute>();
                if (car != gameObject && ai != null && ai.enabled && ai.circleCount >= circleCount)
                {
                    mingCi++;
                }
            }
        }
    }
}
