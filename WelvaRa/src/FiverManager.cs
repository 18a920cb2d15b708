/*
 * Runs the tile-flipping challenge on top of BaseChallengeGame. Start builds the board and, if a
 * saved pattern is present, restores it. Each press that raycasts onto a tile flips that tile's
 * cross, then either triggers Win when all tiles are checked or counts a move. GetState and
 * LoadState save and reapply the checked pattern.
 */
using UnityEngine;

public class FiverManager : BaseChallengeGame
{
    #region Public variables

    public Material tileMaterialWhite;
    public Material tileMaterialBlack;

    public FiverBoard board;

    [HideInInspector]
    public int moves = 0;

    public bool[,] state;
    #endregion

    [UnityEngine.ContextMenu("Init")]
    void Start()
    {
        board.Init(this);
        if (state != null)
        {
            LoadState(state);
        }
    }

    protected override void Update()
    {
        // Keeps the base loss check for presses outside minigameBounds.
        base.Update();

        if (PointerControl.CheckPointerDown())
        {
            Ray ray = Camera.main.ScreenPointToRay(PointerControl.GetPointerPosition());

            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, 100f))
            {
                if (hit.transform.name == "FiverTile")
                {
                    hit.transform.GetComponent<FiverTile>().MouseDown();

                    if (board.CheckWin())
                    {
                        Win();
                    }
                    else
                    {
                        // The winning press is not counted in moves.
                        moves++;
                    }
                }
            }
        }
    }
    
    public void LoadState(bool[,] f)
    {
    	for (int i = 0; i < board.countX; i++)
		{
			for (int j = 0; j < board.countY; j++)
			{
				// This toggles rather than sets, so it reproduces f only on a board that starts
				// all unchecked, as the fresh board from Init does. f must cover countX × countY.
				if(f[i,j]) {
					board.field[i,j].SwitchColor();
				}
			}
		}
    }
    
    public bool[,] GetState()
    {
    	bool [,] f = new bool[board.countX, board.countY];
    	for (int i = 0; i < board.countX; i++)
		{
			for (int j = 0; j < board.countY; j++)
			{
				if(board.field[i,j].isChecked) {
					f[i,j] = true;
				}
			}
		}
		return f;
    }
    
    #region Greetings
    void OnGUI()
    {
    }
    #endregion
}
