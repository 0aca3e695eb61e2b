using UnityEngine;

/// <summary>
/// Marks an opponent that PowerEngine.EveryCarlimit has limited; it holds nothing.
/// </summary>
public class limitposition : MonoBehaviour {
}
