/*
 * Runs the slot machine's rules: Initialize builds one template tile per cell of a 4-column
 * texture atlas and reads the XML payout table. Generate charges the bet for every enabled line,
 * fills a 5x5 grid with random clones of the templates, then plants a run of one symbol on some
 * enabled lines. AnalyzeSpin walks each enabled line from the first column, pays the table amount
 * times the bet for runs of three or more, and updates gold, the player and the manager's static
 * totals. The manager calls Generate and then AnalyzeSpin on each spin, and the lineWins indices
 * follow LineButton.GetAllEnabled's order.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

[Serializable]
public class PirateSlots
{
	[HideInInspector]
	public Material tileMaterial;

	public TextAsset payoutTable;
	public payouts payouts;
	private SlotsManager manager;
	[HideInInspector]
	public SlotTile[,] tilesArray = new SlotTile[5,5];
	[HideInInspector]
	public List<SlotTile> tiles = new List<SlotTile>();
	public Vector2 adj = new Vector2(325,-165);
	public Vector2 scale = new Vector2(159,100);
	public int numberOfObjects = 12;
	public float lineWinChance = 0.9f;
	public float fiveInLineChance = 0.5f;
	public int thisBet = 8;
	public int myGold = 100000;
	public int[] bets = new int[3] {1, 3, 5};
	
	public int lastWin;
	
	public void Initialize(SlotsManager sender)
	{
		manager = sender;
		for(int i = 0; i < numberOfObjects; i++)
		{
			// Walks atlas cells column first: i=5 gives cell (1,1) and id 6. With 12 objects the
			// cells fill columns 0 to 3 of rows 0 to 2.
			SlotTile tile = CreateTile(i%4, i/4);
			tile._transform.parent =  sender.transform;
			tiles.Add(tile);
			
		}
		
		payouts = ReadPayoutTable();
		
		thisBet = bets[0];
		
		if(GameContext.Player != null)
		{
			myGold = GameContext.Player.GoldCoins;
		}
	}

	public payouts ReadPayoutTable()
	{
		XmlSerializer serializer = new XmlSerializer(typeof(payouts));
	    // The TextAsset bytes must be XML whose root maps to payouts, with payout elements beneath
	    // it.
	    TextReader textReader = new StreamReader(new MemoryStream(payoutTable.bytes));
	    payouts paytab;
	    paytab = (payouts)serializer.Deserialize(textReader);
	    textReader.Close();
	
	    return paytab;
	}

	public void Generate()
	{
		// The stake is the bet times the number of enabled lines, so a bet of 3 on 4 lines costs
		// 12.
		myGold -= thisBet*LineButton.CountEnabled();
		
		if(GameContext.Player != null)
		{
			GameContext.Player.RemoveGold(thisBet*LineButton.CountEnabled());
		}
		
		manager.RefreshStats();
		
		// Removes the clones from the previous spin. On the first call every cell is still null.
		foreach(SlotTile t in tilesArray)
		{
			if(t != null)
				GameObject.Destroy(t.gameObject);
		}
		
		LineButton[] lineBtns = LineButton.GetAllEnabled();
		
		for(int i = 0; i < 5; i++)
		{
			for(int j = 0; j < 5; j++)
			{
		    	// With the default adj and scale, cell [0,0] sits at (-325, -265) and cell [4,4]
		    	// at (311, 135).
		    	tilesArray[i,j] = GameObject.Instantiate( 
					tiles[UnityEngine.Random.Range(0,tiles.Count)],
					new Vector3(j*scale.x-adj.x,(i-1)*scale.y+adj.y,10),
					Quaternion.identity) as SlotTile;
				tilesArray[i,j].defaultPosition = tilesArray[i,j]._transform.position;
				tilesArray[i,j]._transform.parent = manager.transform;
			}
				
		}
		
		for(int i = 0; i < lineBtns.Length; i++)
		{
			// Each enabled line independently gets a forced run with probability lineWinChance.
			if(UnityEngine.Random.value < lineWinChance)
			{
				int imageId = UnityEngine.Random.Range(0,tiles.Count);
				// The run starts at 3, and each of two further draws adds one with probability
				// fiveInLineChance. At 0.5 it has length 3, 4 or 5 with chances 0.25, 0.5 and
				// 0.25.
				int winnerSerie = 3;
				for(int m = winnerSerie; m < 5; m++)
				{
					if(UnityEngine.Random.value < fiveInLineChance)
						winnerSerie++;
				}
				
				// column is the second (horizontal) index here; lineScheme gives the first index at
				// each of the five positions.
				for(int column = 0; column < 5; column++)
				{
					if(column < winnerSerie)
					{
						// Keeps the cell's recorded position so the replacement lands exactly
						// where the random tile was. A later line that shares a cell overwrites
						// it, which can shorten an earlier line's run.
						Vector3 def = tilesArray[lineBtns[i].lineScheme[column],column].defaultPosition;
						if(tilesArray[lineBtns[i].lineScheme[column],column] != null)
							GameObject.Destroy(tilesArray[lineBtns[i].lineScheme[column],column].gameObject);
					   	tilesArray[lineBtns[i].lineScheme[column],column] = GameObject.Instantiate( 
							tiles[imageId],def,Quaternion.identity) as SlotTile;
						
						tilesArray[lineBtns[i].lineScheme[column],column].defaultPosition = def;
						tilesArray[lineBtns[i].lineScheme[column],column]._transform.parent = manager.transform;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns per-line results in the order of GetAllEnabled. A line's count is the length of the
	/// matching run starting at column 0.
	/// </summary>
	public SpinResult AnalyzeSpin()
	{
		LineButton[] lineBtns = LineButton.GetAllEnabled();
		
		SpinResult result = new SpinResult();
		
		int[] checkLineResults = new int[lineBtns.Length];
		int[] imageIdsArray = new int[lineBtns.Length];
		result.lineWins = new bool[lineBtns.Length];
		
		for(int i = 0; i < lineBtns.Length; i++)
		{
		
			int imageId = tilesArray[lineBtns[i].lineScheme[0],0].id;
			
			for(int column = 0; column < 5; column++)
			{
				imageIdsArray[i] = imageId;
				// The count stops at the first mismatch, so it ranges from 1 to 5 and only leading
				// runs count.
				if(tilesArray[lineBtns[i].lineScheme[column],column].id == imageId)
				{
					checkLineResults[i]++;
				}
				else
					break;
				
			}
		}
		
		int wincombination = 0;
		
		lastWin = 0;
		
		for(int l = 0; l < checkLineResults.Length; l++)
		{
			if(checkLineResults[l] >= 3)
			{
			 result.lineWins[l] = true;
			 
			 foreach(Payout payout in payouts.payout)
			 {
				// Pays only entries whose symbol and exact run length both match. If several
				// entries match, their amounts are summed.
				if(payout.imageId == imageIdsArray[l]
					&& payout.amountSymbols == checkLineResults[l])
					wincombination += payout.amount*thisBet; 

			 }
			}
			lastWin += wincombination;
			wincombination = 0;
			
		}
		
		myGold += lastWin;
		
		if(GameContext.Player != null)
		{
			GameContext.Player.AddGold(lastWin);
		}
		result.lastWin = lastWin;
		result.myGold = myGold;
		result.thisBet = thisBet;
		
		// Adds to process-wide statistics kept as static properties on SlotsManager.
		SlotsManager.TotalLost += thisBet*LineButton.CountEnabled();
		SlotsManager.TotalWin += lastWin;
		
		return result;
	}
	
	/// <summary>
	/// Builds a 128-unit quad textured from one cell of a 4x4 atlas, where each cell spans 0.25 in
	/// UV. Cell (1,2) maps u 0.25–0.5 and v 0.25–0.5 and gets id 10. Ids start at 1.
	/// </summary>
	public SlotTile CreateTile(int atlasX, int atlasY)
	{
		GameObject obj = new GameObject("Tile");
		
		Mesh mesh = new Mesh();
		int[] triangles = new int[6];
		Vector3[] vertices = new Vector3[4];
		Vector2[] uv = new Vector2[vertices.Length];
		
		// Two triangles over corners 0 bottom-left, 1 bottom-right, 2 top-left and 3 top-right.
		triangles[0]=2;
		triangles[1]=3;
		triangles[2]=0;

		triangles[3]=3;
		triangles[4]=1;
		triangles[5]=0;
		
		vertices[0]=new Vector3(-64,-64,0);
		vertices[1]=new Vector3(64,-64,0);
		vertices[2]=new Vector3(-64,64,0);
		vertices[3]=new Vector3(64,64,0);

		uv[0] = new Vector2(atlasX*0.25f,1-(atlasY*0.25f)-0.25f);
		uv[1] = new Vector2(atlasX*0.25f+0.25f,1-(atlasY*0.25f)-0.25f);
		uv[2] = new Vector2(atlasX*0.25f,1-(atlasY*0.25f));
		uv[3] = new Vector2(atlasX*0.25f+0.25f,1-(atlasY*0.25f));
		
		mesh.name="tile_mesh";
		mesh.vertices=vertices;
		mesh.triangles=triangles;
		mesh.uv = uv;
		mesh.RecalculateNormals();

	    obj.AddComponent<MeshFilter>().mesh=mesh;
		
		obj.AddComponent<MeshRenderer>().material = tileMaterial;
			
		Transform t = obj.transform;
		// Parks the template outside the visible board.
		t.position = new Vector3(1000,1000);
		
		SlotTile tile = obj.AddComponent<SlotTile>();
		
		tile.id = (atlasY*4+atlasX)+1;
		return tile;
	}
}

[Serializable]
public class SpinResult
{
	public int myGold;
	public int thisBet;
	public int lastWin;
	public bool[] lineWins;
}

[Serializable]
public class Payout
{
    public Int32 imageId;
    public Int32 amountSymbols;
    public Int32 amount;
}

[Serializable]
public class payouts
{
    /// <summary>
    /// Maps each payout element directly under the root into the array, with no wrapping element.
    /// </summary>
    [XmlElement("payout")]
    public Payout[] payout;
}
