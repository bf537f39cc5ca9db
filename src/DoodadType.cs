/// <summary>
/// The doodad placed on the map (one prefab each in GameManager); saved as Int32 with each
/// obstacle of a game in progress.
/// </summary>
public enum DoodadType {
	eSmashedPiggyBank = 0,
	eS1 = 1,
	eS2 = 2,
	eS3 = 3,
	eL1 = 4,
	eL2 = 5,
	ePlate_L_Flat = 6,
	ePlate_S_Flat = 7,
	ePlate_S_Raised = 8,
	ePresent = 9,
	ePresent_Boomerang = 10,
	ePresent_Crossbow = 11,
	ePresent_Flashlight = 12,
	ePresent_JackOBlaster = 13,
	ePresent_PotOGold = 14,
	ePresent_Shuriken = 15,
	ePresent_Sparks = 16,
	ePresent_UFO = 17,
	ePresent_Whirlwind = 18,
	eSweater = 19,
}
