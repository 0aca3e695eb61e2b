/*
 * Holds one public integer that Unity serializes and shows in the Inspector.
 */
using UnityEngine;

public class count : MonoBehaviour {

    public int a;
}
