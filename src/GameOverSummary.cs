/*
 * Builds the end-of-level summary screen from the GameManager's final state. It first derives a
 * badge bit mask from difficulty, level type, bed HP, destroyed doodads and whether anything was
 * sold, and shows the matching badge objects. On a win it unlocks the next level. It then logs a
 * Game_Over analytics event, computes the difficulty-scaled bonuses and total, and submits
 * leaderboard scores. Last, it stores the score with difficulty-shifted flags and reports
 * achievements if the gold-star count changed. The flags must be complete before analytics and
 * storage read them, and the gold-star count is read on both sides of the score report.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameOverSummary : MonoBehaviour
{
    public tk2dTextMesh winOrLoseMessage;
    public tk2dTextMesh unlockedNewLevelMessage;

    public tk2dTextMesh baseScoreValue;
    public tk2dTextMesh cashBonusValue;
    public tk2dTextMesh waveBonusValue;
    public tk2dTextMesh defeatAllCreeps;
    public tk2dTextMesh defeatAllCreepsBonus;
    public tk2dTextMesh destroyAllDoodadsBonus;
    public tk2dTextMesh perfectBonus;
    public tk2dTextMesh totalValue;

    public GameObject badge_easy;
    public GameObject badge_normal;
    public GameObject badge_hard;
    public GameObject badge_creeps;
    public GameObject badge_noSale;
    public GameObject badge_obstacles;
    public GameObject badge_perfect;
    public GameObject badge_win;

    private GameManager gameManager;

    //badge flags
    static uint BADGE_FLAGS_DIFFICULTY_EASY = (1 << 0);
    /// <summary>
    /// Bits 0 to 7 each mark one badge. They stay below bit 10, so the shift by 10 or 20 in
    /// UpdateDisplay keeps each difficulty's flags in its own group.
    /// </summary>
    static uint BADGE_FLAGS_DIFFICULTY_NORMAL = (1 << 1);
    static uint BADGE_FLAGS_DIFFICULTY_HARD = (1 << 2);
    static uint BADGE_FLAGS_DEFEATED_ALL_CREEPS = (1 << 3);
    static uint BADGE_FLAGS_DIDNT_SELL = (1 << 4);
    static uint BADGE_FLAGS_DESTROYED_ALL_DOODADS = (1 << 5);
    static uint BADGE_FLAGS_EARNED_GOLD_STAR = (1 << 6);  //did everything
    static uint BADGE_FLAGS_YOU_WON = (1 << 7);

	// Use this for initialization
	void Start () 
    {
        
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// Does all the work in one pass: badge flags and badge objects, win or lose text and level
    /// unlocks, analytics, score lines and total, leaderboards, stored score, then achievements.
    /// </summary>
    private void UpdateDisplay()
    {
        //add flags for IGC to use to determine medal awards
        //start fresh
        badge_easy.SetActiveRecursively(false);
        badge_normal.SetActiveRecursively(false);
        badge_hard.SetActiveRecursively(false);
        badge_creeps.SetActiveRecursively(false);
        badge_noSale.SetActiveRecursively(false);
        badge_obstacles.SetActiveRecursively(false);
        badge_perfect.SetActiveRecursively(false);
        badge_win.SetActiveRecursively(false);
        
        //get a reference to the game manager
        if (!gameManager)
        {
            // The GameManager is found by object name once and cached in the field for later
            // calls.
            GameObject go = GameObject.Find("GameManager");
            gameManager = go.GetComponent<GameManager>();
        }

        // Clearing the flags first keeps bits from an earlier call from carrying into this result.
        gameManager.badgeFlags = 0;

        //difficulty flags
        if (gameManager.currentGameDifficulty == Difficulty.easy)
        {
            gameManager.badgeFlags |= BADGE_FLAGS_DIFFICULTY_EASY;
            badge_easy.SetActiveRecursively(true);
        }
        if (gameManager.currentGameDifficulty == Difficulty.normal)
        {
            gameManager.badgeFlags |= BADGE_FLAGS_DIFFICULTY_NORMAL;
            badge_normal.SetActiveRecursively(true);
        }
        if (gameManager.currentGameDifficulty == Difficulty.hard)
        {
            gameManager.badgeFlags |= BADGE_FLAGS_DIFFICULTY_HARD;
            badge_hard.SetActiveRecursively(true);
        }

        //DESTROYED_ALL_DOODADS flag
        if (gameManager.AllDoodadsAreDestroyed())
        {
            gameManager.badgeFlags |= BADGE_FLAGS_DESTROYED_ALL_DOODADS;
            badge_obstacles.SetActiveRecursively(true);
        }

        //--------------
        //ALL LEVEL TYPES
        //--------------

        int bonusTallyMinusSatisfiedCreeps = 0;
        int bonusTallyForPerfectScore = 0;

        // Survival awards defeat-all-creeps and the gold star only when bedHP is exactly 10. It
        // shows the win badge for any bedHP above 0.
        if (gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_SURVIVAL)
        {
            //win condition - the bed is still alive
            if (gameManager.bedHP > 0)
                badge_win.SetActiveRecursively(true);

            //DEFEAT_ALL_CREEPS flag
            if (gameManager.bedHP == 10)
            {
                gameManager.badgeFlags |= BADGE_FLAGS_DEFEATED_ALL_CREEPS;
                badge_creeps.SetActiveRecursively(true);
            }

            //--------------
            //EARNED_GOLD_STAR - all subgoals are completed.  Ignore the Never Sold badge for determining gold star
            //--------------
            if (gameManager.bedHP == 10 &&
                gameManager.AllDoodadsAreDestroyed())
            {
                gameManager.badgeFlags |= BADGE_FLAGS_EARNED_GOLD_STAR;
                badge_perfect.SetActiveRecursively(true);

                // The perfect bonus is 75000 on easy, 100000 on normal and 150000 on hard. It
                // stays 0 without a gold star.
                if (gameManager.currentGameDifficulty == Difficulty.easy)
                    bonusTallyForPerfectScore = 75000;
                if (gameManager.currentGameDifficulty == Difficulty.normal)
                    bonusTallyForPerfectScore = 100000;
                if (gameManager.currentGameDifficulty == Difficulty.hard)
                    bonusTallyForPerfectScore = 150000;

            }

            //work the difficulty conversion
            bonusTallyMinusSatisfiedCreeps = gameManager.bedHP == 10 ? 40000 : 0;

            // Scaling example for a 40000 bonus: easy gives (int)(40000*0.66f) = 26400, hard gives
            // (int)(40000*1.33f) = 53200, and normal keeps 40000.
            if (gameManager.currentGameDifficulty == Difficulty.easy)
                bonusTallyMinusSatisfiedCreeps = (int)((float)bonusTallyMinusSatisfiedCreeps * 0.66f);

            if (gameManager.currentGameDifficulty == Difficulty.hard)
                bonusTallyMinusSatisfiedCreeps = (int)((float)bonusTallyMinusSatisfiedCreeps * 1.33f);

            // The same two text meshes are shared by every level type. Survival labels the line
            // "Defeated All Creeps", and endless or doorbuster relabels it "Didn't Sell".
            defeatAllCreepsBonus.text = "" + bonusTallyMinusSatisfiedCreeps;
            defeatAllCreepsBonus.Commit();

            //---
            defeatAllCreeps.text = "Defeated All Creeps";
            defeatAllCreeps.Commit();
        }
        // Endless always counts as a win. Doorbuster needs bedHP above 0. Here the gold star needs
        // all doodads destroyed and nothing sold, and bed HP plays no part in it.
        if (gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_ENDLESS ||
            gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER)
        {
            //win condition for endless
            if (gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_ENDLESS)
                badge_win.SetActiveRecursively(true);
            //win condition for doorbuster
            if (gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER && gameManager.bedHP > 0)
                badge_win.SetActiveRecursively(true);

            //DIDNT_SELL flag
            if (!gameManager.soldSomething)
            {
                gameManager.badgeFlags |= BADGE_FLAGS_DIDNT_SELL;
                badge_noSale.SetActiveRecursively(true);
            }

            //--------------
            //EARNED_GOLD_STAR - all subgoals are completed.
            //--------------
            if (gameManager.AllDoodadsAreDestroyed() && !gameManager.soldSomething)
            {
                gameManager.badgeFlags |= BADGE_FLAGS_EARNED_GOLD_STAR;
                badge_perfect.SetActiveRecursively(true);

                if (gameManager.currentGameDifficulty == Difficulty.easy)
                    bonusTallyForPerfectScore = 75000;
                if (gameManager.currentGameDifficulty == Difficulty.normal)
                    bonusTallyForPerfectScore = 100000;
                if (gameManager.currentGameDifficulty == Difficulty.hard)
                    bonusTallyForPerfectScore = 150000;
            }

            // The 40000 bonus goes to a player who never sold, scaled by difficulty as in
            // survival.
            bonusTallyMinusSatisfiedCreeps = !gameManager.soldSomething ? 40000 : 0;

            if (gameManager.currentGameDifficulty == Difficulty.easy)
                bonusTallyMinusSatisfiedCreeps = (int)((float)bonusTallyMinusSatisfiedCreeps * 0.66f);

            if (gameManager.currentGameDifficulty == Difficulty.hard)
                bonusTallyMinusSatisfiedCreeps = (int)((float)bonusTallyMinusSatisfiedCreeps * 1.33f);

            defeatAllCreepsBonus.text = "" + bonusTallyMinusSatisfiedCreeps;
            defeatAllCreepsBonus.Commit();

            //---
            defeatAllCreeps.text = "Didn't Sell";
            defeatAllCreeps.Commit();
        }


        // A win is any non-endless level with bedHP above 0, or any endless level. Only a win sets
        // the YOU_WON bit and may unlock levels.
        if ((gameManager.def.levelType != LEVEL_TYPE.LEVEL_TYPE_ENDLESS && (gameManager.bedHP > 0)) //doorbuster, survival
            || (gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_ENDLESS)) //endless
        {
            //YOU_WIN
            gameManager.badgeFlags |= BADGE_FLAGS_YOU_WON;

            //set the message
            winOrLoseMessage.text = "Congratulations, You Win!";
            winOrLoseMessage.Commit();

            //bool to do one final summary report
            bool gotolevelonlist = false;

            if (gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_SURVIVAL)
            {
                //IMPORTANT:  Unlock the next level in the tile sets
                if (GlobalData._currentLevelIndex <= GlobalData._survivalLevelIDs.Length - 2)
                {
                    if(!Creeps1FileIO.IsLevelUnlocked(GlobalData._survivalLevelIDs[GlobalData._currentLevelIndex+1]))
                    {
                        Creeps1FileIO.UnlockLevel(GlobalData._survivalLevelIDs[GlobalData._currentLevelIndex + 1]);
                        gotolevelonlist = true;
                    }
                }

                //also, unlock the equivalent endurance level
                if (GlobalData._enduranceLevelIDs != null)
                {
                    // The endurance level at the same index as the current survival level is also
                    // unlocked, when that list exists.
                    if (!Creeps1FileIO.IsLevelUnlocked(GlobalData._enduranceLevelIDs[GlobalData._currentLevelIndex]))
                    {
                        Creeps1FileIO.UnlockLevel(GlobalData._enduranceLevelIDs[GlobalData._currentLevelIndex]);
                        gotolevelonlist = true;
                    }
                }
            }
            if (gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER)
            {
                //IMPORTANT:  Unlock the next level in the tile sets
                if (GlobalData._currentLevelIndex <= GlobalData._doorbusterLevelIDs.Length - 2)
                {
                    // Doorbuster uses the same rule for a next level as survival.
                    if (!Creeps1FileIO.IsLevelUnlocked(GlobalData._doorbusterLevelIDs[GlobalData._currentLevelIndex + 1]))
                    {
                        Creeps1FileIO.UnlockLevel(GlobalData._doorbusterLevelIDs[GlobalData._currentLevelIndex + 1]);
                        gotolevelonlist = true;
                    }
                }
            }

            //set the GOTO message to the player
            unlockedNewLevelMessage.text = gotolevelonlist ? "New Level Unlocked!" : "";
            unlockedNewLevelMessage.Commit();
        }

        else //YOU_LOSE
        {
            //set the message
            winOrLoseMessage.text = "Game Over!";
            winOrLoseMessage.Commit();

            //clear out the GOTO menu - also on losing, they don't get to progress to the next level
            unlockedNewLevelMessage.text = "";
            unlockedNewLevelMessage.Commit();
        }

        //report to analytics level and win
        {
            //Hash
            Dictionary<string, string> Parameters = new Dictionary<string, string>();
            // Won and Earned_Gold_Star read the finished flags. Difficulty maps anything not easy
            // or normal to "Hard". The agent drops the event unless an analytics session is in
            // progress.
            Parameters.Add("Won", ((gameManager.badgeFlags & BADGE_FLAGS_YOU_WON) != 0) ? "Yes" : "No");
            Parameters.Add("Earned_Gold_Star", ((gameManager.badgeFlags & BADGE_FLAGS_EARNED_GOLD_STAR) != 0) ? "Yes" : "No");
            Parameters.Add("Level_ID", "" + gameManager.def.levelID);
            Parameters.Add("Level_Name", gameManager.def.name);
            Parameters.Add("Difficulty", ( "" + ( (gameManager.currentGameDifficulty == Difficulty.easy) ? "Easy" :
                                                  (gameManager.currentGameDifficulty == Difficulty.normal) ? "Normal" : "Hard")));

            //Log an Event, Optional parameters are available
            FlurryAgent.LogEvent("Game_Over", Parameters);
        }

        //computeScore
        //=====================
        //==SCORING PROTOCOL
        //=====================

        //score = straight tower kills with no multipliers
        baseScoreValue.text = "" + gameManager.currentScore;
        // The base score is the GameManager's currentScore as it stands, with no multiplier.
        baseScoreValue.Commit();

        //cash bonus = (10 x coins) + (10 x sparks)
        int cashbonus = (gameManager.numCoins * 10) + (gameManager.numSparks * 10);
        // Example: 25 coins and 12 sparks give 250 + 120 = 370.
        cashBonusValue.text = "" + cashbonus;
        cashBonusValue.Commit();

        //wave bonus = match difficulty multipliers
        int waveBonus = (gameManager.currentWave) * 1000;
        // Example: wave 12 gives 12000, which becomes 7920 on easy and 15960 on hard.
        if (gameManager.currentGameDifficulty == Difficulty.easy)
            waveBonus = (int)((float)waveBonus * 0.66f);
        if (gameManager.currentGameDifficulty == Difficulty.hard)
            waveBonus = (int)((float)waveBonus * 1.33f);
        
        waveBonusValue.text = "" + waveBonus;
        waveBonusValue.Commit();

        //destroy all doodads bonus - during endless, survival
        int allDoodadsDestroyedBonus = gameManager.AllDoodadsAreDestroyed() ? 60000 : 0;
        // The doodad bonus of 60000 becomes 39600 on easy and 79800 on hard, and is 0 if any
        // doodad remains.
        if (gameManager.currentGameDifficulty == Difficulty.easy)
            allDoodadsDestroyedBonus = (int)((float)allDoodadsDestroyedBonus * 0.66f);

        if (gameManager.currentGameDifficulty == Difficulty.hard)
            allDoodadsDestroyedBonus = (int)((float)allDoodadsDestroyedBonus * 1.33f);
        
        destroyAllDoodadsBonus.text = "" + allDoodadsDestroyedBonus;
        destroyAllDoodadsBonus.Commit();

        //display perfect bonus
        perfectBonus.text = "" + bonusTallyForPerfectScore;
        // Shows the gold-star bonus set in the level-type branches, or 0.
        perfectBonus.Commit();

        //total = score + cash bonus + wave bonus + (all the rest of the post-game tallies)
        int total = gameManager.currentScore +
                    cashbonus +
                    waveBonus +
                    bonusTallyMinusSatisfiedCreeps +
                    allDoodadsDestroyedBonus +
                    bonusTallyForPerfectScore;

        // The total adds the raw score to every bonus computed above, including the line shown as
        // defeated-creeps or didn't-sell.
        totalValue.text = "" + total;
        totalValue.Commit();

        //=====================
        //Record the level and score with badges in Android FileIO
        //=====================
        uint badgeFlagsForAndroidPrefs = gameManager.badgeFlags;
        // Easy flags stay in bits 0 to 7, normal moves to bits 10 to 17, and hard to 20 to 27.
        // Example: a normal win with a gold star is 2|64|128 = 194, stored as 194<<10 = 198656.
        if (gameManager.currentGameDifficulty == Difficulty.normal)
            badgeFlagsForAndroidPrefs <<= 10;
        if (gameManager.currentGameDifficulty == Difficulty.hard)
            badgeFlagsForAndroidPrefs <<= 20;

        //Submit Total Score to leaderboard only if Play Games is signed in
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
          // The total goes to the leaderboard for the level type, and endless uses the endurance
          // board. Nothing is sent unless Play Games is connected.
          if (gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_SURVIVAL) 
          {
                Singletone<GooglePlayManager>.instance.submitScore("leaderboard_survival", total);
          } 
          else if (gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_ENDLESS)
          {
			Singletone<GooglePlayManager>.instance.submitScore("leaderboard_endurance", total);
          }
          else if (gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER)
          {
            Singletone<GooglePlayManager>.instance.submitScore("leaderboard_doorbuster", total);

		  }
		}
		
        // The gold-star count is read before and after ReportScoreForLevel. A difference means
        // this report changed the stored stars.
        int goldStarsBefore = Creeps1FileIO.GetGrandTotalGoldStars(false);

        //Report scores and badges for the level ID to the Android file system
        gameManager.ReportScoreForLevel(gameManager.def.levelID, total, badgeFlagsForAndroidPrefs);

        int goldStarsAfter = Creeps1FileIO.GetGrandTotalGoldStars(false);

        // On a change, the new gold-star count goes to its leaderboard, and each incremental
        // achievement rises by exactly 1, however many stars were gained.
        if (goldStarsBefore != goldStarsAfter && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
            Singletone<GooglePlayManager>.instance.submitScore("leaderboard_gold_stars", goldStarsAfter);

            // This achievement is reported only when the new total is exactly 1.
            if (goldStarsAfter == 1) {
                //Achievement One for the Road
                Singletone<GooglePlayManager>.instance.reportAchievement("achievement_one_for_the_road");
            }
            //every time
            //Achievement Super Star
            Singletone<GooglePlayManager>.instance.incrementAchievement("achievement_super_star", 1);
			
			//Achievement Marshal
            Singletone<GooglePlayManager>.instance.incrementAchievement("achievement_marshal", 1);
			
            //Achievement Sheriff
            Singletone<GooglePlayManager>.instance.incrementAchievement("achievement_sheriff", 1);
			
            //Achievement Deputy
            Singletone<GooglePlayManager>.instance.incrementAchievement("achievement_deputy", 1);
			
            //Achievement It's full of stars!
            Singletone<GooglePlayManager>.instance.incrementAchievement("achievement_its_full_of_stars", 1);
			
            //Achievement Obsessed
            Singletone<GooglePlayManager>.instance.incrementAchievement("achievement_obsessed", 1);
			
            //Achievement A Mile a Minute
            Singletone<GooglePlayManager>.instance.incrementAchievement("achievement_a_mile_a_minute", 1);
			
            //Achievement Over the Hill
            Singletone<GooglePlayManager>.instance.incrementAchievement("achievement_over_the_hill", 1);
			
            //Achievement The Perfect 10
            Singletone<GooglePlayManager>.instance.incrementAchievement("achievement_the_perfect_10", 1);
        }

    }
}
