/*
 * Reads progress counts from GameDataManager and pushes them to Google Play achievements and
 * leaderboards through the GooglePlayManager singleton. Each public method gets its count, returns
 * early unless the Google Play connection is in the connected state, and then sets steps, unlocks
 * an achievement or submits a score by indexing into the two id arrays. Achievement entries are
 * grouped by caller: 1 to 5 track the level count, 6 to 11 total stars, 12 to 17 three-star
 * levels, and 18 to 24 action counts. setPercentNumber reports to Game Center instead and keeps
 * its last ratio in the percent field.
 */
using UnityEngine;

/// <summary>
/// Pushes level, star and action counts to Google Play achievements and leaderboards.
/// </summary>
public class PushUserData : Singleton<PushUserData>  {
	/// <summary>
	/// Written and read only inside setPercentNumber, so it holds the last ratio that method
	/// computed.
	/// </summary>
	private float percent;

    /// <summary>
    /// Index 0 is never used by the methods below.
    /// </summary>
    public static string[] googleAchievementId ={ "ACHIEVEMENT_ID_01", "ACHIEVEMENT_ID_02", "ACHIEVEMENT_ID_03", "ACHIEVEMENT_ID_04", "ACHIEVEMENT_ID_05", "ACHIEVEMENT_ID_06", "ACHIEVEMENT_ID_07", "ACHIEVEMENT_ID_08", "ACHIEVEMENT_ID_09", "ACHIEVEMENT_ID_10", "ACHIEVEMENT_ID_11", "ACHIEVEMENT_ID_12", "ACHIEVEMENT_ID_13", "ACHIEVEMENT_ID_14", "ACHIEVEMENT_ID_15", "ACHIEVEMENT_ID_16", "ACHIEVEMENT_ID_17", "ACHIEVEMENT_ID_18", "ACHIEVEMENT_ID_19", "ACHIEVEMENT_ID_20", "ACHIEVEMENT_ID_21", "ACHIEVEMENT_ID_22", "ACHIEVEMENT_ID_23", "ACHIEVEMENT_ID_24", "ACHIEVEMENT_ID_25" ,};
    /// <summary>
    /// Leaderboards sends the level number to entry 0 and the star total to entry 1.
    /// </summary>
    public static string[] googleLoaderBoardId ={ "LEADERBOARD_ID_01", "LEADERBOARD_ID_02"};
	/// <summary>
	/// 关卡开放度相关
	/// </summary>
	public void PushLevelMessage(int increment)
	{
		// Returns without sending when Google Play is not connected.
		int number=GameDataManager.Instance.getLevelNumber();
       
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            return;
        }

        // Entries 1 to 5 all get the same level count as steps; each unlocks once its steps reach
        // the total.
        for (int i = 1; i <= 5;i++ )
        {
            GPAchievement achievement = SA_Singleton<GooglePlayManager>.Instance.GetAchievement(googleAchievementId[i]);
            // The full level count is sent on every call, not a difference, so calling twice with
            // the same progress sends the same value.
            SA_Singleton<GooglePlayManager>.Instance.SetStepsImmediate(achievement.Id, number);
            
            // CurrentSteps is read from the achievement just fetched, so a step set in this call
            // may not be counted yet.
            if (achievement.CurrentSteps == achievement.TotalSteps)
            {
                SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(achievement.Id);
            }
        }

	}
	 
    /// <summary>
    /// 获取星星相关
    /// </summary>
    /// <returns></returns>
	public void PushStarMessage( int res)
    {
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            return;
        }
		
        // Computed once before the loop, so all six star achievements get the same total.
        int totalStars = getStarNumber();

        // Entries 6 to 11 get the total stars.
        for (int i = 6; i <= 11; i++)
        {
            GPAchievement achievement = SA_Singleton<GooglePlayManager>.Instance.GetAchievement(googleAchievementId[i]);
            SA_Singleton<GooglePlayManager>.Instance.SetStepsImmediate(achievement.Id, totalStars);
            if (achievement.CurrentSteps == achievement.TotalSteps)
            {
                SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(achievement.Id);
            }
            
        }
        
	}
    /// <summary>
    /// CurrentNumber * 100 is an int product made before the float division, so very large counts
    /// overflow first. A TargetNumber of zero gives infinity or NaN; neither is below 100, so it
    /// falls to the once-only branch.
    /// </summary>
    private void setPercentNumber(int CurrentNumber, float TargetNumber, string NativeID)
    {
        // Scales to percent, e.g. 30 of 120 gives 25.
        percent = CurrentNumber * 100 / TargetNumber;
        if (percent < 100)
        {
            // Below 100 percent nothing is stored, so each call reports again.
            GameCenterManager.SubmitAchievementNoCache(percent, NativeID);
        }
        else
        {
            // A PlayerPrefs flag keyed by the achievement id makes the 100 percent report go out
            // only once.
            if (PlayerPrefs.GetInt(NativeID, 0) == 0)
            {
                // The flag is written before the submit, and clearing this PlayerPrefs key lets
                // the 100 percent report go out again.
                PlayerPrefs.SetInt(NativeID, 1);
                GameCenterManager.SubmitAchievementNoCache(100, NativeID);
            }
        }
    }

    /// <summary>
    /// Unlocks the three-star achievement for each of levels 15, 22, 36, 90, 109 and 160.
    /// </summary>
    public void PushLevelStarMessage()
    {
        // Stars are read even when offline, because the connection check only happens inside
        // PushLevelStar2.
        int stars = 0;
        stars = GameDataManager.Instance.getLevelStar(15);
        if (stars == 3)
        {
            PushLevelStar2(15);
        }
        stars = GameDataManager.Instance.getLevelStar(22);
        if (stars == 3)
        {
            PushLevelStar2(22);
        }
        stars = GameDataManager.Instance.getLevelStar(36);
        if (stars == 3)
        {
            PushLevelStar2(36);
        }
        stars = GameDataManager.Instance.getLevelStar(90);
        if (stars == 3)
        {
            PushLevelStar2(90);
        }
        stars = GameDataManager.Instance.getLevelStar(109);
        if (stars == 3)
        {
            PushLevelStar2(109);
        }
        stars = GameDataManager.Instance.getLevelStar(160);
        if (stars == 3)
        {
            PushLevelStar2(160);
        }
        
    }

    
    /// <summary>
    /// For example, a level number of 9 sums levels 1 to 10. When the level number already equals
    /// G.GameMaxLevel, the +1 is capped back to G.GameMaxLevel.
    /// </summary>
    private int getStarNumber()
    {

        // Adds stars from level 1 to one past the current level, capped at G.GameMaxLevel.
        int levelnumber = GameDataManager.Instance.getLevelNumber()+1;
        
        if (levelnumber > G.GameMaxLevel)
        {
            levelnumber = G.GameMaxLevel;
        }
        int totalStars = 0;
        for (int i = 1; i <= levelnumber; i++)
        {
            int star = GameDataManager.Instance.getLevelStar(i);
            totalStars += star;
        }

        return totalStars;
    }

    /// <summary>
    /// Maps exactly six level numbers to entries 12 to 17. Any other level number matches no branch
    /// and does nothing.
    /// </summary>
    void PushLevelStar2(int LevelNumber)
    {
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            return;
        }
        
        if (LevelNumber == 15)
        {
            SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(googleAchievementId[12]);
        } 
        else if (LevelNumber == 22)
        {
            SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(googleAchievementId[13]);
        }
        else if (LevelNumber == 36)
        {
           SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(googleAchievementId[14]);
        }
        else if (LevelNumber == 90)
        {
           SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(googleAchievementId[15]);
        }
        else if (LevelNumber == 109)
        {
          SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(googleAchievementId[16]);
        }
        else if (LevelNumber == 160)
        {
            SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(googleAchievementId[17]);
        }
    }


    public void ShootRainbow()
    {
        // The count is read before the connection check, so it is fetched even when nothing is
        // sent.
        int number = GameDataManager.Instance.getRainbowNumber();
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            return;
        }
        // Entry 18 gets the rainbow count as its steps.
        SA_Singleton<GooglePlayManager>.Instance.SetStepsImmediate(googleAchievementId[18], number);
    }
    public void ShootCleanBall()
    {
        int number = GameDataManager.Instance.getCleanNumber();
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            return;
        }
        // Entry 19 gets the clean count.
        SA_Singleton<GooglePlayManager>.Instance.SetStepsImmediate(googleAchievementId[19], number);
    }
    public void ClickExchangeButton()
    {
        int number = GameDataManager.Instance.getExchangeNumber();
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            return;
        }

        // One count drives two achievements.
        SA_Singleton<GooglePlayManager>.Instance.SetStepsImmediate(googleAchievementId[20], number);
        SA_Singleton<GooglePlayManager>.Instance.SetStepsImmediate(googleAchievementId[21], number);
    } 

    public void ShootBubbles()
    {
        int number = GameDataManager.Instance.getShootNumber();
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            return;
        }
        // Entries 22 and 23 both get the shoot count, so they advance together and differ only in
        // their totals.
        SA_Singleton<GooglePlayManager>.Instance.SetStepsImmediate(googleAchievementId[22], number);
        SA_Singleton<GooglePlayManager>.Instance.SetStepsImmediate(googleAchievementId[23], number);
    }
    public void RewardBubbles()
    {
        int number = GameDataManager.Instance.getBatterNumber();
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            return;
        }
        // Entry 24 is the last element of the achievement array.
        SA_Singleton<GooglePlayManager>.Instance.SetStepsImmediate(googleAchievementId[24], number);
    }

    public void Leaderboards()
    {
        // The second leaderboard gets stars summed over levels 1 to level_number.
        int totalStars = 0;
        // Unlike getStarNumber, this sums up to Commondata.level_number with no +1 and no cap at
        // G.GameMaxLevel. A level_number of 0 or less gives a total of 0.
        for (int i = 1; i <= Commondata.level_number; i++)
        {
            int star = GameDataManager.Instance.getLevelStar(i);
            totalStars += star;
        }

        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            return;
        }

        // The first leaderboard gets the current level number itself.
        SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(googleLoaderBoardId[0], Commondata.level_number);
        SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(googleLoaderBoardId[1], totalStars);
    }

}
