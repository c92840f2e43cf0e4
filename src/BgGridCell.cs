/*
 * One board square: BgGrid sets its row, column and size and hides it by deactivating its
 * GameObject, and its sign flag repaints its Image whenever assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgGridCell : MonoBehaviour
{
    public int row;
    public int col;

    private const int maxSelCount = 2;


    public BgGrid bgGrid;


    public void InitInfo() {
        IsSign = false;
    }

    public void SetIsShow(bool b) {
        this.transform.gameObject.SetActive(b);
    }
    public bool IsShow() {
        return this.transform.gameObject.activeSelf;
    }


    private bool isSign = false;
    /// <summary>
    /// The setter repaints even when the value is unchanged, so InitInfo paints a fresh cell in the
    /// unsigned color.
    /// </summary>
    public bool IsSign {
        set
        {
            isSign = value;
            UpdateColor();
        }
        get
        {
            return isSign;
        }
    }

    private void UpdateColor() { 
        if(IsSign){
            GetComponent<Image>().color = GlobaleData.GetColorBuyCellType(2);
        }
        else{
            GetComponent<Image>().color = GlobaleData.GetColorBuyCellType(0);
        }
    }


    public void SetContenSize(float w,float h) {
        Vector2 sizeData = new Vector2(w,h);
        this.gameObject.GetComponent<RectTransform>().sizeDelta = sizeData;
    }


    public  void TouchCellEvent() 
    {
    }
}
