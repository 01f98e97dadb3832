// Replacement for the EasyTouch touch-gesture library, which can't be had here, written from its
// callers: the host hands it a finger's drag and it raises the swipe events with one Gesture.
using System;
using UnityEngine;

public class Gesture {

	public EasyTouch.SwipeDirection swipe;
	public Vector3 startPosition, position;

	public float GetSwipeOrDragAngle () {
		return (float)(Math.Atan2 (position.y - startPosition.y, position.x - startPosition.x) * 180 / Math.PI);
	}

	// There is no camera, so the world point is the screen point at depth z.
	public Vector3 GetTouchToWordlPoint (float z) {
		return new Vector3 (position.x, position.y, z);
	}
}

public class EasyTouch {

	public enum SwipeDirection { None, Left, Right, Up, Down }

	public delegate void SwipeHandler (Gesture gesture);
	public static event SwipeHandler On_SwipeStart, On_Swipe, On_SwipeEnd;

	// A finger dragged from screen point (x1, y1) to (x2, y2).
	public static void Drag (float x1, float y1, float x2, float y2) {
		float dx = x2 - x1, dy = y2 - y1;
		Gesture gesture = new Gesture { startPosition = new Vector3 (x1, y1, 0), position = new Vector3 (x2, y2, 0) };
		if (dx != 0 || dy != 0) {
			if (Math.Abs (dx) >= Math.Abs (dy))
				gesture.swipe = dx < 0 ? SwipeDirection.Left : SwipeDirection.Right;
			else
				gesture.swipe = dy < 0 ? SwipeDirection.Down : SwipeDirection.Up;
		}
		On_SwipeStart?.Invoke (gesture);
		On_Swipe?.Invoke (gesture);
		On_SwipeEnd?.Invoke (gesture);
	}
}
