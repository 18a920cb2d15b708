/*
 * Queues pop-up notifications with an icon, title and body, and shows them one at a time over a
 * dark overlay, animated with iTween. AddMessage measures the text to size the box, picks start
 * and destination rectangles by message type, and enqueues the result. Unless locked, Update
 * dequeues the next message once nothing is shown and starts its tweens: a pulsing glow, then,
 * after lifeTime seconds, a fly-out of the icon toward its destination while the colour fades. A
 * HoneystoneResin message directly behind the current one is shown alongside it. The fade's
 * completion callback clears the shown state and stops every tween, which lets Update take the
 * next message. The manager survives scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Draws one notification from the rectangles in a MsgBoxInfo: a glow frame, a box, the title and
/// body, and the icon.
/// </summary>
public class MessageBoxAdv
{
	private Texture msgIcon;
	private string msgTitle;
	private string msgBody;
	private Color preservedColor;
	private bool isStarted;

    /// <summary>
    /// Glow alpha, driven between 0.5 and 1 by MessageManager's GlowAlpha.
    /// </summary>
    public float alpha = 1.0f;

    private MessageBoxAdv() { }

	public MessageBoxAdv(Texture icon, string title, string description)
	{
		msgIcon = icon;
		msgTitle = title;
		msgBody = description;
	}

	public void Present(MsgBoxInfo info, GUISkin skin)
	{
		// GUI.color tints every later GUI call, so it is saved here and restored at the end.
		// Without that, the rest of the interface would inherit the fade.
		preservedColor = GUI.color;

		GUI.color = info.color;
        // The glow layer takes the animated alpha, while the tween colour supplies the tint and
        // the fade.
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha * info.color.a);
		// The glow extends 20 scaled units past positionRect on each side. At multiplier 1, a
		// 350×120 box gets a 390×160 glow starting 20 up and 20 left.
		GUILayout.BeginArea(new Rect(info.positionRect.x - 20 * GUIManager.currentAspectRatioMultipler, info.positionRect.y - 20 * GUIManager.currentAspectRatioMultipler, info.positionRect.width + 40 * GUIManager.currentAspectRatioMultipler, info.positionRect.height + 40 * GUIManager.currentAspectRatioMultipler));
        GUILayout.Box(string.Empty, GUIManager.GenerateStyle(skin.GetStyle("glowBox")), GUILayout.Width(info.positionRect.width + 40 * GUIManager.currentAspectRatioMultipler), GUILayout.Height(info.positionRect.height + 40 * GUIManager.currentAspectRatioMultipler));
        GUILayout.EndArea();

        // The frame and text are drawn at the alpha of the tint, so only the glow pulses.
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, info.color.a);
        GUILayout.BeginArea(info.positionRect);
        GUILayout.Box(string.Empty, GUIManager.GenerateStyle(skin.GetStyle("box")), GUILayout.Width(info.positionRect.width), GUILayout.Height(info.positionRect.height));
		GUILayout.EndArea();

        // The flexible spaces before and after the labels centre the title and body vertically in
        // descriptionRect.
        GUILayout.BeginArea(info.descriptionRect);
		GUILayout.FlexibleSpace();

        GUILayout.Label(msgTitle, GUIManager.GenerateStyle(skin.GetStyle("boldText")));
        GUILayout.Label(msgBody, GUIManager.GenerateStyle(skin.GetStyle("normalText")));

		GUILayout.FlexibleSpace();
		GUILayout.EndArea();

		GUILayout.BeginArea(info.iconRect);
		GUILayout.BeginHorizontal();

        // Drawn at iconRect's size. As iconRect tweens toward the 10×10 destination, the icon
        // moves and shrinks while the box stays in place and fades.
        GUILayout.Label(msgIcon, GUILayout.Width(info.iconRect.width), GUILayout.Height(info.iconRect.height));

		GUILayout.EndHorizontal();
		GUILayout.EndArea();

        GUI.color = preservedColor;
	}
}

public class MsgBoxQueueItem
{
    public MessageBoxAdv msgBox;
    public MsgBoxInfo info;
    public bool isShown;

    public MsgBoxQueueItem()
    {
        // info is created here so AddMessage can fill its fields directly.
        info = new MsgBoxInfo();
        isShown = false;
    }
}

public class MessageManager : MonoBehaviour
{
    /// <summary>
    /// Set by Update when idle with messages waiting, and cleared once a message starts.
    /// </summary>
    [HideInInspector]
    public bool isStarted = false;
    [HideInInspector]
    public bool isShown = false;
    /// <summary>
    /// While true, Update starts no new messages; tweens already running continue.
    /// </summary>
    [HideInInspector]
    public bool isLocked = false;

    public GUISkin skin;
    /// <summary>
    /// Prefab instantiated as the overlay while a message is shown.
    /// </summary>
    public GameObject darkTexture;

    private Queue<MsgBoxQueueItem> messageQueue = new Queue<MsgBoxQueueItem>();
    private MsgBoxQueueItem currentMsgBox;
    /// <summary>
    /// A HoneystoneResin message shown together with currentMsgBox. It is null when there is none.
    /// </summary>
    private MsgBoxQueueItem additionalMsgBox;

    /// <summary>
    /// Start recomputes all these layout fields with the aspect multiplier and CameraSetup.left.
    /// The destinations are small rectangles near the bottom edge that icons fly into.
    /// </summary>
    private Rect startPosition = new Rect(Screen.width / 2 - 175, 300, 370, 120);
    private Rect resinPosition = new Rect(Screen.width / 2 - 175, 450, 370, 90);
	private float boxOffset = 10;
	private float descriptionWidth = 200;

	private Rect treasurePosition = new Rect(Screen.width - 200, Screen.height - 50, 10, 10);
	private Rect inventoryPosition = new Rect(Screen.width - 520, Screen.height - 50, 10, 10);
	private Rect honeystonePosition = new Rect(Screen.width - 60, Screen.height - 50, 10, 10);
	private Rect achievementPosition = new Rect(50, Screen.height - 50, 10, 10);

    /// <summary>
    /// The fade target: the RGB of the GUI tint at alpha 0.3.
    /// </summary>
    private Color targetColor = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.3f);

    private const float stopTime = 0.2f;
    
    /// <summary>
    /// lifeTime is the delay in seconds before the fly-out starts; tweenTime is the fly-out's
    /// duration.
    /// </summary>
    public float lifeTime = 3.0f;
    public float tweenTime = 0.9f;

    private GameObject darkTexObj;

    void Awake()
    {
        // Keeps the queue and any running message alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        startPosition = new Rect(Screen.width / 2 - 175 * GUIManager.currentAspectRatioMultipler, 300 * GUIManager.currentAspectRatioMultipler, 350 * GUIManager.currentAspectRatioMultipler, 120 * GUIManager.currentAspectRatioMultipler);
        resinPosition = new Rect(Screen.width / 2 - 175 * GUIManager.currentAspectRatioMultipler, 450 * GUIManager.currentAspectRatioMultipler, 350 * GUIManager.currentAspectRatioMultipler, 90 * GUIManager.currentAspectRatioMultipler);
        treasurePosition = new Rect(Screen.width - 200 * GUIManager.currentAspectRatioMultipler - CameraSetup.left, Screen.height - 50 * GUIManager.currentAspectRatioMultipler, 10 * GUIManager.currentAspectRatioMultipler, 10 * GUIManager.currentAspectRatioMultipler);
        inventoryPosition = new Rect(Screen.width - 520 * GUIManager.currentAspectRatioMultipler - CameraSetup.left, Screen.height - 50 * GUIManager.currentAspectRatioMultipler, 10 * GUIManager.currentAspectRatioMultipler, 10 * GUIManager.currentAspectRatioMultipler);
        honeystonePosition = new Rect(Screen.width - 60 * GUIManager.currentAspectRatioMultipler - CameraSetup.left, Screen.height - 50 * GUIManager.currentAspectRatioMultipler, 10 * GUIManager.currentAspectRatioMultipler, 10 * GUIManager.currentAspectRatioMultipler);
        achievementPosition = new Rect(50 * GUIManager.currentAspectRatioMultipler + CameraSetup.left, Screen.height - 50 * GUIManager.currentAspectRatioMultipler, 10 * GUIManager.currentAspectRatioMultipler, 10 * GUIManager.currentAspectRatioMultipler);
        boxOffset = 10 * GUIManager.currentAspectRatioMultipler;
        descriptionWidth = 200 * GUIManager.currentAspectRatioMultipler;
    }

    void OnLevelWasLoaded(int i)
    {
        
    }

    void Update()
    {
        if (!isLocked)
        {
            if (!isShown && messageQueue.Count > 0)
            {
                isStarted = true;
            }

            if (isStarted)
            {
                if (messageQueue.Count > 0)
                {
                    currentMsgBox = messageQueue.Dequeue();
                    

                    InitTweening(currentMsgBox.info);

                    GlowOut();

                    // Example: if a Honeystone message is followed in the queue by a
                    // HoneystoneResin message, both are dequeued now and fly out together. The
                    // resin box appears lower on screen.
                    if (messageQueue.Count > 0)
                    {
                        if (messageQueue.Peek().info.type == MessageBoxType.HoneystoneResin)
                        {
                            additionalMsgBox = messageQueue.Dequeue();
                            InitTweening2(additionalMsgBox.info);
                            // A second glow loop starts as well. Both loops drive GlowAlpha, which
                            // sets the alpha on both boxes.
                            GlowOut();
                        }
                    }

                    // Blocks further dequeuing until OnTweenCompleted or Stop clears the flag.
                    isShown = true;
                    isStarted = false;

                }
                else
                {
                    // Reached when started with an empty queue; it resets the flags and removes
                    // the overlay.
                    isShown = false;
                    isStarted = false;
                    Destroy(darkTexObj);
                }
            }
        }
    }

    /// <summary>
    /// Both tweens share the lifeTime delay, duration and easing, so they finish together. Only the
    /// colour tween has a completion callback, so the end of the fade ends the message.
    /// </summary>
    void InitTweening(MsgBoxInfo info)
    {
        // start position lerp
        iTween.ValueTo(
            gameObject,
            iTween.Hash("name", "moverPosition",
                "from", info.iconRect,
                "to", info.destPosition,
                "time", tweenTime,
                "easetype", iTween.EaseType.easeInQuart,
                "delay", lifeTime,
                "onupdate", "RectUpdate"
            )
        );
        // start color lerp
        iTween.ValueTo(
            gameObject,
            iTween.Hash("name", "moverAlpha",
                "from", info.color,
                "to", info.destColor,
                "time", tweenTime,
                "easetype", iTween.EaseType.easeInQuart,
                "delay", lifeTime,
                "onupdate", "ColorUpdate",
                "oncomplete", "OnTweenCompleted"
            )
        );
    }

    /// <summary>
    /// Called by iTween on each frame of the position tween with the interpolated rect.
    /// </summary>
    void RectUpdate(Rect newRect)
    {
        currentMsgBox.info.iconRect = newRect;
    }

    void ColorUpdate(Color newColor)
    {
        currentMsgBox.info.color = newColor;
    }

    /// <summary>
    /// Mirrors InitTweening for the additional box, with its own callbacks. Its completion only
    /// clears additionalMsgBox.
    /// </summary>
    void InitTweening2(MsgBoxInfo info)
    {
        // start position lerp
        iTween.ValueTo(
            gameObject,
            iTween.Hash("name", "moverPosition",
                "from", info.iconRect,
                "to", info.destPosition,
                "time", tweenTime,
                "easetype", iTween.EaseType.easeInQuart,
                "delay", lifeTime,
                "onupdate", "RectUpdate2"
            )
        );
        // start color lerp
        iTween.ValueTo(
            gameObject,
            iTween.Hash("name", "moverAlpha",
                "from", info.color,
                "to", info.destColor,
                "time", tweenTime,
                "easetype", iTween.EaseType.easeInQuart,
                "delay", lifeTime,
                "onupdate", "ColorUpdate2",
                "oncomplete", "OnTweenCompleted2"
            )
        );
    }

    void RectUpdate2(Rect newRect)
    {
        // The null check is needed because OnTweenCompleted can clear additionalMsgBox first; any
        // later update is then ignored.
        if (additionalMsgBox != null)
        {
            additionalMsgBox.info.iconRect = newRect;
        }
    }

    void ColorUpdate2(Color newColor)
    {
        if (additionalMsgBox != null)
        {
            additionalMsgBox.info.color = newColor;
        }
    }

    /// <summary>
    /// iTween.Stop halts every tween on this object, including the endless glow loop and the second
    /// box's tweens. The next Update then finds isShown false and can start the next message.
    /// </summary>
    void OnTweenCompleted()
    {
        isShown = false;
        Destroy(darkTexObj);
        iTween.Stop(gameObject);
        additionalMsgBox = null;
    }

    void OnTweenCompleted2()
    {
        additionalMsgBox = null;
    }

    void OnGUI()
    {
        if (isShown)
        {
            // The overlay is created lazily on the first OnGUI of a message. OnTweenCompleted,
            // Stop and Update destroy it.
            if (darkTexObj == null)
            {
                darkTexObj = Instantiate(darkTexture) as GameObject;
            }
            // Drawn every GUI pass so that the tweened rect and colour show each frame.
            currentMsgBox.msgBox.Present(currentMsgBox.info, skin);
            if (additionalMsgBox != null)
            {
                additionalMsgBox.msgBox.Present(additionalMsgBox.info, skin);
            }
        }
    }

    void GlowAlpha(float newAlpha)
    {
        currentMsgBox.msgBox.alpha = newAlpha;
        if (additionalMsgBox != null)
        {
            additionalMsgBox.msgBox.alpha = newAlpha;
        }
    }

    /// <summary>
    /// GlowOut and GlowIn start each other on completion, pulsing the alpha 1 → 0.5 → 1 every two
    /// seconds until iTween.Stop.
    /// </summary>
    void GlowOut()
    {
        iTween.ValueTo(
            gameObject,
            iTween.Hash("name", "glow",
                "from", 1.0f,
                "to", 0.5f,
                "time", 1.0f,
                "easetype", iTween.EaseType.linear,
                "delay", 0.0f,
                "onupdate", "GlowAlpha",
                "oncomplete", "GlowIn"
            )
        );
    }

    void GlowIn()
    {
        iTween.ValueTo(
            gameObject,
            iTween.Hash("name", "glow",
                "from", 0.5f,
                "to", 1.0f,
                "time", 1.0f,
                "easetype", iTween.EaseType.linear,
                "delay", 0.0f,
                "onupdate", "GlowAlpha",
                "oncomplete", "GlowOut"
            )
        );
    }

    /// <summary>
    /// The wider of title and description is measured in the bold style. The box widens by how far
    /// that width exceeds descriptionWidth: at multiplier 1, text 260 wide gives 350 + 60 = 410,
    /// and text 150 wide gives 300. The icon must be set, since its size lays out the rects.
    /// </summary>
    public void AddMessage(Texture icon, string title, string description, MessageBoxType type)
    {
        MsgBoxQueueItem mbqi = new MsgBoxQueueItem();
		Vector2 textSize = GUIManager.GenerateStyle(skin.GetStyle("boldText")).CalcSize(new GUIContent(title)).x > GUIManager.GenerateStyle(skin.GetStyle("boldText")).CalcSize(new GUIContent(description)).x ? GUIManager.GenerateStyle(skin.GetStyle("boldText")).CalcSize(new GUIContent(title)) : GUIManager.GenerateStyle(skin.GetStyle("boldText")).CalcSize(new GUIContent(description));
		mbqi.info.type = type;
        mbqi.info.positionRect = new Rect(startPosition.x, startPosition.y, startPosition.width + (textSize.x - descriptionWidth), startPosition.height);
		mbqi.info.iconRect = new Rect(startPosition.x + boxOffset, startPosition.y + boxOffset, icon.width * GUIManager.currentAspectRatioMultipler, icon.height * GUIManager.currentAspectRatioMultipler);
		// The text starts after boxOffset, the scaled icon width, and another boxOffset.
		mbqi.info.descriptionRect = new Rect(startPosition.x + boxOffset + icon.width * GUIManager.currentAspectRatioMultipler + boxOffset, startPosition.y + boxOffset, textSize.x, icon.height * GUIManager.currentAspectRatioMultipler);
		switch (type)
		{
		    case MessageBoxType.Treasure:
			    mbqi.info.destPosition = treasurePosition;
			    break;
		    case MessageBoxType.Honeystone:
			    mbqi.info.destPosition = honeystonePosition;
			    break;
		    case MessageBoxType.Inventory:
			    mbqi.info.destPosition = inventoryPosition;
			    break;
            // Resin boxes use resinPosition, with a single offset and no top inset.
            case MessageBoxType.HoneystoneResin:
                mbqi.info.destPosition = inventoryPosition;
                mbqi.info.positionRect = new Rect(resinPosition.x, resinPosition.y, resinPosition.width + (textSize.x - descriptionWidth), resinPosition.height);
                mbqi.info.iconRect = new Rect(resinPosition.x + boxOffset, resinPosition.y, icon.width * GUIManager.currentAspectRatioMultipler, icon.height * GUIManager.currentAspectRatioMultipler);
                mbqi.info.descriptionRect = new Rect(resinPosition.x + boxOffset + icon.width * GUIManager.currentAspectRatioMultipler, resinPosition.y, textSize.x, icon.height * GUIManager.currentAspectRatioMultipler);
                break;
		    // Achievement boxes are 30 scaled units wider and shifted 15 left, with their text and
		    // icon following.
		    case MessageBoxType.Achievement:
                mbqi.info.destPosition = achievementPosition;
                mbqi.info.positionRect = new Rect(startPosition.x - 15 * GUIManager.currentAspectRatioMultipler, startPosition.y, startPosition.width + (textSize.x - descriptionWidth) + 30 * GUIManager.currentAspectRatioMultipler, startPosition.height);
			    mbqi.info.descriptionRect = new Rect(startPosition.x + boxOffset + icon.width * GUIManager.currentAspectRatioMultipler + boxOffset, startPosition.y + boxOffset, textSize.x + 30 * GUIManager.currentAspectRatioMultipler, icon.height * GUIManager.currentAspectRatioMultipler);
			    mbqi.info.iconRect = new Rect(startPosition.x + boxOffset - 15 * GUIManager.currentAspectRatioMultipler, startPosition.y + boxOffset, icon.width * GUIManager.currentAspectRatioMultipler, icon.height * GUIManager.currentAspectRatioMultipler);
			    break;
            case MessageBoxType.Minigame:
                mbqi.info.destPosition = inventoryPosition;
                break;
		    // Any other type flies to the treasure spot.
		    default:
			    mbqi.info.destPosition = treasurePosition;
			    break;
		}

        // Each message starts at the current GUI tint and fades toward targetColor.
        mbqi.info.color = GUI.color;
		mbqi.info.destColor = targetColor;

        mbqi.msgBox = new MessageBoxAdv(icon, title, description);

        messageQueue.Enqueue(mbqi);
    }

    /// <summary>
    /// Clears the queue and stops all tweens. currentMsgBox is kept, but isShown false keeps it
    /// from being drawn.
    /// </summary>
    public void Stop()
    {
		if (messageQueue.Count != 0)
		{
			messageQueue.Clear();
		}
		isShown = false;
		additionalMsgBox = null;
		DestroyObject(darkTexObj);
		iTween.Stop(gameObject);
    }
}
