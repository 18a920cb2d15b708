using UnityEngine;

/// <summary>
/// The saved state of one jigsaw piece, as PuzzleManager.GetState gives it and PuzzleManager reads
/// it back when the challenge is opened again.
/// </summary>
[System.Serializable]
public class PuzzleTileState
{
	// index of the piece among the pieces of the prefab, in child order
	public int number;
	// local position of the piece in the challenge
	public Vector3 position;
	// the piece lies on its home place and can no longer be moved
	public bool isHome;
	
	public PuzzleTileState(int number, Vector3 position, bool isHome)
	{
		this.number = number;
		this.position = position;
		this.isHome = isHome;
	}
}
