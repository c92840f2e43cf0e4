using UnityEngine;

public static class GlobaleData
{
    /// <summary>
    /// Type 0 is an uncoloured cell, type 2 a coloured one.
    /// </summary>
    public static Color GetColorBuyCellType(int type)
    {
        if (type == 2)
        {
            return new Color(1f, 0.8f, 0.2f);
        }
        return Color.white;
    }

    /// <summary>
    /// Icons 0 to 7 from Resources/BgIcon; -1 is the shared locked placeholder.
    /// </summary>
    public static Sprite GetBgIcon(int id)
    {
        return Resources.Load<Sprite>(id < 0 ? "BgIcon/lock" : "BgIcon/icon" + id);
    }
}
