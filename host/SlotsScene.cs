// The start: the "Slots" scene. The reels' world is centred on the camera: PirateSlots lays the 5x5 tiles at
// x = -325..311, y = -265..135 (row 0 lowest).
using System.Linq;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Each payline's row in columns 0 to 4, in the order of the buttons.</summary>
		public static readonly int[][] SlotLines =
		{
			new[] { 2, 2, 2, 2, 2 }, new[] { 3, 3, 3, 3, 3 }, new[] { 1, 1, 1, 1, 1 }, new[] { 4, 3, 2, 3, 4 }, new[] { 0, 1, 2, 1, 0 }
		};

		static partial void RegisterSlots()
		{
			Add("Slots", Slots);
		}

		private static GameObject SlotsButton(string name, float x, float y, float width, float height)
		{
			GameObject go = Make(name);
			go.transform.position = new Vector3(x, y, 0);
			go.transform.localScale = new Vector3(width, height, 1);
			Add<BoxCollider>(go);
			return go;
		}

		private static void Slots()
		{
			Add<CameraSetupMinigame>(MainCamera(0, 0).gameObject);
			Singletons();
			InterfaceSounds();

			Add<SlotsManager>(Make("SlotsManager"), m =>
			{
				m.pirateSlots.payoutTable = (TextAsset)Resources.Load("Slots/Payouts", typeof(TextAsset));
				m.tileMaterial = new Material { name = "tiles", mainTexture = Tex("tiles", 512, 512) };
				m.guiStyle = new GUIStyle { name = "slotsText" };
				m.shadowStyle = new GUIStyle { name = "slotsShadow" };
				m.goldPosition = new Rect(120, 40, 200, 40);
				m.betPosition = new Rect(412, 40, 200, 40);
				m.winPosition = new Rect(704, 40, 200, 40);
				m.tileStartSpinCurve = AnimationCurve.Linear(0, 0, 1, 1);
				m.tileAppearCurve = AnimationCurve.Linear(0, 1, 1, 0);
			});

			for (int i = 0; i < SlotLines.Length; i++)
			{
				int line = i;
				Add<LineButton>(SlotsButton("LineButton", -450, 160 - 60 * i, 60, 40), b =>
				{
					b.lineScheme = SlotLines[line];
					b.tipTexture = Tex("line " + (line + 1), 4, 4);
				});
			}
			GameObject spin = SlotsButton("SpinButton", 420, -300, 120, 50);
			Add<MeshRenderer>(spin);
			Add<SpinButton>(spin);
			Add<BetButton>(SlotsButton("ThisBetButton", 420, -200, 120, 50));
			GameObject exit = SlotsButton("ExitSlots", 420, 300, 120, 50);
			Add<UIButton>(exit);
			Add<ExitSlots>(exit, e => e.skin = Skin());

			// SlotsManager pairs column c with the reel found at 4 - c, so the reels are made right to left.
			for (int column = 4; column >= 0; column--)
			{
				GameObject reel = Make("Reel");
				reel.transform.position = new Vector3(column * 159 - 325, -65, 10);
				reel.transform.localScale = new Vector3(128, 528, 1);
				Add<MeshRenderer>(reel);
				Add<AnimatedTexture>(reel, a => a.frames = Enumerable.Range(1, 3).Select(f => (Texture)Tex("reel " + f)).ToArray());
			}
		}
	}
}
