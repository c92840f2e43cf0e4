using UnityEngine;

// The player's saved choices.
public static class GameData
{
    public static int GetCurIconId()
    {
        return PlayerPrefs.GetInt("CurIconId", 0);
    }

    public static void SetCurIconId(int id)
    {
        PlayerPrefs.SetInt("CurIconId", id);
    }

    /// <summary>
    /// 1 is unlocked; icon 0 is unlocked by default so the default icon can be shown.
    /// </summary>
    public static int GetBgCellIsUnLock(int id)
    {
        return PlayerPrefs.GetInt("BgCellIsUnLock_" + id, id == 0 ? 1 : 0);
    }

    public static void SetBgCellIsUnLock(int id, int isUnLock)
    {
        PlayerPrefs.SetInt("BgCellIsUnLock_" + id, isUnLock);
    }
}
