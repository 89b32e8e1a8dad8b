/*
 * Declares an empty component class with no fields or behavior.
 */
using UnityEngine;

public class player_explosion_HPminus : MonoBehaviour {
}
