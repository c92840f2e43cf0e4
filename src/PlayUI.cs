/*
 * Shows the saved icon choice, icon 0 by default, on this object's Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayUI : MonoBehaviour
{
    public void UpdateBgIcon()
    {
        GetComponent<Image>().sprite = GlobaleData.GetBgIcon(GameData.GetCurIconId());
    }
}
