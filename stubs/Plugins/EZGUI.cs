// Stand-in for the EZ GUI plugin: the button control and its input delegate as the game calls them.
// The button watches the pointer itself: PRESS when it goes down over the button's collider, TAP when it comes
// up over it again, RELEASE_OFF when it comes up elsewhere.
using UnityEngine;

/// <summary>What a control tells its input delegates.</summary>
public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, DRAG, RELEASE_OFF, MOVE_OFF }

	public INPUT_EVENT evt;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public class UIButton : SpriteRoot
{
	private EZInputDelegate inputDelegate;
	private bool pressed;

	/// <summary>Adds a delegate to those told of every input event.</summary>
	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	/// <summary>Makes this the only delegate told of input events.</summary>
	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	protected virtual void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			if (PointerOver())
			{
				pressed = true;
				Raise(POINTER_INFO.INPUT_EVENT.PRESS);
			}
		}
		else if (Input.GetMouseButtonUp(0) && pressed)
		{
			pressed = false;
			Raise(PointerOver() ? POINTER_INFO.INPUT_EVENT.TAP : POINTER_INFO.INPUT_EVENT.RELEASE_OFF);
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		pressed = false;
	}

	/// <summary>True when the nearest collider under the pointer, seen from the main camera, is this button's.</summary>
	private bool PointerOver()
	{
		Camera cam = Camera.main;
		if (cam == null)
		{
			return false;
		}
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		return Physics.Raycast(ray, out hit) && hit.collider != null && hit.collider.gameObject == gameObject;
	}

	private void Raise(POINTER_INFO.INPUT_EVENT evt)
	{
		if (inputDelegate == null)
		{
			return;
		}
		var ptr = new POINTER_INFO { evt = evt };
		inputDelegate(ref ptr);
	}
}
