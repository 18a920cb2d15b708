/*
 * Draws the current score, which it shares with PlayingField through the static Score property.
 * The score appears as a caption and a number, tilted by 10 degrees at a fixed scaled position.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {
    
    public GUISkin skin;

    public static int Score { get; set; }
    
    private void Start()
    {
	
    }
    
    private void Update()
    {

    }

     private void OnGUI()
    {
         // Rotates the GUI drawing that follows by -10 degrees around a scaled pivot, which tilts
         // both labels.
         GUIUtility.RotateAroundPivot(-10, new Vector2(457 * GUIManager.currentAspectRatioMultipler, 683 * GUIManager.currentAspectRatioMultipler));
        GUILayout.BeginArea(new Rect(770 * GUIManager.currentAspectRatioMultipler + CameraSetupMinigame.left, 745 * GUIManager.currentAspectRatioMultipler, 200 * GUIManager.currentAspectRatioMultipler, 100 * GUIManager.currentAspectRatioMultipler));
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label("Score:", GUIManager.GenerateStyle(skin.GetStyle("match3score")));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        // The negative space pulls the number up 5 scaled units, closer to its caption.
        GUILayout.Space(-5 * GUIManager.currentAspectRatioMultipler);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(Score.ToString(), GUIManager.GenerateStyle(skin.GetStyle("veryBoldText")));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }
}
