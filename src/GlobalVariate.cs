using UnityEngine;

/// <summary>
/// Race flags shared by the scripts.
/// </summary>
public class GlobalVariate
{
    //设置界面的音量
    public static float musicVolume = 1;

    //车撞到赛道边
    public static bool iscollider;

    //车撞到别的车
    public static bool iscollider_car;

    //完美驾驶到时
    public static bool IsPrefectRuning;

    // Seconds from the race scene's start to the start signal: the countdown says "go" at 11 s.
    public static float delaytime = 11;
}
