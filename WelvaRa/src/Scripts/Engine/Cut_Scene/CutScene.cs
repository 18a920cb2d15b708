/*
 * Plays cut scenes as slides with voiceovers, loaded from XML by scene name. ShowCutScene resets
 * state and builds Slide objects. While the scene is shown, Update runs PlaySlide, which starts
 * each slide's first voiceover, chains the remaining voiceovers and advances slides after a pause
 * through coroutines. OnGUI draws a full-screen background with a window holding the slide image
 * and Previous and Next or Close buttons. The isPaused flag keeps PlaySlide from starting a second
 * waiting coroutine, and the static IsShown flag lets other windows wait until the scene ends.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using WelvaRa.Engine.Xml.Processors;
using WelvaRa.Engine.Xml.Entities.CutScenes;

namespace Scripts.Engine.Cut_Scene
{
    /// <summary>
    /// Holds one slide's image path and ordered voiceover paths; resources load through
    /// ResourceManager under the scene name each time a property or VoiceoverById is called.
    /// </summary>
    public class Slide
    {
        public string ImagePath { get; private set; }
        public string VoiceoverPath { get; private set; }
        public string SceneName { get; private set; }

        private List<string> voiceoverPathsList;

        public Slide(string image, List<string> voiceovers, string sceneName)
        {
            ImagePath = image;
            voiceoverPathsList = voiceovers;
            SceneName = sceneName;
        }

        /// <summary>
        /// VoiceoverPath is never assigned, so this property passes whatever default it holds;
        /// playback goes through VoiceoverById instead.
        /// </summary>
        public AudioClip Voiceover
        {
            get
            {
                return ResourceManager.LoadCutSceneVoiceover(SceneName, VoiceoverPath);
            }
        }

        public Texture Image
        {
            get
            {
                return ResourceManager.LoadCutSceneImage(SceneName, ImagePath);
            }
        }

        /// <summary>
        /// id indexes the voiceover list directly, so it must be below VoiceoversCount.
        /// </summary>
        public AudioClip VoiceoverById(int id)
        {
            return ResourceManager.LoadCutSceneVoiceover(SceneName, voiceoverPathsList[id]);
        }

        public int VoiceoversCount
        {
            get { return voiceoverPathsList.Count; }
        }
    }

}
public class CutScene : MonoBehaviour
{
    const int btnHeight = 40;
    const int btnWeight = 120;
    const int btnOffset = 20;

    public static bool IsShown { get; private set; }
    public AudioSource audioSource;

    public GUISkin skin;

    /// <summary>
    /// Set by CentringSlides from the unscaled size.
    /// </summary>
    public float left = 0; public float top = 0;
    public int height = 400; public int width = 740;

    public float pause;
    
    private List<Scripts.Engine.Cut_Scene.Slide> slidesList = null;

    private Texture texture = null;
    public Texture background = null;

    /// <summary>
    /// 1-based index of the current slide.
    /// </summary>
    private int position = 1;
    /// <summary>
    /// Zero until the current slide has started; PlaySlide uses it to tell a new slide from one
    /// whose voiceovers are already running.
    /// </summary>
    private int playCount = 0;
    private bool isLastSlide = false;
    private bool isFirstSlide = true;
    private bool lastSlidePlayed = false;
    private bool isPaused = false;
    private bool isSkipped = false;

    private int voiceoversPerSlide;
    /// <summary>
    /// Index of the voiceover playing within the current slide.
    /// </summary>
    private int voiceoverPositionIsSlide = 0;

    private Rect windowRect;

    public void Awake()
    {
        // The object survives scene loads, so a cut scene keeps playing across a level change.
        DontDestroyOnLoad(gameObject);
    }

    public void Update()
    {
        if (IsShown)
        {
            PlaySlide();
            CheckLastAndFirstSlide();
        }
    }

    public void OnGUI()
    {
        if (IsShown)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background);
            // The window is horizontally centred, with its middle 70 scaled units above the screen
            // centre; it is 40 wider and 100 taller than the unscaled slide size, then scaled.
            windowRect = GUI.Window(WindowsID.CUTSCENE, new Rect(Screen.width / 2f - width / 2f * GUIManager.currentAspectRatioMultipler - 20 * GUIManager.currentAspectRatioMultipler, Screen.height / 2f - height / 2f * GUIManager.currentAspectRatioMultipler - 20 * GUIManager.currentAspectRatioMultipler - 100 * GUIManager.currentAspectRatioMultipler, (width + btnHeight) * GUIManager.currentAspectRatioMultipler, (height + btnHeight + 60) * GUIManager.currentAspectRatioMultipler), DrawWindow, string.Empty, GUIManager.GenerateStyle(skin.GetStyle("window")));
        }
    }

    public void ShowCutScene(string cutSceneName)
    {
        Reset();
        LoadCutSceneSlides(cutSceneName);
    }

    private void DrawWindow(int winowId)
    {
        // The slide image is inset 20 scaled units from the window's top-left corner.
        GUI.DrawTexture(new Rect(20 * GUIManager.currentAspectRatioMultipler, 20 * GUIManager.currentAspectRatioMultipler, width * GUIManager.currentAspectRatioMultipler, height * GUIManager.currentAspectRatioMultipler), texture);

        if (!isFirstSlide)
        {
            if (GUI.Button(new Rect(btnOffset * GUIManager.currentAspectRatioMultipler, windowRect.height - btnHeight * GUIManager.currentAspectRatioMultipler - btnOffset * GUIManager.currentAspectRatioMultipler, btnWeight * GUIManager.currentAspectRatioMultipler, btnHeight * GUIManager.currentAspectRatioMultipler), "Previous", GUIManager.GenerateStyle(skin.GetStyle("button"))))
            {
                if (GameContext.InterfaceSoundManager != null)
                {
                    GameContext.InterfaceSoundManager.PlaySound("Click");
                }

                // A pause still waiting to advance is dropped, as the slide changes here.
                StopAllCoroutines();
                isPaused = false;
                PlayPreviousSlide();
                audioSource.Stop();
            }
        }

        if (GUI.Button(new Rect(windowRect.width - btnWeight * GUIManager.currentAspectRatioMultipler - btnOffset * GUIManager.currentAspectRatioMultipler, windowRect.height - btnHeight * GUIManager.currentAspectRatioMultipler - btnOffset * GUIManager.currentAspectRatioMultipler, btnWeight * GUIManager.currentAspectRatioMultipler, btnHeight * GUIManager.currentAspectRatioMultipler), isLastSlide ? "Close" : "Next", GUIManager.GenerateStyle(skin.GetStyle("button"))))
        {
            if (GameContext.InterfaceSoundManager != null)
            {
                GameContext.InterfaceSoundManager.PlaySound("Click");
            }

            if (isLastSlide)
            {
                // Close hides the scene and resets state; the advance below still runs and moves
                // position to 2, and ShowCutScene resets it before the next showing.
                IsShown = false;
                Reset();
            }

            // Marks a manual advance so PlayNextSlide skips the timed pause; a pause still waiting
            // to advance is dropped.
            StopAllCoroutines();
            isPaused = false;
            isSkipped = true;
            audioSource.Stop();
            // With isSkipped set, the coroutine reaches no yield, so StartCoroutine runs it to the
            // end at once and the slide changes this frame.
            StartCoroutine(PlayNextSlide());
        }
    }

    private void LoadCutSceneSlides(string cutSceneName)
    {
        string xmlData = ResourceManager.LoadCutSceneXML(cutSceneName);

        slidesList = new List<Scripts.Engine.Cut_Scene.Slide>();

        // If the XML is empty or has no cut scene, the list stays empty and nothing is shown.
        if (xmlData != string.Empty)
        {
            var processor = new CutSceneProcessor(null, null);
            processor.ParseDocument(xmlData);

            CutSceneNode cutScene = processor.GetCutScene();

            if (cutScene != null)
            {
                cutScene.Slides.ForEach(t => slidesList.Add(new Scripts.Engine.Cut_Scene.Slide(t.Image, t.Voiceovers, cutSceneName)));
            }
        }

        IsShown = slidesList.Count > 0;
        // The AudioSource on this object replaces any source assigned in the inspector.
        audioSource = (AudioSource)GetComponent(typeof(AudioSource));
    }

    private void PlaySlide()
    {
        if (!lastSlidePlayed)
        {        
            // Starts the current slide: loads its voiceover at the current index and its image,
            // then plays.
            if (audioSource.isPlaying == false && playCount == 0)
            {
                // A position out of range is clamped to the last slide and logged.
                if (slidesList.Count < position || position < 1)
                {
                    position = slidesList.Count;
                    Debug.Log("_________________" + slidesList.Count + " - slidesList.Count " + position + " - position");
                }
                
                voiceoversPerSlide = slidesList[position - 1].VoiceoversCount;
                audioSource.clip = slidesList[position - 1].VoiceoverById(voiceoverPositionIsSlide);
                texture = slidesList[position - 1].Image;

                CentringSlides();

                // With voices off the clip still plays muted, so slide timing stays the same.
                if (GameContext.IsVoicesEnabled)
                {
                    audioSource.volume = 1f;
                }
                else
                {
                    audioSource.volume = 0f;
                }
                audioSource.Play();
                playCount++;
            }
            else if (audioSource.isPlaying == false && playCount != 0 && voiceoverPositionIsSlide + 1 != voiceoversPerSlide)
            {
                // isPaused stops a second coroutine from starting on each frame while one waits.
                if (isPaused == false)
                {
                    StartCoroutine(PlayNextVoiceover());
                }
            }

            else if (audioSource.isPlaying == false && playCount != 0 && voiceoverPositionIsSlide + 1 == voiceoversPerSlide)
            {

                // After the last voiceover of the last slide, playback stops until the user
                // presses a button.
                if (position == slidesList.Count)
                {
                    lastSlidePlayed = true;
                }
                else if (isPaused == false)
                {
                    StartCoroutine(PlayNextSlide());
                }
            }
        }
    }

    private IEnumerator PlayNextVoiceover()
    {
        // Set before the first yield, so PlaySlide sees it in the same frame.
        isPaused = true;

        yield return new WaitForSeconds(pause);

        isPaused = false;

        voiceoverPositionIsSlide++;

        audioSource.clip = slidesList[position - 1].VoiceoverById(voiceoverPositionIsSlide);

        if (GameContext.IsVoicesEnabled)
        {
            audioSource.volume = 1f;
        }
        else
        {
            audioSource.volume = 0f;
        }

        audioSource.Play();
    }

    private void CentringSlides()
    {
        top = (Screen.height - height) / 2f - 40f;
        left = (Screen.width - width) / 2f;
    }

    private IEnumerator PlayNextSlide()
    {
        // Only automatic advances wait pause seconds; a manual Next or Close skips the wait.
        if (isSkipped == false)
		{
            isPaused = true;

            yield return new WaitForSeconds(pause);

            isPaused = false;
        }

        isSkipped = false;
        playCount = 0;
        voiceoverPositionIsSlide = 0;

        // Leaving slide 1 enables the Previous button.
        if (position == 1)
        {
            isFirstSlide = false;
        }
        position++;
    }

    private void PlayPreviousSlide()
    {
        playCount = 0;
        voiceoverPositionIsSlide = 0;

        // Going back from the last slide also clears the end flags so automatic playback resumes;
        // at slide 1 the position stays.
        if (position == slidesList.Count)
        {
            lastSlidePlayed = false;
            isLastSlide = false;
            position--;
        }
        else if (position != 1)
        {
            position--;
        }
    }

    private void CheckLastAndFirstSlide()
    {
        // These flags are only set here; PlayPreviousSlide clears the last-slide flag and
        // PlayNextSlide clears the first-slide flag.
        if (position == slidesList.Count && !isLastSlide)
        {
            isLastSlide = true;
        }
        else
        if (position == 1 && !isFirstSlide)
        {
            isFirstSlide = true;
        }
    }

    private void Reset()
    {
        position = 1;
        playCount = 0;
        isLastSlide = false;
        isFirstSlide = true;
        lastSlidePlayed = false;
        isPaused = false;
        isSkipped = false;
    } 
}
