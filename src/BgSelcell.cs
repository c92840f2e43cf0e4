/*
 * One icon slot: InitInfo caches its Image and the child parts named "wenhao", "text" and "sel",
 * which UpdateCellState then switches by the lock and selection flags set from outside. A tap
 * forwards the slot to the handling panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgSelcell : MonoBehaviour
{
    private Image iconImg;

    private Image wenhao;
    private Text destext;
    private Image selImg;

    public bool isSel = false;
    public bool isUnLock = false;
    public int iconId;

    public void InitInfo() {
        iconImg = this.transform.GetComponent<Image>();

        wenhao = this.transform.Find("wenhao").GetComponent<Image>();
        destext = this.transform.Find("text").GetComponent<Text>();

        selImg = this.transform.Find("sel").GetComponent<Image>();
    }

    public void SetIsunLock(bool b) 
    {
        isUnLock = b;
    }

    public void UpdateCellState() 
    {
        // Locked slots show the sprite for id -1 with both lock overlays, and never the selection
        // mark.
        if (isUnLock == false) {
            Sprite noUnlockSp = GlobaleData.GetBgIcon(-1);
            iconImg.sprite = noUnlockSp;
            wenhao.gameObject.SetActive(true);
            destext.gameObject.SetActive(true);


            selImg.gameObject.SetActive(false);
        }
        else {
            Sprite unlockSp = GlobaleData.GetBgIcon(iconId);
            iconImg.sprite = unlockSp;
            wenhao.gameObject.SetActive(false);
            destext.gameObject.SetActive(false);


            selImg.gameObject.SetActive(false);
            if (isSel) {
                selImg.gameObject.SetActive(true);
            }
        }
    }


    public void CellTouchEvent() {
        Game.Instance.BgHandelUI.SelBgCellEvent(this);
    }


    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
