// The start: the location scenes. One builder serves every location name: the camera with its controls, the HUD and
// its windows, the dialogs, the spawners, and under "Sprites" a display image and a layer-8 collider for each object
// file of Locations/<location>/Objects/, plus the treasure and honeystone spawn areas. The sprites lie behind the
// challenges, which MiniGamesManager places at z 20, and behind the spawned pickups.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Both names share one builder, Location, which reads the loaded level name to tell them
		/// apart.
		/// </summary>
		public static readonly string[] LocationNames = { "The Red Carpet", "The Games Hall" };

		static partial void RegisterLocations()
		{
			foreach (string name in LocationNames)
			{
				Add(name, Location);
			}
		}

		/// <summary>The object names of a location: its object files, without the per-language ones.</summary>
		public static string[] ObjectNames(string location)
		{
			string dir = Path.Combine(Resources.Root, "Locations", location, "Objects");
			if (!Directory.Exists(dir)) return new string[0];
			return Directory.GetFiles(dir, "*.xml").Select(Path.GetFileNameWithoutExtension)
				.Where(n => !Enum.GetNames(typeof(Localization.Languages)).Any(l => n.EndsWith("_" + l)))
				.OrderBy(n => n, StringComparer.Ordinal).ToArray();
		}

		/// <summary>
		/// A dimming overlay: a 4x4 texture tinted black at half alpha, centred at (0.5, 0.5, 1).
		/// It starts disabled.
		/// </summary>
		private static GUITexture Dark(string name)
		{
			GameObject go = Make(name);
			go.transform.position = new Vector3(0.5f, 0.5f, 1);
			return Add<GUITexture>(go, t => { t.texture = Tex("dark", 4, 4); t.color = new Color(0, 0, 0, 0.5f); t.enabled = false; });
		}

		/// <summary>A HUD button: a GUITexture at the bottom of the screen with its caption as a child GUIText.</summary>
		private static GUITexture HudButton(string name, float x)
		{
			GameObject go = Make(name);
			go.transform.position = new Vector3(x / 1024f, 8 / 768f, 1);
			go.transform.localScale = Vector3.zero;
			GUITexture texture = Add<GUITexture>(go, t => { t.texture = Tex(name, 64, 64); t.pixelInset = new Rect(0, 0, 64, 64); });
			GameObject caption = Make(name + " Text", go.transform);
			Add<GUIText>(caption, t => { t.font = new Font { name = "calibrib14" }; t.fontStyle = FontStyle.Bold; t.pixelOffset = new Vector2(32, 0); t.anchor = TextAnchor.LowerCenter; });
			return texture;
		}

		/// <summary>A GUIText with its shadow copy as its first child, as HUDMenu reads them.</summary>
		private static GUIText HudText(string name, float x, float y)
		{
			GameObject go = Make(name);
			go.transform.position = new Vector3(x, y, 2);
			GUIText text = Add<GUIText>(go, t => { t.font = new Font { name = "calibrib18" }; t.fontStyle = FontStyle.Bold; });
			GameObject shadow = Make(name + " Shadow", go.transform);
			shadow.transform.position = new Vector3(x + 0.002f, y - 0.002f, 1);
			Add<GUIText>(shadow);
			return text;
		}

		/// <summary>
		/// T picks which spawn component the prefab gets, on layer 9 with a sphere collider of
		/// radius 30. The sparkles emitter is assigned before the optional set runs, so set can
		/// still change it.
		/// </summary>
		private static Spawn SpawnPrefab<T>(string name, Action<Spawn> set = null) where T : Spawn
		{
			return Engine.MakePrefab(() =>
			{
				GameObject go = Make(name);
				go.layer = 9;
				go.transform.position = new Vector3(0, 0, 1);
				Add<SphereCollider>(go, c => c.radius = 30);
				ParticleEmitter sparkles = Add<ParticleEmitter>(go, p => p.maxEnergy = 1);
				return Add<T>(go, s => { s.sparklesEmiter = sparkles; if (set != null) set(s); });
			});
		}

		/// <summary>An area the spawners pick random opaque points in: an EZ GUI sprite with a textured renderer, no collider.</summary>
		private static void SpawnArea(string name, Transform colliders, float x, float y)
		{
			GameObject area = Make(name, colliders);
			area.transform.position = new Vector3(x, y, 55);
			Add<Sprite>(area, s => { s.width = 600; s.height = 200; });
			Add<MeshRenderer>(area).sharedMaterial = new Material { mainTexture = Tex(name, 8, 8) };
		}

		private static void Location()
		{
			// Both location scenes run this builder, so the level name is what chooses the bounds
			// and the object files. Names without an entry fall back to the bounds (512, 512).
			string location = Application.loadedLevelName;
			KeyValuePair<float, float> bounds;
			if (!GameContext.LocationsBounds.TryGetValue(location, out bounds)) bounds = new KeyValuePair<float, float>(512, 512);
			// The camera starts at the left bound in x and at MainCamera's default y of 384.
			Camera camera = MainCamera(bounds.Key);
			GameObject cam = camera.gameObject;
			Add<CameraSetup>(cam);
			Add<CameraBorders>(cam, b =>
			{
				b.footerSize = 90;
				// Each black plane is a prefab: a 1024x768 sprite.
				b.leftBlackPlane = Engine.MakePrefab(() => Add<Sprite>(Make("Left Black Plane"), s => { s.width = 1024; s.height = 768; }));
				b.rightBlackPlane = Engine.MakePrefab(() => Add<Sprite>(Make("Right Black Plane"), s => { s.width = 1024; s.height = 768; }));
			});
			Add<CameraControl>(cam);
			Add<UserControl>(cam, u => { u.freeMoveDistance = 10; u.cameraMinSpeed = 1; u.timeOfEase = 6; });

			Singletons();
			Add<LevelLoader>(Make("LevelLoader"), l => l.lTex = Tex("loading", 256, 64));

			GameObject hud = Make("HUD");
			Add<HUDMenu>(hud, h =>
			{
				h.skin = Skin();
				h.mainMenuButton = HudButton("MainMenuButton", 8);
				h.inventoryButton = HudButton("InventoryButton", 360);
				h.questButton = HudButton("QuestButton", 440);
				// Only the map, treasure and honeystone buttons get a FooterButton with enabled
				// and locked textures. The main menu, inventory and quest buttons stay plain.
				h.mapButton = Add<FooterButton>(HudButton("MapButton", 520).gameObject, f => { f.enabledTexture = Tex("map", 64, 64); f.disabledTexture = Tex("mapLocked", 64, 64); });
				h.treasureButton = Add<FooterButton>(HudButton("TreasureButton", 800).gameObject, f => { f.enabledTexture = Tex("treasures", 64, 64); f.disabledTexture = Tex("treasuresLocked", 64, 64); });
				h.honeystonesButton = Add<FooterButton>(HudButton("HoneystonesButton", 940).gameObject, f => { f.enabledTexture = Tex("honeystones", 64, 64); f.disabledTexture = Tex("honeystonesLocked", 64, 64); });
				h.locationName = HudText("LocationName", 0.02f, 0.98f);
				h.playerRank = HudText("PlayerRank", 0.02f, 0.94f);
			});
			Add<InventoryGUI>(Make("InventoryGUI"), g => { g.skin = Skin(); g.darkTexture = Dark("InventoryDark"); });
			Add<QuestsGUI>(Make("QuestsGUI"), g => { g.skin = Skin(); g.activeTask = Tex("activeTask", 16, 16); g.doneTask = Tex("doneTask", 16, 16); g.darkTexture = Dark("QuestsDark"); });
			Add<TreasuresGUI>(Make("TreasuresGUI"), g => { g.skin = Skin(); g.placeHolder = Tex("placeHolder", 64, 64); g.darkTexture = Dark("TreasuresDark"); });
			Add<HoneystonesGUI>(Make("HoneystonesGUI"), g =>
			{
				g.skin = Skin();
				g.petBear = Tex("petBear", 128, 128);
				g.tube = Tex("tube", 40, 200);
				g.bar = Tex("bar", 30, 190);
				g.reflection = Tex("reflection", 40, 200);
				g.tubeBottom = Tex("tubeBottom", 40, 20);
				g.darkTexture = Dark("HoneystonesDark");
			});
			Add<MapGUI>(Make("MapGUI"), g =>
			{
				g.mapTexture = Dark("Map");
				g.mapTexture.color = Color.gray;
				g.darkMapTexture = Dark("MapDark");
			});
			Add<ShopGUI>(Make("ShopGUI"), g => { g.skin = Skin(); g.darkTexture = Dark("ShopDark"); });
			Add<ContextMenu>(Make("ContextMenu"), m => { m.skin = Skin(); m.windowWidth = 260; m.windowBorderSize = 10; m.leftArrow = Tex("leftArrow", 16, 16); m.rightArrow = Tex("rightArrow", 16, 16); });
			Add<DialogWindow>(Make("DialogWindow"), d => { d.skin = Skin(); d.windowWidth = 700; d.dialogWidth = 480; d.topDialogOffset = 20; d.frame = Tex("frame", 160, 160); d.dTex = Tex("dTex", 16, 16); });
			GameObject voice = Make("VoiceoverManager");
			// The voiceover source is an AudioSource added to the manager's own object.
			Add<VoiceoverManager>(voice, v => v.audioSource = Add<AudioSource>(voice));
			InterfaceSounds();
			Add<TreasureSpawner>(Make("TreasureSpawner"), s => { s.spawn = true; s.spawnedObject = SpawnPrefab<TreasureSpawn>("TreasureSpawn"); });
			Add<HoneystoneSpawner>(Make("HoneystoneSpawner"), s => { s.spawn = true; s.spawnedObject = SpawnPrefab<HoneystoneSpawn>("HoneystoneSpawn"); });

			GameObject sprites = Make("Sprites");
			GameObject colliders = Make("Colliders", sprites.transform);
			string[] objects = ObjectNames(location);
			// Spreads the objects evenly from 400 left of the left bound to 400 right of the right
			// bound. With bounds (512, 1512) and 6 objects, step = 1800 / 5 = 360, giving x = 112,
			// 472 and so on up to 1912. A single object gets step 0 and sits at Key - 400, and no
			// objects skips the loop.
			float step = objects.Length > 1 ? (bounds.Value - bounds.Key + 800) / (objects.Length - 1) : 0;
			for (int i = 0; i < objects.Length; i++)
			{
				var position = new Vector3(bounds.Key - 400 + i * step, 420, 50);
				GameObject image = Make("DisplayImage " + objects[i], sprites.transform);
				image.transform.position = position;
				image.transform.localScale = new Vector3(160, 160, 1);
				Add<MeshRenderer>(image).sharedMaterial = new Material { mainTexture = Tex(objects[i]) };
				// The collider copy takes the same position and scale, on layer 8, with the " (1)"
				// suffix in its name. Its renderer gets a new material and texture of its own, not
				// the display image's.
				GameObject collider = Make("Collider " + objects[i] + " (1)", colliders.transform);
				collider.layer = 8;
				collider.transform.position = position;
				collider.transform.localScale = new Vector3(160, 160, 1);
				Add<MeshRenderer>(collider).sharedMaterial = new Material { mainTexture = Tex(objects[i]) };
				Add<MeshCollider>(collider);
			}
			// Both spawn areas share one centre: the middle of the bounds, at y 250.
			SpawnArea("Treasures", colliders.transform, (bounds.Key + bounds.Value) / 2, 250);
			SpawnArea("Honeystones", colliders.transform, (bounds.Key + bounds.Value) / 2, 250);
		}
	}
}
