/*
 * Puzzle tile with its solved-order number and grid position. Select spawns a particle highlight
 * shaped like the tile, and Deselect stops it and destroys it three seconds later, either
 * immediately or after a delay.
 */
using System.Collections;
using UnityEngine;

public class Tile : MonoBehaviour
{
	public int number = 0;
	public int x = 0;
	public int y = 0;
	
	public Transform _transform;
	GameObject emitter;

	private void Awake()
	{
		_transform = transform;
	}
		
	public void Select()
	{
		// Unity's overloaded bool treats a destroyed emitter as absent. Until Deselect's delayed
		// destroy completes, Select will not spawn a new one.
		if(!emitter)
		{
			emitter = Resources.Load("MiniGames/Tiles/Prefabs/Highlight", typeof(GameObject)) as GameObject;
			if(emitter == null)
			{
				Debug.LogError("Emitter is null.");
			}
			else
			{
				// Copies this tile's mesh onto the loaded prefab before cloning, so the highlight
				// matches the tile's shape.
				emitter.GetComponent<MeshFilter>().mesh = _transform.GetComponent<MeshFilter>().sharedMesh;
				emitter = Instantiate(emitter,_transform.position-Vector3.forward, Quaternion.identity) as GameObject;
			}
		}
	}
	
	public void Deselect()
	{
		if(emitter)
		{
			// Stops emission but delays the destroy, so particles already emitted can fade out.
			emitter.GetComponent<ParticleEmitter>().emit = false; 
			Destroy(emitter.gameObject,3);
		}
	}
	
	public void Deselect(float seconds)
	{
		StartCoroutine(DeselCor(seconds));
	}
	
	private IEnumerator DeselCor(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		Deselect();
	}
	
	void OnDisable()
	{
		if(emitter && emitter.gameObject)
			Destroy(emitter.gameObject);
	}
}
