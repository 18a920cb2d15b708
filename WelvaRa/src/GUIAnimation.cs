using UnityEngine;

/// <summary>
/// Draws one frame of a sprite-sheet texture by clipping the whole sheet inside a GUI group and
/// shifting it so only the current cell shows.
/// </summary>
public class GUIAnimation : MonoBehaviour
{
    public Texture texture;

    // These three variables must match what you create in photoshop
    // The number of columns in your spritesheet grid
    public int columns;

    // The number of rows in your spritesheet grid
    public int rows;

    // The total number of animation frames excluding transparent empty frames
    public int totalCount;

    // The number of frames animated per second 
    public float framesPerSecond;

    /// <summary>
    /// Screen position of the clipping group; Draw and Draw2 use it as the top-left corner.
    /// </summary>
    public Vector2 coords;

    // The frame size in pixels
    private Vector2 size;

    /// <summary>
    /// Draw2 multiplies by half of this, so a Scale of 2 draws frames at their pixel size.
    /// </summary>
    public float Scale { get; set; }

#region Unity Functions

    /// <summary>
    /// Integer division sets the cell size, so a 512x256 sheet with 4 columns and 2 rows gives
    /// 128x128 frames; columns or rows of zero throw here.
    /// </summary>
    private void Start()
    {
        // Setup the size variable for calulating the offset
        size = new Vector2(texture.width / columns, texture.height / rows);
    }

    /// <summary>
    /// Call the Draw() function in the ongui event
    /// </summary>
    public void Draw()
    {
        // The current frame to display expressed as an int
        int index = (int)(Time.time * framesPerSecond);

        // Ensure that it never goes out of range or into the empty cells
        index = index % totalCount;

        // pos.x holds the column uv position
        int pos_x = index % columns;

        // row.x holds the row uv position
        int row_x = index / columns;

        // Calculate the frame offsets
        var coords = new Rect(-pos_x * size.x * GUIManager.currentAspectRatioMultipler + pos_x * 3, -row_x * size.y * GUIManager.currentAspectRatioMultipler + row_x * 3, texture.width * GUIManager.currentAspectRatioMultipler, texture.height * GUIManager.currentAspectRatioMultipler);

        // Make the texture for the current frame visible
        GUI.BeginGroup(new Rect(this.coords.x + 8f * GUIManager.currentAspectRatioMultipler , this.coords.y +  8f * GUIManager.currentAspectRatioMultipler, size.x * GUIManager.currentAspectRatioMultipler, size.y * GUIManager.currentAspectRatioMultipler));

        // The label is larger than the group, and the group clips everything outside the current
        // cell.
        GUI.Label(coords, texture);

        GUI.EndGroup();
    }

    public void Draw2()
    {
        // The current frame to display expressed as an int
        int index = (int)(Time.time * framesPerSecond);

        // Ensure that it never goes out of range or into the empty cells
        index = index % totalCount;

        // pos.x holds the column uv position
        int pos_x = index % columns;

        // row.x holds the row uv position
        int row_x = index / columns;

        // Calculate the frame offsets
        Rect coords = new Rect(-pos_x * size.x, -row_x * size.y, texture.width, texture.height);

        // Make the texture for the current frame visible
        GUI.BeginGroup(new Rect(this.coords.x, this.coords.y, size.x * Scale * 0.5f, size.y * Scale * 0.5f));
        // Offsets and sizes are scaled by the same factor as the group, so the chosen cell stays
        // aligned with the clip rect.
        GUI.Label(new Rect(coords.x * Scale * 0.5f, coords.y * Scale * 0.5f, texture.width * Scale * 0.5f, texture.height * Scale * 0.5f), texture);
        GUI.EndGroup();
    }

#endregion
}
