using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Jigsaw challenge: the pieces start scattered, the player drags them, a piece dropped near its
/// home place snaps there and stays, and all pieces home wins.
/// The prefab holds a "PuzzleBackground" renderer, which must also cover randomizeRect since a
/// press outside it loses, and the pieces: direct children tagged "tile", each with a collider for
/// the ray cast, lying at their home places.
/// </summary>
public class PuzzleManager : BaseChallengeGame
{
	// Area the pieces are scattered in, in world units. MiniGamesManager adds the camera's x to its
	// x, so in the prefab x is taken from the centre of the challenge.
	public Rect randomizeRect;
	// Saved pieces, set before Start; null starts a new scatter.
	public List<PuzzleTileState> state;
	
	// A piece dropped closer than this to its home place (local units) snaps there.
	private float snapDistance = 20f;
	
	private Transform[] pieces;
	private Vector3[] homePositions;
	private bool[] isHome;
	// index of the piece being dragged, -1 for none
	private int dragged = -1;
	private Vector3 dragOffset;
	
	private void Start()
	{
		// The background's bounds as a screen rect.
		Bounds puzzle_bounds = transform.Find("PuzzleBackground").renderer.bounds;
		Vector3 min_point = Camera.main.WorldToScreenPoint(new Vector3(puzzle_bounds.center.x - puzzle_bounds.extents.x, puzzle_bounds.center.y - puzzle_bounds.extents.y));
		Vector3 max_point = Camera.main.WorldToScreenPoint(new Vector3(puzzle_bounds.center.x + puzzle_bounds.extents.x, puzzle_bounds.center.y + puzzle_bounds.extents.y));
		minigameBounds = new Rect(min_point.x, min_point.y, max_point.x - min_point.x, max_point.y - min_point.y);
		
		List<Transform> found = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.tag == "tile")
			{
				found.Add(child);
			}
		}
		pieces = found.ToArray();
		homePositions = new Vector3[pieces.Length];
		isHome = new bool[pieces.Length];
		for (int i = 0; i < pieces.Length; ++i)
		{
			homePositions[i] = pieces[i].localPosition;
		}
		
		// A saved state replaces the scatter.
		if (state != null)
		{
			LoadState(state);
		}
		else
		{
			for (int i = 0; i < pieces.Length; ++i)
			{
				// Loose pieces lie one unit toward -z, in front of the pieces already home.
				pieces[i].position = new Vector3(Random.Range(randomizeRect.xMin, randomizeRect.xMax), 
					Random.Range(randomizeRect.yMin, randomizeRect.yMax), pieces[i].position.z - 1);
			}
		}
	}
	
	/// <summary>
	/// A press on a loose piece picks it up, it follows the pointer while held, and it is dropped
	/// where it lies when the pointer is released.
	/// </summary>
	protected override void Update()
	{
		// A press outside the bounds goes to Lose in the base.
		base.Update();
		
		if (PointerControl.CheckPointerDown())
		{
			Ray ray = Camera.main.ScreenPointToRay(PointerControl.GetPointerPosition());
			
			RaycastHit hit;
			
			// Pieces already home have their collider off, so only loose pieces are hit.
			if (Physics.Raycast(ray, out hit, 500))
			{
				dragged = System.Array.IndexOf(pieces, hit.transform);
				if (dragged >= 0)
				{
					dragOffset = pieces[dragged].position - Camera.main.ScreenToWorldPoint(PointerControl.GetPointerPosition());
				}
			}
		}
		else if (dragged >= 0)
		{
			if (PointerControl.CheckHoldingTouch())
			{
				Vector3 p = Camera.main.ScreenToWorldPoint(PointerControl.GetPointerPosition()) + dragOffset;
				pieces[dragged].position = new Vector3(p.x, p.y, pieces[dragged].position.z);
			}
			else
			{
				int piece = dragged;
				dragged = -1;
				Drop(piece);
			}
		}
	}
	
	/// <summary>
	/// Snaps the piece home if it lies near its home place; the last piece home wins.
	/// </summary>
	private void Drop(int i)
	{
		Vector3 p = pieces[i].localPosition;
		Vector3 home = homePositions[i];
		if (Vector2.Distance(new Vector2(p.x, p.y), new Vector2(home.x, home.y)) < snapDistance)
		{
			PlaceHome(i);
			if (System.Array.TrueForAll(isHome, h => h))
			{
				Win();
			}
		}
	}
	
	private void PlaceHome(int i)
	{
		pieces[i].localPosition = homePositions[i];
		// A piece home stays: the ray cast no longer finds it.
		pieces[i].collider.enabled = false;
		isHome[i] = true;
	}
	
	/// <summary>
	/// Reads what GetState gives. An unknown piece number makes the lookup throw.
	/// </summary>
	private void LoadState(List<PuzzleTileState> _state)
	{
		foreach (PuzzleTileState s in _state)
		{
			pieces[s.number].localPosition = s.position;
			if (s.isHome)
			{
				PlaceHome(s.number);
			}
		}
	}
	
	public List<PuzzleTileState> GetState()
	{
		List<PuzzleTileState> _state = new List<PuzzleTileState>();
		for (int i = 0; i < pieces.Length; ++i)
		{
			_state.Add(new PuzzleTileState(i, pieces[i].localPosition, isHome[i]));
		}
		return _state;
	}
}
