// The start: what Unity's scene and prefab files would hold. For each scene the game loads, a builder makes the
// named objects with the game's components and the inspector values the code needs; the prefabs likewise.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Every skin from Skin carries one custom style for each of these names, in this order.
		/// </summary>
		private static readonly string[] styleNames =
		{
			"boldBlackText", "boldLabelText", "boldText", "creditsBoldText", "creditsText", "deleteButton", "dialogTitle", "dialogWindow",
			"disabledButton", "glowBox", "honeystoneText", "invetoryItem", "italicText", "match3score", "menuButton", "normalQTTitle",
			"normalText", "okButton", "playButton", "popup", "questList", "questListCompl", "questListComplSelected", "questListSelected",
			"selectedActive", "selectedDone", "smallText", "tasksActive", "tasksDone", "transparentBox", "treasureBox", "veryBoldText"
		};

		/// <summary>The scenes in build order.</summary>
		public static void Register(bool match3Grid)
		{
			// "Loading" is added first; Game.Start loads it by name right after registering.
			Add("Loading", Loading);
			Add("Splash", Splash);
			Add("MainMenu", MainMenu);
			RegisterLocations();
			RegisterMatch3(match3Grid);
			RegisterSlots();
			RegisterBeechinko();
		}

		private static void Add(string name, Action build)
		{
			Engine.Scenes.Add(new System.Collections.Generic.KeyValuePair<string, Action>(name, build));
		}

		static partial void RegisterLocations();

		static partial void RegisterMatch3(bool match3Grid);

		static partial void RegisterSlots();

		static partial void RegisterBeechinko();

		#region Helpers

		/// <summary>
		/// SetParent with false keeps the child's local values relative to the parent. Callers that
		/// need a world position, such as HudText, set it after this.
		/// </summary>
		public static GameObject Make(string name, Transform parent = null)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
		{
			// The setter runs right after AddComponent and before returning, so it can read what
			// the component already holds. The Instructions button relies on this when it reads
			// guiTexture.
			T component = go.AddComponent<T>();
			if (set != null) set(component);
			return component;
		}

		/// <summary>A blank texture of the given size, as an inspector slot would hold.</summary>
		public static Texture2D Tex(string name, int width = 32, int height = 32)
		{
			// In this engine a new Texture2D is filled with white pixels.
			return new Texture2D(width, height) { name = name };
		}

		/// <summary>A skin with every style name the game asks for.</summary>
		public static GUISkin Skin()
		{
			// A new skin and new styles are made on each call, so no two components share a skin.
			var skin = new GUISkin { name = "Skin" };
			skin.customStyles = styleNames.Select(n => new GUIStyle { name = n }).ToArray();
			return skin;
		}

		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			// build receives the object only after Make has named it, and the prefab is whatever
			// the factory returns.
			return Engine.MakePrefab(() =>
			{
				GameObject go = Make(name);
				build(go);
				return go;
			});
		}

		/// <summary>An orthographic main camera, 1 unit a pixel, looking down +z.</summary>
		public static Camera MainCamera(float x = 512, float y = 384)
		{
			GameObject go = Make("Main Camera");
			go.tag = "MainCamera";
			// z -10 puts the camera in front of everything at z 0 and beyond. A half height of 384
			// makes the view 768 units tall, so the default (512, 384) frames a 1024x768 layout
			// one unit to a pixel.
			go.transform.position = new Vector3(x, y, -10);
			return Add<Camera>(go, c => c.orthographicSize = 384);
		}

		/// <summary>The interface sounds a scene plays through four channels.</summary>
		public static InterfaceSoundManager InterfaceSounds()
		{
			GameObject sounds = Make("InterfaceSoundManager");
			Add<MultiChannelAudioSource>(sounds, m => m.maxAudioSouresCount = 4);
			return Add<InterfaceSoundManager>(sounds);
		}

		public static SingletonManager Singletons()
		{
			return Add<SingletonManager>(Make("SingletonManager"), s =>
			{
				s.popupManager = Prefab("PopupManager", go =>
				{
					PopupManager manager = Add<PopupManager>(go);
					// Each popup gets its own skin, a 20x12 arrow texture and an xPos taken from
					// the argument.
					Func<string, float, Popup> popup = (n, x) => Add<Popup>(Make(n, go.transform), p => { p.skin = Skin(); p.arrow = Tex("arrow", 20, 12); p.xPos = x; });
					manager.questPopup = popup("QuestPopup", 300);
					manager.mapPopup = popup("MapPopup", 420);
					manager.inventaryPopup = popup("InventoryPopup", 540);
					manager.treasuresPopup = popup("TreasuresPopup", 820);
					manager.honeystonesPopup = popup("HoneystonesPopup", 960);
				});
				s.cutScenePlayer = Prefab("CutScene", go =>
				{
					AudioSource source = Add<AudioSource>(go);
					Add<CutScene>(go, c => { c.audioSource = source; c.skin = Skin(); c.background = Tex("cutSceneBackground", 740, 400); });
				});
				s.msgManager = Prefab("MessageManager", go => Add<MessageManager>(go, m =>
				{
					m.skin = Skin();
					// The same dimming look as the Dark overlays in the location scenes, but left
					// enabled.
					m.darkTexture = Prefab("DarkTexture", d =>
					{
						d.transform.localScale = new Vector3(1, 1, 1);
						d.transform.position = new Vector3(0.5f, 0.5f, 1);
						Add<GUITexture>(d, t => { t.texture = Tex("dark", 4, 4); t.color = new Color(0, 0, 0, 0.5f); });
					});
				}));
				s.miniGamesManager = Prefab("MiniGamesManager", MiniGamesManager);
				s.musicManager = Prefab("MusicManager", go => { Add<AudioSource>(go); Add<MusicManager>(go); });
				s.saver = Prefab("Saver", go => Add<Saver>(go));
				s.fadeToBlack = Prefab("FadeToBlack", go => Add<FadeToBlack>(go));
				s.storeManager = Prefab("StoreManager", go => Add<StoreManager>(go));
				s.bannersManager = Prefab("BannersManager", go => Add<BannersManager>(go));
			});
		}

		static partial void FillMiniGamesManager(MiniGamesManager manager);

		private static void MiniGamesManager(GameObject go)
		{
			// FillMiniGamesManager runs only after the component exists, so it can set its fields.
			MiniGamesManager manager = Add<MiniGamesManager>(go);
			FillMiniGamesManager(manager);
		}

		#endregion

		#region Scenes

		private static void Loading()
		{
			MainCamera();
			GameObject bar = Make("Loading");
			Add<MeshRenderer>(bar);
			Add<GameLoading>(bar);
		}

		private static void Splash()
		{
			MainCamera();
			GameObject splash = Prefab("Splash Screen", go => Add<MeshRenderer>(go));
			Add<SplashScreenController>(Make("SplashScreenController"), c =>
			{
				// There is one splash prefab, faded in and out over 0.5 and shown for 1.
				c.splashScreensPrefabs = new[] { splash };
				c.fadeTime = 0.5f;
				c.showTime = 1f;
			});
		}

		private static void MainMenu()
		{
			Add<CameraSetup>(MainCamera().gameObject);
			Singletons();
			GameObject menu = Make("MainMenu");
			Add<MainMenuGUI>(menu, m =>
			{
				m.skin = Skin();
				// 312 + 400 / 2 = 512, so the box is centred on the 1024 wide layout.
				m.boxAbsPosition = new Rect(312, 330, 400, 280);
				m.boxMargin = new Vector2(20, 20);
				m.divider = Tex("divider", 360, 4);
			});
			Add<Credits>(Make("Credits"), c => c.skin = Skin());
		}

		#endregion
	}
}
