/// <summary>
/// Saved as Int32. The value times 10 is the shift of a level's badge flags (0, 10, 20).
/// </summary>
public enum Difficulty {
	easy = 0,
	normal = 1,
	hard = 2,
}
