/// <summary>
/// Saved as Int32 with each creep of a game in progress. eNone is an empty slot in a wave
/// definition: nothing spawns for it.
/// </summary>
public enum CreepType {
	eNone = 0,
	eSlow = 1,
	eFast = 2,
	eNormal1 = 3,
	eNormal2 = 4,
	eNormal3 = 5,
	eBossSlow = 6,
	eBossFast = 7,
	eBossNormal1 = 8,
	eBossNormal2 = 9,
	eBossNormal3 = 10,
	eMegaboss = 11,
}
