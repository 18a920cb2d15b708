/*
 * One tile of the board: a press flips it and its in-bounds orthogonal neighbours, and SwitchColor
 * keeps the material in step with isChecked.
 */
using UnityEngine;

public class FiverTile : MonoBehaviour {
	
	public FiverManager manager;
	public int x = 0;
	public int y = 0;
	public bool isChecked = false;
	
	public void MouseDown () {
		// A corner press flips 3 tiles, an edge press 4 and an inner press 5.
		manager.board.field[x, y].SwitchColor();
		if (x - 1 >= 0 ) {manager.board.field[x-1, y].SwitchColor();}
		if (y - 1 >= 0 ) {manager.board.field[x, y-1].SwitchColor();}
		if (x + 1 < manager.board.countX) {manager.board.field[x+1, y].SwitchColor();}
		if (y + 1 < manager.board.countY) {manager.board.field[x, y+1].SwitchColor();}
	}

	public void SwitchColor () {
		isChecked = !isChecked;
		if (isChecked)
		{
			renderer.material = manager.tileMaterialBlack;
		}
		else
		{
			renderer.material = manager.tileMaterialWhite;
		}
	}
}
