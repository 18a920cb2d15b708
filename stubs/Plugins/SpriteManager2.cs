// Stand-in for the Sprite Manager 2 plugin (shared with EZ GUI): the sprite components the game calls.
// Nothing is drawn: a sprite keeps its size. For want of animation data (frames, frame rates), every animation
// plays for a fixed 0.5 s and PlayAnim ignores which animation it is given.
using UnityEngine;

/// <summary>The base of every sprite and control: its size in world units and the messages the game's subclasses override.</summary>
public class SpriteRoot : MonoBehaviour
{
	public float width;
	public float height;

	protected virtual void Awake()
	{
	}

	public virtual void Start()
	{
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}
}

/// <summary>A sprite with animations: PlayAnim starts one, and it plays for AnimLength seconds.</summary>
public class AutoSpriteBase : SpriteRoot
{
	/// <summary>How long any animation plays, in seconds.</summary>
	public const float AnimLength = 0.5f;

	private float animEnd = -1f;

	public void PlayAnim(string name)
	{
		animEnd = Time.time + AnimLength;
	}

	public void PlayAnim(int index)
	{
		animEnd = Time.time + AnimLength;
	}

	public bool IsAnimating()
	{
		return Time.time < animEnd;
	}

	/// <summary>A sprite that is switched off stops its animation.</summary>
	protected override void OnDisable()
	{
		base.OnDisable();
		animEnd = -1f;
	}
}

public class PackedSprite : AutoSpriteBase
{
}

public class Sprite : AutoSpriteBase
{
}

/// <summary>A text label: it keeps its text, font and character size.</summary>
public class SpriteText : MonoBehaviour
{
	public string text = "";
	public TextAsset font;
	public float characterSize = 1f;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	/// <summary>The font definition, and its material on the renderer if there is one.</summary>
	public void SetFont(TextAsset newFont, Material fontMaterial)
	{
		font = newFont;
		if (renderer != null)
		{
			renderer.sharedMaterial = fontMaterial;
		}
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}
}
