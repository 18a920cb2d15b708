/*
 * Runs the picture-swap minigame. Start computes the on-screen bounds from the background, then
 * places and shuffles the tiles through TilesBoard and applies any saved state. MainCycle then
 * handles clicks: the first tile clicked is selected, a second one swaps with it, and clicking the
 * same tile again cancels. After each swap the board is checked for a win. GetState and LoadState
 * save and restore the layout as Vector4 cells.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public class TilesManager : BaseChallengeGame{
	public Material tileMaterial;
	public Vector2 boardAdjust;
	public Tile[,] tilesMatrix;
	public int pictureNumber;
	
	public TilesBoard tilesBoard;
	public Vector4[,] state;
	
	Tile selectedTile = null;
	Mesh selTileMesh;
	private void Start()
	{
		Bounds tiles_bounds = transform.Find("TilesBackground").renderer.bounds;
		Vector3 temp1 = new Vector3(tiles_bounds.center.x - tiles_bounds.extents.x, tiles_bounds.center.y - tiles_bounds.extents.y);
		Vector3 min_point = Camera.main.WorldToScreenPoint(temp1);
		Vector3 temp2 = new Vector3(tiles_bounds.center.x + tiles_bounds.extents.x, tiles_bounds.center.y + tiles_bounds.extents.y);
		Vector3 max_point = Camera.main.WorldToScreenPoint(temp2);

		// Screen rectangle of the background, inset by 15 scaled units on the left and bottom, 15
		// on the right and 75 on the top.
		minigameBounds = new Rect(
			min_point.x + 15*GUIManager.currentAspectRatioMultipler, min_point.y + 15*GUIManager.currentAspectRatioMultipler, 
			max_point.x - min_point.x - 30*GUIManager.currentAspectRatioMultipler, 
			max_point.y-min_point.y - 90*GUIManager.currentAspectRatioMultipler);
		
		tilesBoard.Init(tileMaterial, pictureNumber);
		
		// Makes the board offset relative to this object's world position.
		boardAdjust.x += transform.position.x;
		boardAdjust.y += transform.position.y;
		
		tilesMatrix = tilesBoard.PlaceTiles(boardAdjust, this.gameObject);
		if(tilesMatrix == null)
			return;
		tilesBoard.Randomize(tilesMatrix);
		// Runs after Randomize, so a saved layout replaces the shuffle.
		if(state != null)
			LoadState(state);
		StartCoroutine("MainCycle");
	}
	
	private IEnumerator MainCycle()
	{
		while(true)
		{
			// The loop ends when there is no main camera.
			if(!Camera.main)
			{
				break;
			}
			if(PointerControl.CheckPointerDown())
			{
				Ray ray = Camera.main.ScreenPointToRay(PointerControl.GetPointerPosition());
			
				RaycastHit hit = new RaycastHit();
				
				if(Physics.Raycast(ray, out hit, 500) && hit.transform.tag=="tile")
				{
					Tile tile = hit.transform.GetComponent<Tile>();
					if(selectedTile == null)
					{
						selectedTile = tile;
						tile.Select();
					}
					else if(selectedTile != tile)
					{
						selectedTile.Deselect();
						tile.Select();
						tilesBoard.SwapTiles(tilesMatrix, tile, selectedTile);
						selectedTile = null;
						
						if(tilesBoard.CheckTheBoard(tilesMatrix))
						{
							Win();	
						}
						// The newly clicked tile's highlight is removed after one second.
						tile.Deselect(1);
					}
					else
					{
						selectedTile = null;
						tile.Deselect();		
					}
				}
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Each cell's w holds the tile number, and x, y and z hold its local position. Duplicate
	/// numbers make Add throw, and a number not on the board makes the lookup throw.
	/// </summary>
	public void LoadState(Vector4[,] _state)
	{
		Dictionary<int, Tile> dictionary = new Dictionary<int, Tile>();
		for (int y = 0; y < tilesBoard.countY; ++y)
		{
			for (int x = 0; x < tilesBoard.countX; ++x)
			{
				dictionary.Add(tilesMatrix[y, x].number, tilesMatrix[y, x]);
			}
		}

		for (int y = 0; y < tilesBoard.countY; ++y)
		{
			for (int x = 0; x < tilesBoard.countX; ++x)
			{
				Vector4 vec = _state[y, x];
				tilesMatrix[y, x] = dictionary[(int)vec.w];
				tilesMatrix[y, x].transform.localPosition = new Vector3(vec.x, vec.y, vec.z);
				// Rewrites the grid fields so that SwapTiles finds each tile in its restored slot.
				tilesMatrix[y, x].x = x;
				tilesMatrix[y, x].y = y;
			}
		}
	}

	/// <summary>
	/// Packs each cell as local position plus tile number in w, which is the format LoadState
	/// reads.
	/// </summary>
	public Vector4[,] GetState()
	{
		Vector4[,] _state = new Vector4[tilesBoard.countY, tilesBoard.countX];
		for (int y = 0; y < tilesBoard.countY; ++y)
		{
			for (int x = 0; x < tilesBoard.countX; ++x)
			{
				Tile tile = tilesMatrix[y, x];
				_state[y, x] = new Vector4(tile.transform.localPosition.x, tile.transform.localPosition.y, tile.transform.localPosition.z, tilesMatrix[y, x].number);
			}
		}
		return _state;
	}
}
