/*
 * Turns a level's mission goals from the level table into display text and checks them against
 * GameStatistics at the end of a run. Goals are stored per level as obj_N_type and obj_N_param
 * pairs; GetMissionInfo reads one pair and GetMissionText formats it, while isFinishMission takes
 * a type and value and compares the matching counter. Rewards are read from the same table.
 */
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;


public class MissionInfo
{
    public static string GetMissionInfo(int levelNum, int missionCount)
    {
        // For missionCount 2 the keys read are obj_2_type and obj_2_param, looked up in the row
        // named by the level number.
        int missionType = level.Instance().getIntById(levelNum.ToString(), "obj_" + missionCount.ToString() + "_type");
        int missionValue = level.Instance().getIntById(levelNum.ToString(), "obj_" + missionCount.ToString() + "_param"); 
        return GetMissionText(missionType, missionValue);
    }

    public static float GetMissonAward(int levelNum, int awardType)
    {
        // Only the coin and experience award types have table columns; any other type returns 0.
        if (awardType == (int)MissonAwardType.MissonAwardCoin)
            return level.Instance().getFloatById(levelNum.ToString(), "reward_coin");
        else if (awardType == (int)MissonAwardType.MissonAwardExp)
            return level.Instance().getFloatById(levelNum.ToString(), "reward_exp");
        return 0;
    }

    /// <summary>
    /// The integer goal value arrives as a float, whose ToString gives the plain number for whole
    /// values; unknown mission types return an empty string.
    /// </summary>
    private static string GetMissionText(int missionType, float missionValue)
    {
        if (missionType == (int)MissionType.KillAll)
        {
            return "消灭所有敌人";
        }
        else if (missionType == (int)MissionType.CommboKill)
        {
            return "连续击杀" + missionValue.ToString() + " 敌人";
        }
        else if (missionType == (int)MissionType.HeadShootEnemy)
        {
            return "爆头 " + missionValue.ToString() + " 敌人";
        }
        else if (missionType == (int)MissionType.HitExplotion)
        {
            return "爆炸 " + missionValue.ToString() + " 油桶";
        }
        else if (missionType == (int)MissionType.HeadShootGrenadeEnemy)
        {
            return "爆头" + missionValue.ToString() + " 手榴弹兵";
        }
        else if (missionType == (int)MissionType.HeadShootSnipeEnemy)
        {
            return "爆头" + missionValue.ToString() + " 狙击手";
        }
        else if (missionType == (int)MissionType.HpLess)
        {
            return "任务完成血量超过" + missionValue.ToString() + "%";
        }
        else if (missionType == (int)MissionType.TimeLess)
        {
            return "任务在" + missionValue.ToString() + " 秒内完成";
        }
        else if (missionType == (int)MissionType.UseGrenade)
        {
            return "使用手榴弹" + missionValue.ToString() + " 次";
        }
        else if (missionType == (int)MissionType.UseCureBag)
        {
            return "使用医疗箱" + missionValue.ToString() + " 次";
        }
        else if (missionType == (int)MissionType.UseRPG)
        {
            return "使用火箭筒" + missionValue.ToString() + " 次";
        }
        else if (missionType == (int)MissionType.HeadShootAddHPEnemy)
        {
            return "爆头" + missionValue.ToString() + " 医疗兵";
        }
        else if (missionType == (int)MissionType.HeadShootRPGEnemy)
        {
            return "爆头" + missionValue.ToString() + " 火箭兵";
        }
        else if (missionType == (int)MissionType.HeadShootMACHI)
        {
            return "爆头" + missionValue.ToString()+" 机枪兵";
        }
        else if (missionType == (int)MissionType.OnlyUseWeapon)
        {
            // OnlyUseWeapon takes the weapon kind from the value; a value matching none of the
            // three kinds falls through to the empty string.
            if (missionValue == (int)MissionWeaponType.Rifle)
            {
                return "只能用突击步枪";
            }
            else if (missionValue == (int)MissionWeaponType.Snip)
            {
                return "只能用狙击步枪";
            }
            else if (missionValue == (int)MissionWeaponType.MACHI)
            {
                return "只使用机枪";
            }
        }
        return "";
    }

    public static bool isFinishMission(int missionType, float missionValue)
    {
        // The player data is fetched on every call but only the OnlyUseWeapon branch reads it.
        PlayerData pd = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        if (missionType == (int)MissionType.KillAll)
        {
            return GameStatistics.GetKillAllEnemy();
        }
        else if (missionType == (int)MissionType.CommboKill)
        {
            // Count goals pass once the counter reaches the value: a combo goal of 5 is met by a
            // best combo of 5 or more.
            if (GameStatistics.GettMaxCommboCount() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == (int)MissionType.HitExplotion)
        {
            if (GameStatistics.GetCrateCount() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == (int)MissionType.HeadShootEnemy
            || missionType == (int)MissionType.HeadShootGrenadeEnemy
            || missionType == (int)MissionType.HeadShootSnipeEnemy
            || missionType == (int)MissionType.HeadShootAddHPEnemy
            || missionType == (int)MissionType.HeadShootRPGEnemy
            || missionType == (int)MissionType.HeadShootMACHI)
        {
            // All headshot goal types share one branch; GetHitHeadCount picks the counter for the
            // given type.
            if (GameStatistics.GetHitHeadCount(missionType) >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == (int)MissionType.HpLess)
        {
            if (GameStatistics.GetHpPercent() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == (int)MissionType.TimeLess)
        {
            // A time goal passes only at or under the limit with a nonzero time: a 60 second goal
            // is met at 45 but never when the cost time is 0.
            if (GameStatistics.GetCostTime() != 0 && GameStatistics.GetCostTime() <= missionValue)
            {
                return true;
            }
        }
        else if (missionType == (int)MissionType.UseGrenade)
        {
            if (GameStatistics.GetGreanadeCount() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == (int)MissionType.UseCureBag)
        {
            if (GameStatistics.GetHpItemCount() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == (int)MissionType.UseRPG)
        {
            if (GameStatistics.GetRPGCount() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == (int)MissionType.OnlyUseWeapon)
        {
            // Met only when the current weapon's type equals the goal value and the run was
            // flagged as using only that weapon.
            if ((int)pd.WeaponData.wpn_type == missionValue)
            {
                return GameStatistics.getIsOnlyWeapon();
            }
        }
        return false;
    }
}
