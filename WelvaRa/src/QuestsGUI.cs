/*
 * Draws the quest journal: a window with active and completed quest titles on the left and the
 * selected quest's details and tasks on the right. The static Show and Hide calls switch the
 * shared isShown flag and a full-screen dark overlay. Show also reloads both quest lists from the
 * player. One integer selection covers both lists: values below 10000 index active quests, and
 * 10000 or more index completed ones. Update watches for selection changes and rebuilds the task
 * arrays, and it also turns touch drags into scrolling. Start must run before Show, since it sets
 * the static window rect and overlay.
 */
using UnityEngine;

public class QuestsGUI : MonoBehaviour {
    /// <summary>
    /// Static so the static Show and Hide can set it. OnGUI and Update only draw and take touches
    /// while it is true.
    /// </summary>
    public static bool isShown = false;

    private const float inertiaDuration = 0.5f;

    public GUISkin skin;
    public Texture activeTask;
    public Texture doneTask;
    public GUITexture darkTexture;

    /// <summary>
    /// GetWindow exposes it, and each OnGUI call writes back the rect returned by GUILayout.Window.
    /// </summary>
    private static Rect winRect;
    private static GUITexture staticDarkTexture;

    /// <summary>
    /// taskTitles and taskCodes are parallel: entry i of each belongs to the same task of the
    /// selected quest.
    /// </summary>
    private string[] taskTitles = new string[0];
    private string[] taskCodes = new string[0];

    /// <summary>
    /// Holds the selection from the previous Update so that a change can be detected.
    /// </summary>
    private int lastSelectedQuest = 0;
    /// <summary>
    /// Encoded index, e.g. 2 is the third active quest and 10002 the third completed one.
    /// </summary>
    private int selectedQuest = 0;
    private string description;
    private string questReward;

    private string[] activeQuestTitles = new string[0];
    private QuestObject[] activeQuests = new QuestObject[0];

    private QuestObject[] completedQuests = new QuestObject[0];
    private string[] completedQuestTitles = new string[0];

    /// <summary>
    /// Derived in UpdateTaskList: the list that selectedQuest points into and its plain index
    /// there.
    /// </summary>
    private QuestObject[] currentQuests;
    private int realSelectedQuest;

    //swipe params
    private Vector2 questListScroll = Vector2.zero;
    private Vector2 descriptionScroll = Vector2.zero;

    /// <summary>
    /// Unfinished tasks get this blank icon, so every task row holds an icon label.
    /// </summary>
    private Texture emptyTexture = new Texture();

		public static Rect GetWindow {
				get {
						return winRect;
				}
		}

    void Start() {
        // A 750 by 500 window, scaled by the aspect multiplier, centred horizontally and 100
        // scaled units from the top.
        winRect = new Rect(Screen.width / 2 - 375 * GUIManager.currentAspectRatioMultipler, 100 * GUIManager.currentAspectRatioMultipler, 750 * GUIManager.currentAspectRatioMultipler, 500 * GUIManager.currentAspectRatioMultipler);
        staticDarkTexture = darkTexture;
        UpdateQuestList();
    }

    private void UpdateTaskList() {
        // E.g. selectedQuest 10001 picks completedQuests with realSelectedQuest 1, while 3 picks
        // activeQuests[3].
        currentQuests = selectedQuest >= 10000 ? completedQuests : activeQuests;
        realSelectedQuest = selectedQuest >= 10000 ? selectedQuest - 10000 : selectedQuest;
        // A selection that no longer fits the reloaded list shows nothing selected.
        if (realSelectedQuest < currentQuests.Length) {
            ParseTasksToArray(currentQuests[realSelectedQuest]);
            questReward = currentQuests[realSelectedQuest].RewardDescription;
        } else {
            ParseTasksToArray(null);
            questReward = Localization.GetValueByKey("None");
        }
    }

    /// <summary>
    /// Reloads both lists and resets list scrolling but keeps the selection index, which may now
    /// point past the end of its list.
    /// </summary>
    private void UpdateQuestList() {
        activeQuests = GameContext.Player.Quests.GetAllAssignedQuests();
        completedQuests = GameContext.Player.Quests.GetAllClosedQuests();
        ParseQuestsToArray();
        questListScroll = Vector2.zero;
        UpdateTaskList();
    }

    void Update() {
        // ShowJournal changes selectedQuest during OnGUI, so the task arrays are rebuilt on the
        // next Update.
        if (selectedQuest != lastSelectedQuest) {
            lastSelectedQuest = selectedQuest;
            descriptionScroll = Vector2.zero;
            UpdateTaskList();
        }
        // Only the first touch is used.
        if (isShown && Input.touches.Length > 0) {
            Touch touch = Input.touches[0];
            // The touch position has its origin at the bottom-left, so its y is flipped into the GUI
            // space of winRect, whose origin is at the top-left.
            Vector2 guiPosition = new Vector2(touch.position.x, Screen.height - touch.position.y);
            // The touch areas split the window 40/60, matching the column widths in ShowJournal.
            Rect scrollQuestRect = new Rect(winRect.x, winRect.y, winRect.width * 0.4f, winRect.height);
            Rect scrollDescrRect = new Rect(winRect.x + winRect.width * 0.4f, winRect.y, winRect.width * 0.6f, winRect.height);
            if (scrollQuestRect.Contains(guiPosition)) {
                switch (touch.phase) {
                    case TouchPhase.Began:
                        break;
                    case TouchPhase.Canceled:
                        break;
                    case TouchPhase.Moved:
                        // A drag in the list area adds the raw touch delta to both scroll axes. In
                        // the description area only y is scrolled.
                        questListScroll.x += touch.deltaPosition.x;
                        questListScroll.y += touch.deltaPosition.y;
                        break;
                    case TouchPhase.Stationary:
                        break;
                    default://Ended
                        break;
                }
            } else if (scrollDescrRect.Contains(guiPosition)) {
                switch (touch.phase) {
                    case TouchPhase.Began:
                        break;
                    case TouchPhase.Canceled:
                        break;
                    case TouchPhase.Moved:
                        descriptionScroll.y += touch.deltaPosition.y;
                        break;
                    case TouchPhase.Stationary:
                        break;
                    default://Ended
                        break;
                }
            }
        }
    }

    public static bool Show() {
        (FindObjectOfType(typeof(QuestsGUI)) as QuestsGUI).UpdateQuestList();
        isShown = true;
        // The overlay is resized to the current screen and enabled behind the window.
        staticDarkTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        staticDarkTexture.transform.position = Vector3.zero;
        staticDarkTexture.enabled = true;
        // Always returns true, as does Hide.
        return isShown;
    }

    public static bool Hide() {
        isShown = false;
        staticDarkTexture.enabled = false;
        return !isShown;
    }

    /// <summary>
    /// Copies the titles of each list into arrays of the same length, or into empty arrays when a
    /// list is empty.
    /// </summary>
    private void ParseQuestsToArray() {
        if (activeQuests.Length > 0) {
            activeQuestTitles = new string[activeQuests.Length];
            for (int i = 0; i < activeQuests.Length; i++) {
                activeQuestTitles[i] = activeQuests[i].QuestTitle;
            }
        } else {
            activeQuestTitles = new string[0];
        }

        if (completedQuests.Length > 0) {
            completedQuestTitles = new string[completedQuests.Length];
            for (int i = 0; i < completedQuests.Length; i++) {
                completedQuestTitles[i] = completedQuests[i].QuestTitle;
            }
        } else {
            completedQuestTitles = new string[0];
        }
    }

    private void ParseTasksToArray(QuestObject quest) {
        if (quest != null) {
            // Both arrays are sized by the quest's task count and filled in the order the quest
            // enumerates its tasks.
            taskTitles = new string[quest.GetNumberOfTasks()];
            taskCodes = new string[quest.GetNumberOfTasks()];
            int i = 0;
            foreach (QuestTask task in quest) {
                taskTitles[i] = task.TaskTitle;
                taskCodes[i] = task.SystemName;
                i++;
            }
        } else {
            // A null quest, meaning nothing is selected, leaves no tasks to list.
            taskTitles = new string[0];
            taskCodes = new string[0];
        }
    }

    void OnGUI() {
        if (isShown) {
            // Passing winRect in and taking it back lets GUILayout.Window keep the window's size
            // and position between frames.
            winRect = GUILayout.Window(WindowsID.QUESTSWINDOW, winRect, ShowJournal, string.Empty, GUIManager.GenerateStyle(skin.GetStyle("dialogWindow")));
        }
    }

    void ShowJournal(int windowID) {
        GUILayout.BeginHorizontal();

        GUILayout.BeginVertical(GUILayout.Width(winRect.width * 0.4f));
        questListScroll = GUILayout.BeginScrollView(questListScroll);
        selectedQuest = QuestSelectionGrid(selectedQuest);
        GUILayout.EndScrollView();
        GUILayout.EndVertical();
        GUILayout.Space(15 * GUIManager.currentAspectRatioMultipler);
        GUILayout.BeginVertical();
        descriptionScroll = GUILayout.BeginScrollView(descriptionScroll);
        // Empty state when the list being viewed has no quests or not the selected one.
        if (currentQuests == null || realSelectedQuest >= currentQuests.Length) {
            GUILayout.Label(Localization.GetValueByKey("QuestDetails"), GUIManager.GenerateStyle(skin.GetStyle("dialogTitle")));
            GUILayout.Label(Localization.GetValueByKey("NothingIsSelected"), GUIManager.GenerateStyle(skin.GetStyle("normalText")));
        } else {
            GUILayout.Label(currentQuests[realSelectedQuest].QuestTitle, GUIManager.GenerateStyle(skin.GetStyle("dialogTitle")));
            GUILayout.Label(currentQuests[realSelectedQuest].QuestDescription, GUIManager.GenerateStyle(skin.GetStyle("normalText")));
            GUILayout.Label("\n" + Localization.GetValueByKey("CompleteFollowingTasks"), GUIManager.GenerateStyle(skin.GetStyle("normalText")));
            GUILayout.Space(20 * GUIManager.currentAspectRatioMultipler);
            HWTaskList(taskTitles, 
						GUIManager.GenerateStyle(skin.GetStyle("tasksActive")), 
						GUIManager.GenerateStyle(skin.GetStyle("tasksDone")),
						GUIManager.GenerateStyle(skin.GetStyle("selectedActive")),
						GUIManager.GenerateStyle(skin.GetStyle("selectedDone")));
            // Trim removes any leading or trailing whitespace from the reward text after the
            // localized label.
            GUILayout.Label("\n" + Localization.GetValueByKey("Reward") + questReward.Trim(), GUIManager.GenerateStyle(skin.GetStyle("normalText")));
        }
        GUILayout.EndScrollView();
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Checks each task against the player's progress on every GUI pass, using the quest's
    /// SystemName and the task code at the same index. Done tasks get the done styles and icon.
    /// Others get the active styles and the blank icon.
    /// </summary>
    private void HWTaskList(string[] titles, GUIStyle taskActive, GUIStyle taskDone, GUIStyle descActive, GUIStyle descDone) {
        GUIStyle taskStyle, descStyle;
        Texture taskIcon;
        for (int i = 0; i < titles.Length; i++) {
            if (GameContext.Player.Quests.IsTaskCompleted(currentQuests[realSelectedQuest].SystemName, taskCodes[i])) {
                taskStyle = taskDone;
                descStyle = descDone;
                taskIcon = doneTask;
            } else {
                taskStyle = taskActive;
                descStyle = descActive;
                taskIcon = emptyTexture;
            }
            GUILayout.BeginHorizontal();
            // Tasks are numbered from 1 on screen.
            GUILayout.Label((i + 1).ToString() + ".", taskStyle);
            GUILayout.Space(21 * GUIManager.currentAspectRatioMultipler);
            GUILayout.Label(titles[i], taskStyle);
            GUILayout.Label(taskIcon);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Space(40 * GUIManager.currentAspectRatioMultipler);
            // The description is fetched by code from the selected quest, so it relies on
            // taskCodes matching that quest.
            GUILayout.Label(currentQuests[realSelectedQuest].GetTask(taskCodes[i]).TaskDescription, descStyle);
            GUILayout.EndHorizontal();
            GUILayout.Space(20 * GUIManager.currentAspectRatioMultipler);
        }
    }

    /// <summary>
    /// Draws both quest lists as buttons and returns the index of any button clicked this pass, or
    /// the passed selection if none. The matching selected style highlights the chosen button.
    /// </summary>
    private int QuestSelectionGrid(int currentlySelected) {
        int result = currentlySelected;
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(Localization.GetValueByKey("ActiveQuests"), GUIManager.GenerateStyle(skin.GetStyle("dialogTitle")));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        // With no active quests a placeholder label is shown. The completed section is left out
        // entirely when empty.
        if (activeQuests.Length <= 0) {
            GUILayout.Label(Localization.GetValueByKey("NoActiveQuests"), GUIManager.GenerateStyle(skin.GetStyle("normalQTTitle")));
        } else {
            for (int i = 0; i < activeQuests.Length; i++) {
                if (GUILayout.Button(activeQuests[i].QuestTitle, result == i ? GUIManager.GenerateStyle(skin.GetStyle("questListSelected")) : GUIManager.GenerateStyle(skin.GetStyle("questList")))) {
                    result = i;
                }
            }
        }

        GUILayout.Space(15 * GUIManager.currentAspectRatioMultipler);

        if (completedQuests.Length > 0) {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(Localization.GetValueByKey("CompletedQuests"), GUIManager.GenerateStyle(skin.GetStyle("dialogTitle")));
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            // Completed buttons run from 10000 upwards, so clicking the first one returns 10000
            // and UpdateTaskList maps it back to completedQuests[0].
            for (int i = 10000; i < completedQuests.Length + 10000; i++) {
                if (GUILayout.Button(completedQuests[i - 10000].QuestTitle, result == i ? GUIManager.GenerateStyle(skin.GetStyle("questListComplSelected")) : GUIManager.GenerateStyle(skin.GetStyle("questListCompl")))) {
                    result = i;
                }
            }
        }
        return result;
    }
}
