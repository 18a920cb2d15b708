/*
 * Slot symbol component: holds the id used for line matching, cached transform and renderer, and
 * the resting position that spins animate from.
 */
using System;
using UnityEngine;
[Serializable]
public class SlotTile : MonoBehaviour
{
	public int id;
	public Transform _transform;
	public Renderer _renderer;
	public Vector3 defaultPosition;
	
	public void Awake()
	{
		_transform = this.transform;
		_renderer = this.renderer;
	}
}
