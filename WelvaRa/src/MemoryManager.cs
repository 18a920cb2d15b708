using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Memory challenge: the flowers flash a sequence and the player taps them back in the same order.
/// The first round shows 3 flowers and each round adds one, so 5 rounds run 3 to 7; the fifth
/// repeated wins. A wrong tap shows the round's sequence again; only a press outside the board
/// loses, as in the other challenges.
/// The prefab holds a "MemoryBackground" renderer and the flowers: children with a FlowerTile, a
/// renderer (the lit flower, hidden until it flashes) and a collider for the ray cast.
/// </summary>
public class MemoryManager : BaseChallengeGame
{
	// Rounds already repeated, which is also the round reached counting from 0; 0 means no progress.
	public int state;
	
	private int rounds = 5;
	private int startLength = 3;
	// Seconds: a flash fades in, holds and fades out, with a gap before the next flash and a pause
	// before each sequence.
	private float fadeTime = 0.3f;
	private float holdTime = 0.4f;
	private float gapTime = 0.2f;
	private float pauseTime = 1f;
	
	private FlowerTile[] flowers;
	private List<FlowerTile> sequence = new List<FlowerTile>();
	// next place in the sequence to tap
	private int step = 0;
	private bool isShowing = false;
	
	private void Start()
	{
		// The background's bounds as a screen rect.
		Bounds memory_bounds = transform.Find("MemoryBackground").renderer.bounds;
		Vector3 min_point = Camera.main.WorldToScreenPoint(new Vector3(memory_bounds.center.x - memory_bounds.extents.x, memory_bounds.center.y - memory_bounds.extents.y));
		Vector3 max_point = Camera.main.WorldToScreenPoint(new Vector3(memory_bounds.center.x + memory_bounds.extents.x, memory_bounds.center.y + memory_bounds.extents.y));
		minigameBounds = new Rect(min_point.x, min_point.y, max_point.x - min_point.x, max_point.y - min_point.y);
		
		flowers = GetComponentsInChildren<FlowerTile>();
		foreach (FlowerTile flower in flowers)
		{
			flower.renderer.enabled = false;
		}
		
		// Only the round is saved, so a restored round gets a new sequence of its length.
		for (int i = 0; i < startLength + state; ++i)
		{
			AddFlower();
		}
		StartCoroutine(ShowSequence());
	}
	
	private void AddFlower()
	{
		sequence.Add(flowers[Random.Range(0, flowers.Length)]);
	}
	
	private IEnumerator ShowSequence()
	{
		isShowing = true;
		yield return new WaitForSeconds(pauseTime);
		foreach (FlowerTile flower in sequence)
		{
			flower.FadeInOut(fadeTime, holdTime);
			yield return new WaitForSeconds(fadeTime * 2 + holdTime + gapTime);
		}
		step = 0;
		isShowing = false;
	}
	
	protected override void Update()
	{
		// A press outside the bounds goes to Lose in the base.
		base.Update();
		
		// Taps count only between the sequence shown and the win.
		if (isShowing || state >= rounds)
		{
			return;
		}
		
		if (PointerControl.CheckPointerDown())
		{
			Ray ray = Camera.main.ScreenPointToRay(PointerControl.GetPointerPosition());
			
			RaycastHit hit;
			
			if (Physics.Raycast(ray, out hit, 500))
			{
				FlowerTile flower = hit.transform.GetComponent<FlowerTile>();
				if (flower != null && System.Array.IndexOf(flowers, flower) >= 0)
				{
					flower.FadeInOut(fadeTime, 0);
					if (flower != sequence[step])
					{
						StartCoroutine(ShowSequence());
					}
					else if (++step == sequence.Count)
					{
						state++;
						if (state >= rounds)
						{
							Win();
						}
						else
						{
							AddFlower();
							StartCoroutine(ShowSequence());
						}
					}
				}
			}
		}
	}
	
	public int GetState()
	{
		return state;
	}
}
