/*
 * Holds one mode's per-level progress in two parallel arrays, a state and a star count per level.
 * It converts them to and from a "state:stars|state:stars" save string, and its queries use
 * 1-based level numbers and five-level chapters.
 */
using System;
using System.Text;
public class ModeData
{
    public int ID;
    public string ModeName;

    public int LevelCount;

    public int[] LevelStates;
    public int[] LevelStars;

    public int LockState;
    
    /// <summary>
    /// 转换格式:  LevelStates[index] : LevelStars[index] 如: "0:1"
    /// </summary>
    public string ToString(int index)
    {
        return string.Format("{0}:{1}", LevelStates[index], LevelStars[index]);
    }

    public string ArrayToString()
    {
        StringBuilder sb = new StringBuilder();
        // Writes LevelCount entries, so both arrays need at least that length; states 0,2 with
        // stars 1,3 give "0:1|2:3".
        for (int i = 0; i < LevelCount; i++)
        {
            if (i == 0)
            {
                sb.Append(ToString(i));
            }
            else
            {
                sb.Append("|");
                sb.Append(ToString(i));
            }
        }
        return sb.ToString();
    }

    public void StringToArray(String file)
    {
        // Fills the existing arrays in place, so each must already be at least as long as the
        // number of "|" segments.
        string[] strs = file.Split('|');
        for (int i = 0; i < strs.Length; i++)
        {
            string[] data = strs[i].Split(':');
            LevelStates[i] = int.Parse(data[0]);
            LevelStars[i] = int.Parse(data[1]);
        }
    }

    public int GetUnlockLevel()
    {
        for (int i = 0; i < LevelCount; i++)
        {
            if (LevelStates[i] == 1)
            {
                // Returns the 1-based number of the first level whose state is 1, or 1 when no
                // level has that state.
                return i+1;
            }
        }
        return 1;
    }

    public bool GetlevelIsUnlock(int level)
    {
        if (level > LevelStates.Length)
        {
            return false;
        }
        return LevelStates[level - 1] == 2;
    }

    public int GetCurChapterAllStart(int chapter){
        int chpAllStart = 15;
        return chpAllStart;
    }

    public int GetChapterTotalStart(int chapter)
    {
        int total = chapter * 15;
        return total;
    }

    public int GetPassLevelStart(int chapter)
    {
        int start = chapter * 5;
        int ret = 0;
        // Chapter 2 covers indices 5 to 9; only levels in state 1 or 2 add their stars.
        for (int i = start - 5; i < start; i++)
        {
            if (this.LevelStates[i] == 1 || this.LevelStates[i]  == 2)
            {
                ret += this.LevelStars[i];
            }
        }
        return ret;
    }
}
