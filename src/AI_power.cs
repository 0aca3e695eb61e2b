using UnityEngine;

/// <summary>
/// Opponent car settings shared from the level data.
/// </summary>
public class AI_power : MonoBehaviour {

    // Laps the opponents run, set by saveData.setAICarValue.
    public static int gameCirle;
}
