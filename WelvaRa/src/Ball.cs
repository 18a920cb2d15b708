using UnityEngine;

/// <summary>
/// A fired ball: counts the pins it converts and is destroyed once it drops below the board.
/// </summary>
public class Ball : MonoBehaviour
{
    public int Hits;

    public void AddHitToBall()
    {
        Hits++;
    }

    private void Update()
    {
        // The board fills the view, so a ball under the bottom edge of the screen has left it.
        if (Camera.mainCamera.WorldToScreenPoint(transform.position).y < 0)
        {
            Destroy(gameObject);
        }
    }
}
