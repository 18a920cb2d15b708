// The start: the scene "Match 3". The same game stands in the code as two boards: PlayingField (IMGUI, the default)
// and GridView (EZ GUI chips, with --match3 grid).
using System;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// PlayingField takes all eight cell types as tiles, in this order. The grid board only
		/// makes chips for the first five.
		/// </summary>
		private static readonly string[] cellTypes = { "Donkey", "Gun", "Nuggets", "Snake", "Tools", "Wagon", "Washer", "WC" };

		static partial void RegisterMatch3(bool match3Grid)
		{
			Add("Match 3", () =>
			{
				Add<CameraSetupMinigame>(MainCamera().gameObject);
				Singletons();
				InterfaceSounds();
				// The match3Grid flag passed down from Game.Start chooses which board is built.
				if (match3Grid) GridBoard();
				else Add<PlayingField>(Make("PlayingField"), FillPlayingField);
				Add<ScoreManager>(Make("ScoreManager"), s => s.skin = Skin());
				GameObject exit = Make("ExitMatch3");
				// The exit button is 100x50 with a box collider of the same size, centred at (960,
				// 40).
				exit.transform.position = new Vector3(960, 40, 0);
				Add<UIButton>(exit, b => { b.width = 100; b.height = 50; });
				Add<BoxCollider>(exit, c => c.size = new Vector3(100, 50, 1));
				Add<ExitMatch3>(exit);
			});
		}

		/// <summary>A sprite sheet drawn by GUIAnimation.</summary>
		private static GameObject SpriteSheet(string name, int columns, int rows)
		{
			return Prefab(name, go => Add<GUIAnimation>(go, a =>
			{
				a.texture = Tex(name, columns * 64, rows * 64);
				a.columns = columns;
				a.rows = rows;
				a.totalCount = columns * rows;
				a.framesPerSecond = 12;
			}));
		}

		private static void FillPlayingField(PlayingField field)
		{
			field.skin = Skin();
			field.playingField = Tex("playingField", 676, 676);
			// The rect matches the 676x676 size of the playingField texture.
			field.playingFieldPosition = new Rect(20, 46, 676, 676);
			field.tiles = Array.ConvertAll(cellTypes, t => (Texture)Tex(t, 80, 80));
			field.emptyTile = Tex("emptyTile", 80, 80);
			field.border = Tex("border", 80, 80);
			field.boom = SpriteSheet("boom", 4, 4);
			field.candleFlame = SpriteSheet("candleFlame", 4, 1);
			field.candleFlamePos = new Vector2(830, 190);
			field.candleLight = Tex("candleLight", 200, 300);
			field.candleLightPos = new Rect(760, 100, 200, 300);
			field.candle = Tex("candle", 40, 200);
			field.candlePos = new Rect(840, 250, 40, 200);
			field.lamp = Tex("lamp", 200, 120);
			field.lampPos = new Rect(760, 440, 200, 120);
			field.lightOne = Tex("lightOne", 120, 120);
			field.lightOnePos = new Rect(750, 150, 120, 120);
			field.lightTwo = Tex("lightTwo", 120, 120);
			field.lightTwoPos = new Rect(850, 150, 120, 120);
		}

		private static void GridBoard()
		{
			// The controller's 8x8 grid matches the GridView below.
			Match3Controller controller = Add<Match3Controller>(Make("Match3Controller"), c => { c.columns = 8; c.rows = 8; });
			GameObject board = Make("GridView");
			board.transform.position = new Vector3(300, 384, 0);
			Add<GridView>(board, g =>
			{
				// 560 spread over 8 columns gives 70 per cell, the size every chip and its
				// collider are built with.
				g.width = 560;
				g.height = 560;
				g.match3Controller = controller;
				g.timeToFall = 0.5f;
				g.timeToSwap = 0.3f;
				g.timeToApearStones = 0.3f;
				g.timeToDisapearStones = 0.3f;
				g.donkeyPrefab = Chip("Donkey");
				g.gunPrefab = Chip("Gun");
				g.nuggetsPrefab = Chip("Nuggets");
				g.snakePrefab = Chip("Snake");
				g.toolsPrefab = Chip("Tools");
				// The empty prefab carries only a Match3BaseItem, with no collider or effects.
				g.emptyPrefab = Prefab("Empty", go => Add<Match3BaseItem>(go));
			});
			Func<string, GameObject> light = n =>
			{
				GameObject go = Make(n);
				Add<MeshRenderer>(go);
				return go;
			};
			Add<GoldRush>(Make("GoldRush"), r =>
			{
				r.skin = Skin();
				r.lightOne = light("LightOne");
				r.lightTwo = light("LightTwo");
				r.candle = Make("Candle");
				// The flame sits 120 units above the candle.
				r.candle.transform.position = new Vector3(860, 400, 0);
				r.candleFlame = Make("CandleFlame");
				r.candleFlame.transform.position = new Vector3(860, 520, 0);
			});
		}

		/// <summary>A chip: a button of one cell, its selection bubble and its explosion sprite.</summary>
		private static GameObject Chip(string type)
		{
			// The "Select" child is handed over as the selection effect with no components. "Boom"
			// gets a 70x70 sprite and serves as the delete effect.
			return Prefab(type, go =>
			{
				Add<BoxCollider>(go, c => c.size = new Vector3(70, 70, 1));
				GameObject select = Make("Select", go.transform);
				GameObject delete = Make("Boom", go.transform);
				Add<Sprite>(delete, s => { s.width = 70; s.height = 70; });
				Add<Match3Item>(go, m => { m.width = 70; m.height = 70; m.selectEffect = select; m.deleteEffect = delete; });
			});
		}
	}
}
