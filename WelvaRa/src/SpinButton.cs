/*
 * Spin button highlight: MouseDown shows the renderer, hides it again after half a second, and
 * plays a click sound only when no spin is running.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class SpinButton : MonoBehaviour 
{
	private Renderer _renderer;
	private void Awake () 
	{
		_renderer = renderer;
		_renderer.enabled = false;
	}
	
	public void MouseDown()
	{
		_renderer.enabled = true;
		StartCoroutine("HighlightOff");
		if(!SlotsManager.isSpinning)
			GameContext.InterfaceSoundManager.PlaySound("Slots Spin Click");
	}
	
	private IEnumerator HighlightOff()
	{
		yield return new WaitForSeconds(.5f);
		_renderer.enabled = false;
	}
}
