/*
 * Stores Inspector-set row and column counts for a mode; nothing here reads them.
 */
using UnityEngine;

public class MoveMode : MonoBehaviour {
	//游戏模式气泡数组大小
	public int boxRow;
	public int boxCol;
}
