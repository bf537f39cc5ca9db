/*
 * Carries one inspector-set flag per tower type for a level; Start and Update are empty, so the
 * component only holds data and does no work of its own.
 */
using UnityEngine;

public class LevelData : MonoBehaviour 
{
	public bool canBuild_Glue;
	public bool canBuild_Blaster;
	public bool canBuild_Boomerang;
	public bool canBuild_Shuriken;
	public bool canBuild_Flashlight;
	public bool canBuild_PiggyBank;
	public bool canBuild_Battery;
	public bool canBuild_Crossbow;
	
	public bool canBuild_PotOGold;
	public bool canBuild_JackOBlaster;
	public bool canBuild_UFO;
	public bool canBuild_Spider;
	public bool canBuild_Whirlwind;
	public bool canBuild_Oil;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
