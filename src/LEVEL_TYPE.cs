/// <summary>
/// Stored as Int32 in level files and saves. Survival levels go by three names: the pack lists and
/// level select say NORMAL, GameOverSummary says SURVIVAL, GameManager says GLORY (the only type
/// that ends after its last wave).
/// </summary>
public enum LEVEL_TYPE {
	LEVEL_TYPE_NORMAL = 0,
	LEVEL_TYPE_ENDLESS = 1,
	LEVEL_TYPE_DOORBUSTER = 2,
	LEVEL_TYPE_SURVIVAL = LEVEL_TYPE_NORMAL,
	LEVEL_TYPE_GLORY = LEVEL_TYPE_NORMAL,
}
