/*
 * Builds and owns the grid of toggle tiles for FiverManager. Init stores the manager, clears any
 * old tiles, lays out a countX × countY grid of quad meshes under the manager's transform, and
 * sets the manager's screen bounds from its background renderer. field[i, j] is indexed by column
 * then row. Each tile keeps its own indices so FiverTile can flip its neighbours through the
 * manager. ResetField and CheckWin read the isChecked flags that FiverTile toggles.
 */
using UnityEngine;

[System.Serializable]
public class FiverBoard
{
	#region Public variables
	
	public int sizeX = 32;
	public int sizeY = 32;

	public int countX = 6;
	public int countY = 6;
	
	public int indentX = 1;
	public int indentY = 1;
	
	public int offsetX = 0;
	public int offsetY = 0;
	

	
	public FiverTile [,] field;
	#endregion
	
	#region Private variables
	
	private FiverManager manager;
	
	#endregion


	public void Init (FiverManager sender)
	{
		manager = sender;
		DestroyBoard();
		// GenerateBoard needs manager to be set first. The rect it returns is replaced below by
		// the background's rect.
		manager.minigameBounds = GenerateBoard();
		
		Bounds b = manager.transform.Find("FiverBackground").renderer.bounds;
		Vector3 min = new Vector3(b.center.x - b.extents.x, b.center.y - b.extents.y);
		Vector3 ws2 = Camera.main.WorldToScreenPoint(min);
		
		Vector3 max = new Vector3(b.center.x + b.extents.x, b.center.y + b.extents.y);
		Vector3 ws3 = Camera.main.WorldToScreenPoint(max);
		
		// The background's world bounds are converted to screen points corner by corner, and the
		// height is trimmed by 25 × the aspect multiplier.
		manager.minigameBounds = new Rect(ws2.x, ws2.y, ws3.x - ws2.x, ws3.y - ws2.y - 25 * GUIManager.currentAspectRatioMultipler);
	}
	
	public Rect GenerateBoard()
	{
		field = new FiverTile[countX, countY];
		for (int i = 0; i < countX; i++)
		{
			for (int j = 0; j < countY; j++)
			{
				// Integer halving centers the grid, each step adds an extra 5-unit gap, and j
				// grows downward. With the defaults (32, 1, 6), column 0 sits at x -99 and column
				// 5 at 91; row 0 sits at y 99 and row 5 at -91.
				Vector3 v = new Vector3((i - countX / 2) * (sizeX + indentX) + i * 5 + offsetX, (countY - j - countY / 2) * (sizeY + indentY) - j * 5 + offsetY);
				v += manager.transform.position;
				FiverTile t = CreateTile(v, new Vector2(sizeX, sizeY), "FiverTile");
				field[i, j] = t;
				t.x = i;
				t.y = j;
			}
		}
		
		// These are the outer corners: top-left of field[0,0] and bottom-right of the last tile.
		// Screen y grows upward, so ws.y - ws1.y is positive.
		Vector3 v1 = new Vector3(field[0,0].transform.position.x - sizeX / 2, field[0,0].transform.position.y + sizeY / 2);
		Vector3 ws = Camera.main.WorldToScreenPoint(v1);
		
		Vector3 v2 = new Vector3(field[countX-1,countY-1].transform.position.x + sizeX / 2, field[countX-1,countY-1].transform.position.y - sizeY / 2);
		Vector3 ws1 = Camera.main.WorldToScreenPoint(v2);

		return new Rect(ws.x, ws.y, ws1.x - ws.x, ws.y - ws1.y);
	}
	
	public void ResetField()
	{
		for (int i = 0; i < countX; i++)
		{
			for (int j = 0; j < countY; j++)
			{
				// Only checked tiles are switched, so every tile ends unchecked with the white
				// material.
				if (field[i, j].isChecked)
				{
					field[i, j].SwitchColor();
				}
			}
		}
	}
	
	public bool CheckWin()
	{
		foreach (FiverTile f in field)
		{
			// Null entries are skipped; otherwise the board counts as won only when every tile is
			// checked.
			if (f != null && !f.isChecked)
			{
				return false;
			}
		}
		return true;
	}
	
	public FiverTile CreateTile(Vector3 position, Vector2 size, string name)
	{
		GameObject tile = new GameObject(name);
		Mesh mesh = new Mesh();
		int [] triangles = new int[6];
		Vector3[] vertices = new Vector3[4];
		
		// Two triangles cover the four corners: 0 bottom-left, 1 bottom-right, 2 top-left, 3
		// top-right.
		triangles[0] = 2;
		triangles[1] = 3;
		triangles[2] = 0;
		triangles[3] = 3;
		triangles[4] = 1;
		triangles[5] = 0;
		
		vertices[0] = new Vector3(-size.x / 2, -size.y / 2, 0);
		vertices[1] = new Vector3(size.x / 2, -size.y / 2, 0);
		vertices[2] = new Vector3(-size.x / 2, size.y / 2, 0);
		vertices[3] = new Vector3(size.x / 2, size.y / 2, 0);
		
		
		
		mesh.name = name + "_mesh";
		mesh.vertices = vertices;
		mesh.triangles = triangles;

		Vector2[] uvs = new Vector2[4];
		// The UVs map the quad onto the top-left quarter of the texture.
		uvs[0] = new Vector2(0, 0.5f);
		uvs[1] = new Vector2(0.5f, 0.5f);
		uvs[2] = new Vector2(0, 1);
		uvs[3] = new Vector2(0.5f, 1);
		
		mesh.uv = uvs;
		
		mesh.RecalculateNormals();
		
		
		tile.AddComponent<MeshFilter>().mesh = mesh;
		tile.AddComponent<MeshRenderer>();
		tile.renderer.sharedMaterial = manager.tileMaterialWhite;
		tile.transform.position = position;
		tile.tag = "tile";
		
		FiverTile ft = tile.AddComponent<FiverTile>();
		// FiverManager's raycast matches the object name passed in, and this collider gives that
		// raycast something to hit.
		ft.gameObject.AddComponent<BoxCollider>();
		
		// Parenting keeps the world position set above and ties the tile to the manager's
		// hierarchy.
		ft.transform.parent = manager.transform;
		ft.manager = manager;
		return ft;
	}
	
	
	public void DestroyBoard()
	{
		// Only the tile objects are destroyed. field keeps its references until GenerateBoard
		// replaces the array.
		if (field != null)
		{
			foreach (FiverTile f in field)
			{
				if (f != null)
				{
					Object.Destroy(f.gameObject);
				}
			}
		}
	}
}
