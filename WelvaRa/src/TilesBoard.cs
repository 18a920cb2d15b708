/*
 * Builds and checks the sliding-free swap puzzle. PlaceTiles cuts a picture loaded from Resources
 * into countX by countY textured quads and numbers them in row-major order. Randomize shuffles
 * them with SwapTiles, and CheckTheBoard reports whether the numbers are back in order. Init must
 * run first, because PlaceTiles reads the material and picture number it stores.
 */
using UnityEngine;
[System.Serializable]
public class TilesBoard
{
	private Material tileMaterial;
	private int pictureNumber;
	
	public int countX = 5;
	public int countY = 5;
	
	public void Init(Material tileMaterial, int pictureNumber)
	{
		this.tileMaterial = tileMaterial;
		this.pictureNumber = pictureNumber;
	}
	
	/// <summary>
	/// Exchanges the world positions, the matrix slots named by each tile's x and y fields, and
	/// those fields.
	/// </summary>
	public void SwapTiles(Tile[,] tileMatrix, Tile tile1, Tile tile2)
	{
		
		Vector3 temp = tile1._transform.position;
		tile1._transform.position = tile2._transform.position;
		tile2._transform.position = temp;
		
		// The matrix slots come from the fields, not the arguments, so the fields must match each
		// tile's matrix position.
		Tile tempTile = tileMatrix[tile1.y, tile1.x];
		
		tileMatrix[tile1.y, tile1.x] = tileMatrix[tile2.y, tile2.x];
		tileMatrix[tile2.y, tile2.x] = tempTile;
		
		int tempX = tile1.x, tempY = tile1.y;
		tile1.x = tile2.x;
		tile1.y = tile2.y;
		tile2.x = tempX;
		tile2.y = tempY;
		
	}
	
	/// <summary>
	/// Makes one swap per cell with a random cell, possibly itself, for 25 swaps on a 5x5 board.
	/// The result can still be solved.
	/// </summary>
	public void Randomize(Tile[,] board)
	{
		for (int y = 0; y < countY; ++y)
		{
			for (int x = 0; x < countX; ++x)
			{
				int xs = Random.Range(0, countX);
				int ys = Random.Range(0, countY);

				SwapTiles(board, board[y, x], board[ys, xs]);
			}
		}
	}
	
	/// <summary>
	/// Solved means numbers 0, 1, 2, … in row-major order. The method returns at the first cell out
	/// of place.
	/// </summary>
	public bool CheckTheBoard(Tile[,] board)
	{
		int i = 0;
		for (int y = 0; y < countY; ++y)
		{
			for (int x = 0; x < countX; ++x)
			{
				if(board[y, x].number != i++)
				{
					return false;
				}
			}
		}
		
		Debug.Log("Win1");
		
		return true;
	}
	
	/// <summary>
	/// Builds a quad of the given size centered on its origin and places it one unit toward -z from
	/// the requested position. The "tile" tag is what TilesManager's raycast filters on.
	/// </summary>
	public GameObject CreateTile(Vector3 position, float width, float height, Vector2[] uvs, string name)
	{
		GameObject obj = new GameObject(name);
		
		Mesh mesh = new Mesh();
		int[] triangles = new int[6];
		Vector3[] vertices = new Vector3[4];
	
		triangles[0]=2;
		triangles[1]=3;
		triangles[2]=0;

		triangles[3]=3;
		triangles[4]=1;
		triangles[5]=0;
		
		vertices[0]=new Vector3(-width/2,-height/2,0);
		vertices[1]=new Vector3(width/2,-height/2,0);
		vertices[2]=new Vector3(-width/2,height/2,0);
		vertices[3]=new Vector3(width/2,height/2,0);

		mesh.name = name + "_mesh";
		mesh.vertices=vertices;
		mesh.triangles=triangles;
		mesh.uv = uvs;
		mesh.RecalculateNormals();

	    obj.AddComponent<MeshFilter>().mesh=mesh;
		
		obj.AddComponent<MeshRenderer>();
		obj.renderer.sharedMaterial = tileMaterial;
		
		obj.transform.position = position-Vector3.forward;
		
		obj.tag = "tile";
		
		return obj;
	}
	
	public Tile[,] PlaceTiles(Vector2 adjust, GameObject parent)
	{
		Tile[,] tilesMatrix = new Tile[countY,countX];
		
		int widthPlane = 500;
		int heightPlane = 400;
		
		int iter = 0;
		
		string resPath = "MiniGames/Tiles/Textures/puzzle_"+pictureNumber;
		
		Texture2D puzzleTexture = Resources.Load(resPath,typeof(Texture2D)) as Texture2D;
		
		// Returns null so the caller can stop. TilesManager checks for this.
		if(puzzleTexture == null)
		{
			Debug.LogError("No picture for tiles minigame with such number in resources folder");
			
			return null;
		}
		puzzleTexture.wrapMode = TextureWrapMode.Clamp;
		tileMaterial.mainTexture = puzzleTexture;
		
		for (int y = 0; y < countY; ++y)
		{
		 	for (int x = 0; x < countX; ++x)
			{
				Vector2[] uvs = new Vector2[4];
				
				
				// With the defaults, cells are 100 by 80 units. Their UV size is 100/512 ≈ 0.195
				// wide and 80/512 = 0.15625 high, as fractions of 512.
				int sizeX = widthPlane/countX;
				int sizeY = heightPlane/countY;
				float removeTexX = sizeX/512f;
				float removeTexY = sizeY/512f;
				
				// Row 0 takes the top of the texture. Cell (x=1, y=0) covers u 0.195–0.391 and v
				// 0.844–1.
				uvs[0]=new Vector2(x*removeTexX,1-(y+1)*removeTexY);
				uvs[1]=new Vector2(x*removeTexX+removeTexX,1-(y+1)*removeTexY);
				uvs[2]=new Vector2(x*removeTexX,1-(y+1)*removeTexY+removeTexY);
				uvs[3]=new Vector2(x*removeTexX+removeTexX,1-(y+1)*removeTexY+removeTexY);
				
				// The (100 - size)/2 terms are zero at the default 100 by 80 size. Cell (x=1, y=2)
				// lands at (100 + adjust.x, -160 + adjust.y).
				GameObject tileObj = CreateTile(new Vector3(x*sizeX+adjust.x-(100-sizeX)/2, -y*sizeY+adjust.y+(80-sizeY)/2, 0), 
				sizeX, sizeY, uvs, "tile_"+y+"-"+x);
				
				BoxCollider bc = tileObj.AddComponent<BoxCollider>();
				bc.isTrigger = true;
				Tile tile = tileObj.AddComponent<Tile>();
				tile._transform.parent = parent.transform;
				tile._transform.localPosition = new Vector3(tile._transform.localPosition.x,
					tile._transform.localPosition.y,-1);
				// The row-major index is the tile's solved position, which CheckTheBoard compares
				// against.
				tile.number = iter;
				tile.x = x;
				tile.y = y;
				tilesMatrix[y,x] = tile;
				iter++;
			}
		}
		return tilesMatrix;
	}
	
	/// <summary>
	/// Sets alpha only on the vertex colors the mesh already has. A mesh with no color array stays
	/// unchanged.
	/// </summary>
	public void ChangeOpacity(Mesh mesh, float alpha)
	{
		Color[] colors = mesh.colors;
		
		for (int i = 0; i < colors.Length; ++i)
		{
			colors[i].a = alpha;
		}
		
		mesh.colors = colors;
	}
}
