/*
 * Interface for objects receiving touch and key events; every handler returns bool.
 */
using UnityEngine;

public interface InputDelegate
{
	bool IsActive();
	bool HandleTouchEvent();
	bool HandleKeyDownEvent(KeyCode keyCode);
	bool HandleKeyEvent(KeyCode keyCode);
	bool HandleKeyUpEvent(KeyCode keyCode);
}
