/*
 * Shows eight background icon slots and lets the player pick or unlock one, reading and writing
 * the unlock flags and the current choice in GameData. Init must create the slots before Show or
 * UpdateCells touch them.
 */
using UnityEngine;

//游戏内部管理UI
public class BgHandleUI : MonoBehaviour,IUIManager
{
    [SerializeField] private BgSelcell iconPrefab;
    [SerializeField] private GameObject bgCellRoot;

    private const int iconSize = 8;
    private int curClickIconId = 0;
    BgSelcell[] bgIconArr = new BgSelcell[iconSize];
    public void Init() 
    {
        for (int i = 0; i < iconSize; ++i) {
            BgSelcell tempObj = Instantiate<BgSelcell>(iconPrefab, bgCellRoot.transform);
            bgIconArr[i] = tempObj;
            tempObj.iconId = i;
            tempObj.InitInfo();
        }
    }

    public void UpdateCells() 
    {
        int curIconId = GameData.GetCurIconId();
        for (int i = 0; i < iconSize; ++i) {
            BgSelcell cell = bgIconArr[i];
            // A slot counts as unlocked only when its stored value is 1; only the slot matching
            // the current icon id is marked selected.
            int isUnLock = GameData.GetBgCellIsUnLock(i);
            cell.isUnLock = false;
            if (isUnLock == 1)
            {
                cell.isUnLock = true;
            }
            cell.isSel = false;

            if (i == curIconId) {
                cell.isSel = true;
            }
            cell.UpdateCellState();
        }

    }


    public void Show() 
    {
        UpdateCells();
        this.transform.gameObject.SetActive(true);
    }

    public void Hide() 
    {
        this.transform.gameObject.SetActive(false);
    }

    public void CloseClick() 
    {
        Hide();
        // Refreshes the play screen's icon after closing so a new choice appears.
        Game.Instance.PlayUI.UpdateBgIcon();
    }

    public void UnLockBgIcon() 
    {   
        // Unlocks the slot remembered by the last click on a locked slot.
        GameData.SetBgCellIsUnLock(curClickIconId, 1);
        UpdateCells();
    }

    public void SelBgCellEvent(BgSelcell cell) {

        // A locked slot only stores its id and starts a rewarded video ad; an unlocked one becomes
        // the current icon.
        if (cell.isUnLock == false) {
            curClickIconId = cell.iconId;
            AdsManager.Instance.PalyAds(AdsType.AdsType_csj_RewardVideo, 1);
        }
        else {
            GameData.SetCurIconId(cell.iconId);
            UpdateCells();
        }
    }
}
