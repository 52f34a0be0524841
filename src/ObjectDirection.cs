/// <summary>
/// Names three directions, Left, Still and Right, valued 0, 1 and 2.
/// </summary>
public enum ObjectDirection {
	Left,
	Still,
	Right
}
