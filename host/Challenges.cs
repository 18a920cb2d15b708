// The start: the challenge prefabs that MiniGamesManager.PlayChallenge opens, each with what its manager looks up,
// and the ChallengeWin fireworks they run on a win. A challenge is placed at the camera's x (1 unit a pixel).
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static partial class Scenes
	{
		static partial void FillMiniGamesManager(MiniGamesManager manager)
		{
			ChallengeWin fireworks = Prefab("ChallengeWin", go => Add<ChallengeWin>(go, w => w.fireworks = Prefab("Fireworks", f => { })))
				.GetComponent<ChallengeWin>();
			string[] puzzles = { "PuzzlePirate", "PuzzleIntro", "PuzzleBernadette", "PuzzlePlant", "PuzzleMentor", "PuzzleClock", "PuzzlePackage", "PuzzleMcDorkle" };
			manager.puzzleChallenge = puzzles.Select(n => Prefab(n, go => Puzzle(go, fireworks))).ToArray();
			manager.memoryChallenge = Prefab("Memory", go => Memory(go, fireworks));
			string[] tiles = { "TilesFauna", "TilesBearSoldier", "TilesIncindio" };
			manager.tilesChallenge = tiles.Select((n, i) => Prefab(n, go => Tiles(go, fireworks, i + 1))).ToArray();
			manager.fiverChallenge = new[] { Prefab("Fiver4x4", go => Fiver(go, fireworks, 4)), Prefab("Fiver6x6", go => Fiver(go, fireworks, 6)) };
			// Tile.Select loads it and gives it the tile's mesh; Deselect stops its emitter.
			Engine.Prefabs["MiniGames/Tiles/Prefabs/Highlight"] = Prefab("Highlight", go => { Add<MeshFilter>(go); Add<ParticleEmitter>(go); });
		}

		/// <summary>A child plane (a renderer with the unit quad) at a local point, of the given size.</summary>
		private static GameObject Plane(string name, GameObject parent, float x, float y, float z, float width, float height)
		{
			GameObject go = Make(name, parent.transform);
			go.transform.localPosition = new Vector3(x, y, z);
			go.transform.localScale = new Vector3(width, height, 1);
			Add<MeshRenderer>(go);
			return go;
		}

		/// <summary>FiverBoard builds the tiles; its defaults are the 6x6 board.</summary>
		private static void Fiver(GameObject go, ChallengeWin fireworks, int count)
		{
			float side = count * 38 + 100;
			Plane("FiverBackground", go, 0, -30, 1, side, side + 60);
			GameObject reset = Plane("ResetButton", go, 0, -25 - side / 2, 0, 80, 30);
			Add<BoxCollider>(reset);
			Add<ResetFiver>(reset, r => r.board = go);
			Add<FiverManager>(go, m =>
			{
				m.fireworks = fireworks;
				m.tileMaterialWhite = new Material { name = "FiverWhite" };
				m.tileMaterialBlack = new Material { name = "FiverBlack" };
				m.board = new FiverBoard();
				m.board.countX = m.board.countY = count;
			});
		}

		/// <summary>TilesBoard cuts the picture MiniGames/Tiles/Textures/puzzle_N into 5x5 tiles of 100x80 around the centre.</summary>
		private static void Tiles(GameObject go, ChallengeWin fireworks, int picture)
		{
			Plane("TilesBackground", go, 0, 35, 1, 560, 540);
			Add<TilesManager>(go, m =>
			{
				m.fireworks = fireworks;
				m.tileMaterial = new Material { name = "Tiles" };
				m.pictureNumber = picture;
				m.tilesBoard = new TilesBoard();
				m.boardAdjust = new Vector2(-200, 160);
			});
		}

		/// <summary>Four pieces at home on the left; they are scattered on the right (randomizeRect: x from the centre, y in the world).</summary>
		private static void Puzzle(GameObject go, ChallengeWin fireworks)
		{
			Plane("PuzzleBackground", go, 0, 0, 1, 760, 440);
			for (int i = 0; i < 4; i++)
			{
				GameObject piece = Plane("Piece" + i, go, -240 + i % 2 * 120, 60 - i / 2 * 120, 0, 120, 120);
				piece.tag = "tile";
				Add<BoxCollider>(piece);
			}
			Add<PuzzleManager>(go, m => { m.fireworks = fireworks; m.randomizeRect = new Rect(60, 244, 220, 280); });
		}

		/// <summary>Six flowers in two rows; each renderer is the lit flower.</summary>
		private static void Memory(GameObject go, ChallengeWin fireworks)
		{
			Plane("MemoryBackground", go, 0, 0, 1, 600, 400);
			for (int i = 0; i < 6; i++)
			{
				GameObject flower = Plane("Flower" + (i + 1), go, -160 + i % 3 * 160, 80 - i / 3 * 160, 0, 120, 120);
				Add<BoxCollider>(flower);
				Add<FlowerTile>(flower, f => f.number = i);
			}
			Add<MemoryManager>(go, m => m.fireworks = fireworks);
		}
	}
}
