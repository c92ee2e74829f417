/*
 * Empty component; Morgue reads it from the spawned drawer.
 */
using UnityEngine;

public class MorgueDrawer : MonoBehaviour {
}
