/// <summary>
/// In the order of the game scenes GameScene_1_Graveyard to GameScene_12_Robots. Indexes the level
/// select preview prefab arrays, which hold one more entry for eLocked.
/// </summary>
public enum Tileset {
	eGraveyard = 0,
	eMars = 1,
	eOcean = 2,
	eJurassicPark = 3,
	eValentinesDay = 4,
	eStPatricksDay = 5,
	eEaster = 6,
	e4thOfJuly = 7,
	eHalloween = 8,
	eThanksgiving = 9,
	eChristmas = 10,
	eFuturama = 11,
	eLocked = 12,
}
