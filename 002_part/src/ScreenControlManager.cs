/*
 * Declares two serializable int-backed enums whose members are numbered from zero in declaration
 * order.
 */
using UnityEngine;

[System.Serializable]
public enum ConstraintAxis : int {
	X,
	Y,
	Z
}

[System.Serializable]
public enum ControlState : int {
	WaitingForFirstTouch,
	WaitingForSecondTouch,
	MovingCharacter,
	WaitingForMovement,
	ZoomingCamera,
	RotatingCamera,
	WaitingForNoFingers
}
