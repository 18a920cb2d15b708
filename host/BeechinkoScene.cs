// The start: the "Beechinko" scene and its prefabs. The camera shows 10 world units top to bottom; the shooter
// stands at the foot of a column holding the coloured pins, a spring and a target, as high as a ball can reach.
using System;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Register calls this last, so "Beechinko" is the final scene added to Engine.Scenes.
		/// </summary>
		static partial void RegisterBeechinko()
		{
			Add("Beechinko", Beechinko);
		}

		/// <summary>
		/// The clip carries only a name and no sound data, so its length stays 0.
		/// </summary>
		private static AudioClip Clip(string name) { return new AudioClip { name = name }; }

		/// <summary>
		/// Makes a root object at (x, y, 0) with a uniform scale. Callers that need an uneven scale
		/// overwrite localScale afterwards, as the spring does.
		/// </summary>
		private static GameObject At(string name, float x, float y, float scale)
		{
			GameObject go = Make(name);
			go.transform.position = new Vector3(x, y, 0);
			go.transform.localScale = new Vector3(scale, scale, scale);
			return go;
		}

		/// <summary>
		/// The position holds viewport fractions, which is how a GUITexture reads them: (0.5, 0.5)
		/// is the screen centre. Width and height go into the x and y scale as fractions of the
		/// screen.
		/// </summary>
		private static GUITexture Panel(string name, float x, float y, float width, float height, string texture)
		{
			GameObject go = Make(name);
			go.transform.position = new Vector3(x, y, 1);
			go.transform.localScale = new Vector3(width, height, 1);
			return Add<GUITexture>(go, t => t.texture = Tex(texture));
		}

		private static void Beechinko()
		{
			// The camera sits at the world origin, and orthographicSize 5 replaces the 384 that
			// MainCamera sets. The visible y range is therefore -5 to 5, and every position below
			// is measured in these world units.
			Camera camera = MainCamera(0, 0);
			camera.orthographicSize = 5;
			Add<CameraSetupMinigame>(camera.gameObject);
			Singletons();

			// Eleven 32x64 textures: indices 0 to 9 are named after their digit and index 10 is
			// "+". The counters below and the nested prefab all share this one array.
			Texture[] digits = Enumerable.Range(0, 11).Select(i => (Texture)Tex(i < 10 ? i.ToString() : "+", 32, 64)).ToArray();
			// Makes a named object with a Number whose offsets come from the arguments. The four
			// counters on the right share x 860 and step down by 60, from 700 to 520.
			Func<string, float, float, Number> number = (n, x, y) => Add<Number>(Make(n), u => { u.OffsetX = x; u.OffsetY = y; u.TextureArray = digits; });
			number("UI Number Balls Left", 860, 700);
			number("UI Number Balls Fired", 860, 640);
			number("UI Number Score", 860, 580);
			number("UI Number Gold Coins", 860, 520);
			number("UI Number Spins Left", 60, 700);
			// The PlusNumber prefab holds a nested "UI Number" prefab that uses the same digits.
			// The wheel and all three pins receive this one prefab.
			GameObject plusNumber = Prefab("PlusNumber", go => Add<PlusNumber>(go, p => p.UINumberPrefab = Prefab("UI Number", n => Add<Number>(n, u => u.TextureArray = digits))));

			GameObject manager = Make("Manager");
			Add<AudioSource>(manager);
			Add<Manager>(manager, m => { m.NoBallReleaseAudio = Clip("NoBallRelease"); m.FireButtonReleasedAudio = Clip("FireButtonReleased"); m.NoMoreBallsAudio = Clip("NoMoreBalls"); });
			// One four-channel source on the Manager object. All three pins are given it, so they
			// share it.
			MultiChannelAudioSource pinAudio = Add<MultiChannelAudioSource>(manager, a => a.maxAudioSouresCount = 4);

			// The window starts hidden because its GUITexture is switched off right after the
			// component is added.
			Add<InstructionsWindow>(Panel("UI Instructions Window", 0.5f, 0.5f, 0.6f, 0.6f, "instructionsWindow").gameObject).guiTexture.enabled = false;
			Add<GetStarted>(Panel("UI Get Started", 0.5f, 0.5f, 0.4f, 0.3f, "getStarted").gameObject);
			// buttonTexture is read back from the GUITexture that Panel has already filled. Panel
			// must therefore run before this setter, or the button would have no normal texture.
			Add<Instructions>(Panel("UI Instructions", 0.06f, 0.95f, 0.08f, 0.06f, "instructionsButton").gameObject, i => { i.buttonTexture = i.guiTexture.texture; i.buttonPressedTexture = Tex("instructionsButtonPressed"); });

			// With the view reaching down to y -5, the shooter stands half a unit above the bottom
			// edge. Its x of 4 is shared by the pins, the spring and the target.
			GameObject shooter = At("Shooter", 4, -4.5f, 1);
			Add<MeshRenderer>(Make("Ball Dummy", shooter.transform)).transform.localPosition = new Vector3(0, 0.3f, 0.5f);
			Make("Shooter Plate", shooter.transform);
			Add<GUITexture>(Make("Shooter Plate Overlay", shooter.transform), t => t.texture = Tex("shooterPlate"));
			GameObject spring = Make("Shooter Spring", shooter.transform);
			spring.transform.localPosition = new Vector3(0, -0.3f, 0);
			Add<MeshRenderer>(spring);
			// The ball prefab carries the "Ball" tag, a 0.3 scale, a sphere collider and a
			// rigidbody of mass 10.
			Add<Shooter>(shooter, s => s.BallPrefab = Prefab("Ball", ball =>
			{
				ball.tag = "Ball";
				ball.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
				Add<MeshRenderer>(ball);
				Add<SphereCollider>(ball);
				Add<Rigidbody>(ball, r => r.mass = 10);
				Add<Ball>(ball);
			}));

			GameObject wheel = At("Wheel of Fortune", -3, 1.5f, 1);
			Add<AudioSource>(wheel);
			Add<WheelOfFortune>(wheel, w => { w.WheelSpinAudio = Clip("WheelSpin"); w.WinSmallAudio = Clip("WinSmall"); w.WinBigAudio = Clip("WinBig"); w.PlusNumberPrefab = plusNumber; });

			Func<string, GameObject> particles = n => Prefab(n, go => Add<MeshRenderer>(go));
			GameObject callout = Prefab("Callout", go =>
			{
				go.transform.localScale = new Vector3(0, 0, 1);
				Add<GUITexture>(go);
				Add<Callout>(go, c => { c.AllPinsHitTexture = Tex("calloutAllPinsHit"); c.BonusSpinTexture = Tex("calloutBonusSpin"); });
			});
			// These two particle prefabs are made once and shared by every pin.
			GameObject smallHit = particles("Small Hit Particles"), bigHit = particles("Big Hit Particles");
			Texture bluePin = Tex("bluePin"), greenPin = Tex("greenPin");
			// The overlay prefab starts out showing the blue pin texture.
			GameObject pinOverlay = Prefab("Pin Overlay", go => { go.transform.localScale = new Vector3(0.1f, 0.13f, 1); Add<GUITexture>(go, t => t.texture = bluePin); });
			for (int i = 0; i < 3; i++)
			{
				// For i = 0, 1, 2 the y is -3.15, -2.9 and -2.65. The step of 0.25 equals the
				// pins' scale, so the three boxes sit edge to edge.
				GameObject pin = At("Pin " + (i + 1), 4, -3.15f + 0.25f * i, 0.25f);
				pin.tag = "Colored Pin";
				Add<BoxCollider>(pin);
				// Every pin receives the same prefabs, textures and the shared pinAudio source.
				Add<Pin>(pin, p =>
				{
					p.PinHitConversionAudio = Clip("PinHitConversion");
					p.PinHitNoConversionAudio = Clip("PinHitNoConversion");
					p.PlusNumberPrefab = plusNumber;
					p.SmallHitParticleSystem = smallHit;
					p.BigHitParticleSystem = bigHit;
					p.PinOverlayPrefab = pinOverlay;
					p.CalloutPrefab = callout;
					p.BluePinTexture = bluePin;
					p.GreenPinTexture = greenPin;
					p.audioSource = pinAudio;
				});
			}

			GameObject bumper = At("Spring", 4, -1, 1);
			// At gave a uniform scale of 1; this flattens the spring to 0.3 in y.
			bumper.transform.localScale = new Vector3(1, 0.3f, 1);
			Add<BoxCollider>(bumper);
			Add<AudioSource>(bumper, a => a.clip = Clip("Spring"));
			Add<Spring>(bumper);

			GameObject target = At("Target", 4, 1, 0.5f);
			Add<MeshRenderer>(target);
			Add<BoxCollider>(target);
			Add<AudioSource>(target, a => a.clip = Clip("TargetHit"));
			// The target gets its own particle prefab but shares the callout prefab with the pins.
			// PointsToHit is 5.
			Add<Target>(target, t => { t.HitParticleSystem = particles("Target Hit Particles"); t.CalloutPrefab = callout; t.TargetTexture = Tex("target"); t.PointsToHit = 5; });

			GameObject exit = At("Exit", -6, -4.5f, 0.6f);
			Add<BoxCollider>(exit);
			Add<UIButton>(exit);
			Add<ExitBeechinko>(exit, e => e.skin = Skin());
		}
	}
}
