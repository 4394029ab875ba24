/*
 * A component that holds only a private pointID string and has no behaviour.
 */
using UnityEngine;

public class Shooter : MonoBehaviour {
	string pointID;
}
