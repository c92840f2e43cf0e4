/*
 * Builds a square board of UI cells sized to the screen, generates each level as a seeded random
 * walk of straight segments, and runs a sliding-marker puzzle on it. UpdateMapInfo destroys the
 * old cells, GeneralGridInfo lays out a new grid for the level and mode, and RandomPassInfo shows
 * only the cells on the generated path and puts the red marker on its start. Clicks and the
 * direction events reach MoveEvent, which slides the marker over visible cells, signs every cell
 * it passes and counts a step. A level is won when every visible cell is signed within the step
 * limit, and lost when the limit is reached first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BgGrid : MonoBehaviour
{
    [SerializeField] private BgGridCell cellPrefab;
    private Image redIcon;
    [SerializeField] private Canvas canvas;
    //存储当前面板
    private BgGridCell[,] bgGridCellArr;
    private int maxStep;//最大步数
    private int curStep;//当前步数
    /// <summary>
    /// Extra allowance added on top of maxStep in GetStep and MoveEvent; Reseat clears it back to
    /// 0.
    /// </summary>
    private int externStep = 0;//额外步数
    /// <summary>
    /// Once true, AddExternEvent ignores further calls until Reseat clears it.
    /// </summary>
    public bool isExternStep = false;//是否已经获取了额外步数

    /// <summary>
    /// The marker's cell; HandleTouchByRowCol and MoveEvent read it, so a level must be generated
    /// before any touch or move.
    /// </summary>
    private BgGridCell curRedCell;
    /// <summary>
    /// Board's top-left corner in screen pixels (origin at bottom-left), used by HandelTouch to
    /// hit-test clicks.
    /// </summary>
    private Vector2 curGridScreenStartPos = Vector2.zero;//当前管理左下角坐标
    /// <summary>
    /// Board's top-left corner in this transform's local units, relative to its center; every cell
    /// is positioned from it.
    /// </summary>
    private Vector2 curGridLocalStartPos = Vector2.zero;//当前管理左下角坐标
    /// <summary>
    /// Width of one square cell, in screen pixels once this transform is scaled by 1 / canvas
    /// scale.
    /// </summary>
    private float curcellSize = 1f;//当前单个格子的宽度
    /// <summary>
    /// Board size in cells; GeneralGridInfo always sets both to the same value, which the key
    /// conversion and the hit test rely on.
    /// </summary>
    private int gridCellRow = 1;
    private int gridCellCol = 1;


    /// <summary>
    /// Grants extra steps once per level: later calls are ignored until Reseat, even with a
    /// different number.
    /// </summary>
    public void AddExternEvent(int extNum)
    {
        if (isExternStep) return;
        isExternStep = true;
        this.externStep = extNum;
    }

    /// <summary>
    /// Levels 1 to 10 report true without looking at the flag; later levels report whether extra
    /// steps were already granted.
    /// </summary>
    public bool IsExternStep()
    {
        int passid = Game.Instance.PassId;
        if (passid <= 10) return true;

        return isExternStep;
    }

    /// <summary>
    /// The reported maximum includes the extra steps, matching the limit MoveEvent enforces.
    /// </summary>
    public void GetStep(out int _curStep,out int _maxStep) 
    {
        _curStep = curStep;
        _maxStep = maxStep+ externStep;
    }


    /// <summary>
    /// Also moves the marker image onto the cell and draws it above the cells.
    /// </summary>
    public void SetRedCell(BgGridCell cell)
    {
        curRedCell = cell;
        //更新位置
        UpdateRedPos(curRedCell);
    }

    /// <summary>
    /// Must run before anything else, since the marker image found here is used by UpdateRedSize
    /// during this default layout (level 1, first mode, 8 by 8) and by every later placement. This
    /// default grid gets no path; UpdateMapInfo replaces it.
    /// </summary>
    public void Init() 
    {
        redIcon = this.transform.Find("red").GetComponent<Image>();
        GeneralGridInfo(1,GameMode.GameMode_001);
    }

    private void UpdateRedPos(BgGridCell cell) 
    {
        RectTransform cellRt = cell.GetComponent<RectTransform>();
        RectTransform redRt = redIcon.GetComponent<RectTransform>();
        // Cells step by one cell from the board's top-left corner, so half a cell right and half
        // down from a cell's anchored point lands on its center when that point is the cell's
        // top-left corner.
        redRt.anchoredPosition = cellRt.anchoredPosition + new Vector2(curcellSize * 0.5f, -curcellSize * 0.5f);
        // The last sibling renders on top, so the marker is not hidden under cells created after
        // it.
        redIcon.transform.SetAsLastSibling();
    }
    private void UpdateRedSize(float size) 
    {
        Vector2 size0 = new Vector2(size,size);
        // The marker is 70% of a cell: a 127.5-pixel cell gives an 89.25-pixel square.
        size0 = size0 * 0.7f;
        redIcon.gameObject.GetComponent<RectTransform>().sizeDelta = size0;
    }



    /// <summary>
    /// Example: 1080 by 1920 screen, canvas scale 1, level 1 of the first mode gives 8 rows, usable
    /// width 1080 - 60 = 1020, usable height 1920 - 800 = 1120, cell size 1020 / 8 = 127.5, local
    /// top-left (-510, 510) and screen top-left (30, 1470).
    /// </summary>
    private void GeneralGridInfo(int passId,GameMode _mode) 
    {
        //新游戏需要大量的边长信息
        float canvasScale = canvas.transform.localScale.x;
        // Heights reserved for the top and bottom panels, given in canvas units and converted to
        // screen pixels.
        float upPanelHeight = 500 * canvasScale;
        float downPanelHeight = 300 * canvasScale;

        int row = 10;
        int col = 10;
        // Board size grows with the level in fixed tiers: the first mode runs from 8 to 18 cells a
        // side, any other mode from 12 to 25.
        switch (_mode)
        {
            case GameMode.GameMode_001:
                if (passId <= 10)    {row = 8;}
                else if (passId <= 20)    {row = 10; }
                else if (passId <= 40)    {row = 12; }
                else if (passId <= 60)    {row = 15; }
                else     {row = 18; }
                col = row;
                break;
            default:
                if (passId <= 10)    { row = 12; }
                else if (passId <= 20)    { row = 14; }
                else if (passId <= 40)    { row = 16; }
                else if (passId <= 60)    { row = 18; }
                else if (passId <= 80)    { row = 20; }
                else { row = 25; }
                col = row;
                break;
        }

        gridCellRow = row;
        gridCellCol = col;

        //判断屏幕边长
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;

        int gridBianju = 30;
        float canSizeWidth = screenWidth - 2 * gridBianju;
        float canSizeHeight = screenHeight - (upPanelHeight + downPanelHeight);
        // Taking the smaller side keeps the square board inside both the width and the height
        // limits.
        float canUseSize = Mathf.Min(canSizeWidth, canSizeHeight);

        //获取每个cell应该设置的宽度
       float cellsize = canUseSize / row;
        float gridWidth = cellsize * row;
        float gridHeight = cellsize * col;

        // Offsets from this transform's center to the board's top-left corner, with y pointing up.
        float xPos = -gridWidth * 0.5f;
        float yPos = gridHeight * 0.5f;

        //保存cellsize
        curcellSize = cellsize;
        // curcellSize and this corner must be stored before CreateGrid, because each cell's
        // position is computed from both.
        curGridLocalStartPos = new Vector2(xPos,yPos);

        // Adding half the screen size turns the center-relative corner into screen pixels, which
        // holds only while this transform is centered on the screen.
        curGridScreenStartPos = new Vector2(screenWidth * 0.5f + xPos, screenHeight * 0.5f + yPos);

        // Undoes the canvas scale so one local unit equals one screen pixel, letting the pixel
        // sizes above serve directly as UI sizes.
        this.transform.localScale = new Vector3(1f / canvasScale, 1f / canvasScale, 1);

        //根据cell代你想生成带你长度的格子
        CreateGrid(row, col, cellsize);

        UpdateRedSize(curcellSize);
    }



    /// <summary>
    /// The key is row * row count + col; on an 8 by 8 board key 19 is row 2, column 3. The row
    /// count works as stride because the board is square.
    /// </summary>
    public void TouchBgGridCell(int key)
    {
        int row0;
        int col0;
        GetRowColByKey(out row0, out col0, key, gridCellRow);
        HandleTouchByRowCol(row0,col0);
    }


    /// <summary>
    /// Inverse of GetRowColByKey when both get the same stride.
    /// </summary>
    private int GetKeyByRowCol(int row,int col,int maxRow) 
    {
        return row * maxRow + col;
    }
    private void GetRowColByKey(out int row, out int col, int key, int maxRow)
    {
        row = key / maxRow;
        col = key % maxRow;
    }

    /// <summary>
    /// Replaces the array reference without destroying earlier cells; UpdateMapInfo calls Reseat
    /// first for that.
    /// </summary>
    private void CreateGrid(int row, int col, float gridSize)
    {
        bgGridCellArr = new BgGridCell[row, col];
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < col; j++)
            {
                BgGridCell cell = CreateGridCell(i,j, gridSize, curGridLocalStartPos);
                bgGridCellArr[i, j] = cell;
            }
        }
    }
    private BgGridCell CreateGridCell(int row, int col,float gridSize,Vector2 pos0) 
    {
        BgGridCell cellObj = Instantiate<BgGridCell>(cellPrefab, this.transform);
        // Clears the sign flag, which also paints the unsigned color.
        cellObj.InitInfo();

        cellObj.row = row;
        cellObj.col = col;

        cellObj.SetContenSize(gridSize,gridSize);

        RectTransform rectTransform = cellObj.GetComponent<RectTransform>();

        // Example: row 1, column 2, cell 127.5, corner (-510, 510) gives (-255, 382.5).
        Vector2 UIPos = pos0 + GetCellPos(row, col);

        rectTransform.anchoredPosition = UIPos;

        return cellObj;
    }

    /// <summary>
    /// Columns step right and rows step down from the corner, so row 0 is the top row.
    /// </summary>
    private Vector2 GetCellPos(int row, int col) {
        Vector2 pos = Vector2.zero;
        pos.x = col * curcellSize;
        pos.y = -row * curcellSize;
        return pos;
    }


    /// <summary>
    /// Same as UpdateMapInfo.
    /// </summary>
    public void ResetPlayArr(int passid) 
    {
        UpdateMapInfo(passid);
    }

    /// <summary>
    /// Destroys every cell and clears the extra-step grant; needs the array from an earlier layout.
    /// Entries are nulled at once, while Unity removes the objects only at the end of the frame.
    /// </summary>
    public void Reseat() 
    {
        int row = bgGridCellArr.GetLength(0);
        int col = bgGridCellArr.GetLength(1);
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < col; j++)
            {
                BgGridCell cell = bgGridCellArr[i, j];
                // Unity's bool conversion treats both null and destroyed cells as missing.
                if (cell)
                {
                    Destroy(cell.gameObject);
                    bgGridCellArr[i,j] = null;
                }
            }
        }

        externStep = 0;
        isExternStep = false;
    }

    /// <summary>
    /// Order matters: old cells go first, the new layout sets gridCellRow, gridCellCol and the
    /// array, and only then can the path be generated on it.
    /// </summary>
    public void UpdateMapInfo(int passId) 
    {
        Reseat();

        GameMode mode = Game.Instance.GameMode;
        GeneralGridInfo(passId, mode);
        RandomPassInfo(passId, mode);
    }

    private void ClickGrid(BgGridCell curCell, bool isDemo) 
    {
      
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Mouse position is in screen pixels with origin at bottom-left, the same space as
        // curGridScreenStartPos.
        if (Input.GetMouseButtonDown(0))
        {
            HandelTouch(Input.mousePosition);
        }
    }


    /// <summary>
    /// A tapped cell only picks the direction; the marker still slides to the end of the visible
    /// run, which may lie before or past the tapped cell.
    /// </summary>
    private void HandleTouchByRowCol(int row,int col) 
    {
        // A cell in the marker's row or column slides the marker toward it; any other cell does nothing.
        if (row == curRedCell.row && col != curRedCell.col)
        {
            MoveEvent(col < curRedCell.col ? CellToDir.left : CellToDir.right);
        }
        else if (col == curRedCell.col && row != curRedCell.row)
        {
            MoveEvent(row < curRedCell.row ? CellToDir.up : CellToDir.down);
        }
    }

    /// <summary>
    /// The touch box spans from the board's top-left corner in screen pixels; the cell indexes
    /// divide by the real cell size, which need not be a whole number of pixels.
    /// </summary>
    private void HandelTouch(Vector2 touchPos) {
        //只检查九宫格中的格子是否被点击
        float boardWidth = gridCellRow * curcellSize;
        // Board width uses the row count; on a square board that equals the column count used for
        // the height below.
        float startX = curGridScreenStartPos.x;
        float endX = startX + boardWidth;

        float boardHeigt = gridCellCol * curcellSize;
        float startY = curGridScreenStartPos.y;
        // Screen y grows upward, so the bottom edge is below the top-left corner.
        float endY = startY - boardHeigt;

        float touchX = touchPos.x;
        float touchY = touchPos.y;

        // All four edges count as inside.
        if (startX <= touchX && touchX <= endX && endY<=touchY && touchY<=startY) {
            // Offset from the board's bottom-left corner.
            Vector2 touchInGridPos = touchPos - new Vector2(startX,endY);
            //计算列
            int col =(int)(touchInGridPos.x / curcellSize);
            //计算行
            int rowFromBottom = (int)(touchInGridPos.y / curcellSize);

            // Flips to array rows, which count from the top. Example: cell 127.5, corner (30,
            // 1470), 8 rows; touch (300, 1400) gives offset (270, 950), column 2, row 7 from the
            // bottom, row 0.
            int row = gridCellRow - rowFromBottom - 1;

            HandleTouchByRowCol(row,col);

            //先判断有么有赢
            if (IsWin())
            {
                // Checked after every touch inside the board, even one that moved nothing, and
                // without the step limit MoveEvent applies.
                Game.Instance.WinEvent();
            }
        }
    }


    /// <summary>
    /// True when every visible cell is signed; hidden cells are ignored, so a board with no visible
    /// cell counts as won.
    /// </summary>
    private bool IsWin()
    {
        int row = bgGridCellArr.GetLength(0);
        int col = bgGridCellArr.GetLength(1);

        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < col; j++)
            {
                BgGridCell cell = bgGridCellArr[i, j];
                if (cell.IsShow() && cell.IsSign == false)
                {
                    return false;
                }
            }
        }
        return true;
    }


    /// <summary>
    /// Marks every cell of a straight segment, both ends included, as on the path (1) in the
    /// generation map.
    /// </summary>
    private void FillPath(BgGridCell fromCell,BgGridCell toCell,ref int[,] tempDirArr) {
        List<BgGridCell> pathCellList = new List<BgGridCell>();
        GetPathCellList(fromCell, toCell, pathCellList);

        for (int i = 0,len = pathCellList.Count;i < len;++i) {
            BgGridCell tempCell = pathCellList[i];
            // A -1 here means the segment crossed a blocked cell; it is logged and then
            // overwritten with 1 anyway.
            if (tempDirArr[tempCell.row, tempCell.col] == -1)
            {
                Debug.LogError($"-1:{tempCell.row},{tempCell.col} ;by :<{fromCell.row},{fromCell.col}> -> <{toCell.row},{toCell.col}> ");
            }
            tempDirArr[tempCell.row, tempCell.col] = 1;
        }
    }


    /// <summary>
    /// Seeded so a given level and mode always produce the same map: level 5 seeds 25 + 10 + 200 =
    /// 235. The seed resets UnityEngine.Random globally, so draws made elsewhere afterwards follow
    /// it too.
    /// </summary>
    public void RandomPassInfo(int passId,GameMode mode) {
        //设置随机数种子，目的是为了让每一关的地图模型固定
        int seat = passId * passId + 2 * passId + 200;
        UnityEngine.Random.InitState(seat);

        int maxCellCount = passId * 2;
        // maxCellCount is the number of segments to attempt; the random extras in higher tiers are
        // drawn after seeding, so they are also fixed per level. Level 5 in the first mode gives 3
        // + 5 / 2 = 5.
        switch (mode)
        {
            case GameMode.GameMode_001:
                if (passId <= 10)       {maxCellCount = 3 + passId / 2;}
                else if (passId <= 20)       {maxCellCount = 7 + passId / 3;}
                else if (passId <= 40)       {maxCellCount = 12 + passId / 8 + UnityEngine.Random.Range(1, 4);}
                else if (passId <= 60)       {maxCellCount = 15 + passId / 8 + UnityEngine.Random.Range(0, 3);}
                else if (passId <= 80)       {maxCellCount = 20 + passId / 8 + UnityEngine.Random.Range(0, 3);}
                else if (passId <= 100)      {maxCellCount = 25 + passId / 8 + UnityEngine.Random.Range(0, 5);}
                else        { maxCellCount = 35 + passId / 15 + UnityEngine.Random.Range(1, 5); }
                break;
            default:
                if (passId <= 10)       {maxCellCount = 15 + passId / 4;}
                else if (passId <= 20)       { maxCellCount = 20 + passId / 4; }
                else if (passId <= 40)       { maxCellCount = 25 + UnityEngine.Random.Range(passId / 4,passId / 3) + UnityEngine.Random.Range(1,4); }
                else if (passId <= 60)       { maxCellCount = 30 + passId / 6 + UnityEngine.Random.Range(1,5); }
                else if (passId <= 80)       { maxCellCount = 35 + passId / 6 + UnityEngine.Random.Range(1, 5); }
                else if (passId <= 100)      { maxCellCount = 40 + passId / 6 + UnityEngine.Random.Range(1, 6); }
                else { maxCellCount = 50 + passId / 10 + UnityEngine.Random.Range(2, 10); }
                break;
        }


        Debug.Log("RandomPassInfo :passid = " + passId);

        List<BgGridCell> curCellList = new List<BgGridCell>();
        int row = gridCellRow;
        int col = gridCellCol;
        // Generation map: 0 free, 1 on the path, -1 kept empty so a slide stops before it.
        int[,] tempDirArr = new int[row, col];

        for (int i = 0; i < row; i++) 
        {
            for (int j = 0; j < col; j++) {
                tempDirArr[i, j] = 0;
            }
        }

        int randRow = UnityEngine.Random.Range(0, row);
        int randCol = UnityEngine.Random.Range(0, col);
        BgGridCell beginCell = bgGridCellArr[randRow, randCol];

        int curCellrow = randRow;
        int curCellCol = randCol;
        BgGridCell curCell = bgGridCellArr[curCellrow, curCellCol];
        curCellList.Add(curCell);
        // The start is signed at once because the marker begins there.
        curCell.IsSign = true;

        //记录当前cell
        for (int countIndex = 0; countIndex < maxCellCount; countIndex++)
        {
            //根据当前row和col确定方向
            //查找当前是否越界了
            List<BgGridCell> canUseList = new List<BgGridCell>();

            GetCellCanUseCells(curCellrow, curCellCol, ref tempDirArr, canUseList);
            int curCellCount = canUseList.Count;
            // With no candidate the walk ends early, giving a shorter path and a smaller step
            // limit.
            if (curCellCount == 0)
            {
                break;
            }
            int canUseIndex = UnityEngine.Random.Range(0, curCellCount);
            // The cell just beyond the target in the travel direction is then blocked (-1) so it
            // stays hidden and a slide along this segment stops at the target; the segment itself
            // is marked as path.
            BgGridCell useCell = canUseList[canUseIndex];
            //添加到数组中
            CellToDir dirType = GetCelldir(curCell, useCell);
            //将远cell和这个cell中间的所有添加改格子不能使用
            SetNotUse(useCell.row, useCell.col, ref tempDirArr,dirType);
            curCellList.Add(useCell);

            FillPath(curCell,useCell,ref tempDirArr);

            // Debug line listing the chosen move and every candidate.
            string tempStr = $"({curCellrow},{curCellCol})->({useCell.row},{useCell.col}): list:";
            for (int i = 0; i < curCellCount; ++i){
                var tnpcell = canUseList[i];
                tempStr += $"({tnpcell.row},{tnpcell.col}),";
            }
            Debug.Log(tempStr);
            //刷新当前cell数据
            curCellrow = useCell.row;
            curCellCol = useCell.col;
            curCell = useCell;
        }

        // Hides everything, then shows exactly the cells between consecutive turn points.
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < col; j++)
            {
                BgGridCell ttempCell = bgGridCellArr[i, j];
                ttempCell.SetIsShow(false);
            }
        }


        //更新地图可显示状态
        for (int i = 1; i < curCellList.Count; i++)
        {
            BgGridCell fromCell = curCellList[i - 1];
            BgGridCell toCell = curCellList[i];
            List<BgGridCell> curPassCellList = new List<BgGridCell>();
            GetPathCellList(fromCell,toCell, curPassCellList);
         
            for (int j = 0; j < curPassCellList.Count; j++)
            {
                BgGridCell passCell = curPassCellList[j];
                passCell.SetIsShow(true);
            }
        }

        // curStep restarts at 0 for the new level.
        curStep = 0;
        // Steps allowed: turn points + 2 + 15% of them rounded down; with 6 turn points (the start
        // plus five targets) that is 6 + 2 + 0 = 8.
        maxStep = curCellList.Count + 2 + (int)(curCellList.Count * 0.15f);
        SetRedCell(beginCell);
    }

    /// <summary>
    /// Collects cells from beginCell, which is included, along dir while they are visible, stopping
    /// before the first hidden cell or at the edge. The last entry is where a slide ends; a count
    /// of 1 means no move.
    /// </summary>
    public void GetPassCellInfo(BgGridCell beginCell,CellToDir dir,List<BgGridCell> passCellList) 
    {
        int row = beginCell.row;
        int col = beginCell.col;

        int maxRow = gridCellRow;
        int maxCol = gridCellCol;

        if (dir == CellToDir.up)
        {
            for (; 0 <= row; row--)
            {
                BgGridCell cell = bgGridCellArr[row, col];
                if (cell.IsShow())
                {
                    passCellList.Add(cell);
                }
                else
                {
                    break;
                }
            }
        }
        else if (dir == CellToDir.down)
        {
            for (; row <= maxRow - 1; row++)
            {
                BgGridCell cell = bgGridCellArr[row, col];
                if (cell.IsShow())
                {
                    passCellList.Add(cell);
                }
                else
                {
                    break;
                }
            }
        }
        else if (dir == CellToDir.left)
        {
            for (; 0 <= col; col--)
            {
                BgGridCell cell = bgGridCellArr[row, col];
                if (cell.IsShow())
                {
                    passCellList.Add(cell);
                }
                else
                {
                    break;
                }
            }
        }
        else
        {
            for (; col <= maxCol - 1; col++)
            {
                BgGridCell cell = bgGridCellArr[row, col];
                if (cell.IsShow())
                {
                    passCellList.Add(cell);
                }
                else
                {
                    break;
                }
            }
        }
    }

    private void GetPathCellList(BgGridCell fromCell,BgGridCell toCell,List<BgGridCell> pathCellList) 
    {
        // Consecutive turn points share a row or a column, so this rectangle is a single straight
        // line with both ends included; equal cells give one cell.
        int minRow = Mathf.Min(fromCell.row, toCell.row);
        int maxRow = Mathf.Max(fromCell.row, toCell.row);

        int minCol = Mathf.Min(fromCell.col, toCell.col);
        int maxCol = Mathf.Max(fromCell.col, toCell.col);

        for (int i = minRow; i <= maxRow; ++i) {
            for (int j = minCol; j <= maxCol; ++j) {
                pathCellList.Add(bgGridCellArr[i, j]);
            }
        }
    }

    /// <summary>
    /// Rows take priority; rows grow downward, so a larger target row means down. Identical cells
    /// give left.
    /// </summary>
    private CellToDir GetCelldir(BgGridCell fromCell, BgGridCell toCell) {
        if (fromCell.row < toCell.row)
        {
            return CellToDir.down;
        }
        else if (fromCell.row > toCell.row)
        {
            return CellToDir.up;
        }
        else if (fromCell.col < toCell.col)
        {
            return CellToDir.right;
        }
        else
        {
            return CellToDir.left;
        }
    }


    /// <summary>
    /// 获取只要是落子cell就能走的所有格子坐标
    /// </summary>
    /// <param name="r">当前r</param>
    /// <param name="c">当前c</param>
    /// <param name="tempDirArr">当前格子状态信息</param>
    /// <param name="canUseCellList">数据结果</param>
    private void GetCellCanUseCells(int r, int c, ref int[,] tempDirArr, List<BgGridCell> canUseCellList) {
        // Each direction scans outward and stops at the first blocked (-1) cell or the edge. A
        // free cell is offered only if the next cell onward is not on the path, since a slide
        // would run on through that visible cell; a run of path cells offers only its far end and
        // the scan resumes beyond it. Example, leftward from column 5 with states 0, 1, 1, 0, -1
        // at columns 4 to 0: column 4 is rejected, columns 2 and 1 are offered.
        int maxRow = gridCellRow;
        int maxCol = gridCellCol;

        //向左
        int leftIndex = c - 1;
        //向右
        int rightIndex = c + 1;
        //向上
        int upIndex = r - 1;
        //向下
        int downIndex = r + 1;

        //向左
        for (int i = leftIndex; 0 <= i; ) {
            if (IsCanUse(r, i, ref tempDirArr))
            {
                int curState = tempDirArr[r, i];
                if (curState == 0)
                { 
                    //查看左边的cell是不是1
                    int toLeftIndex = i - 1;
                    if (0 <= toLeftIndex)
                    {
                        // Rejected: this free cell sits right before a path cell; the scan still
                        // moves on.
                        if (tempDirArr[r, toLeftIndex] == 1)
                        {
                            //添加失败，选择下一个坐标重新获取
                        }
                        else
                        {
                            canUseCellList.Add(this.bgGridCellArr[r, i]);
                        }
                    }
                    else
                    {   
                        canUseCellList.Add(this.bgGridCellArr[r, i]);
                    }
                    //刷新i的值
                    i = i - 1;
                }
                else
                {
                    // Skips to the far end of the consecutive path cells.
                    int minIndex = i;
                    for (int k = i - 1; 0 <= k; k--)
                    {
                        if (tempDirArr[r, k] == 1)
                        {
                            minIndex = k;
                        }
                        else
                        {
                            break;
                        }
                    }
                    //i的值更新完成,这样for循环就知道一次循环了几个格子了
                    i = minIndex - 1;
                    canUseCellList.Add(this.bgGridCellArr[r, minIndex]);
                }
            }
            else
            {
                break;
            }
        }
        //向右
        for (int i = rightIndex; i <= maxCol - 1; )
        {
            if (IsCanUse(r, i, ref tempDirArr))
            {
                // Mirror of the leftward scan, toward higher columns.
                int curState = tempDirArr[r, i];
                if (curState == 0)
                {
                    //查看右边的cell是不是1
                    int toRightIndex = i + 1;
                    if (toRightIndex <= maxCol - 1)
                    {
                        if (tempDirArr[r, toRightIndex] == 1)
                        {
                            //添加失败，选择下一个坐标重新获取
                        }
                        else
                        {
                            canUseCellList.Add(this.bgGridCellArr[r, i]);
                        }
                    }
                    else
                    {
                        canUseCellList.Add(this.bgGridCellArr[r, i]);
                    }
                    //刷新i的值
                    i = i + 1;
                }
                else
                {
                    int maxIndex = i;
                    for (int k = i + 1; k <= maxCol - 1; k++)
                    {
                        if (tempDirArr[r, k] == 1)
                        {
                            maxIndex = k;
                        }
                        else
                        {
                            break;
                        }
                    }
                    //i的值更新完成,这样for循环就知道一次循环了几个格子了
                    i = maxIndex + 1;
                    canUseCellList.Add(this.bgGridCellArr[r, maxIndex]);
                }
            }
            else
            {
                break;
            }
        }

        //上
        for (int i = upIndex; 0 <= i; )
        {
            if (IsCanUse(i, c, ref tempDirArr))
            {
                // Same scan upward, toward row 0.
                int curState = tempDirArr[i, c];
                if (curState == 0)
                {
                    //查看上边的cell是不是1
                    int toUpIndex = i - 1;
                    if (0 <= toUpIndex)
                    {
                        if (tempDirArr[toUpIndex, c] == 1)
                        {
                            //添加失败，选择下一个坐标重新获取
                        }
                        else
                        {
                            canUseCellList.Add(this.bgGridCellArr[i, c]);
                        }
                    }
                    else
                    {
                        canUseCellList.Add(this.bgGridCellArr[i, c]);
                    }
                    //刷新i的值
                    i = i - 1;
                }
                else
                {
                    int minIndex = i;
                    for (int k = i - 1; 0 <= k; k--)
                    {
                        if (tempDirArr[k, c] == 1)
                        {
                            minIndex = k;
                        }
                        else
                        {
                            break;
                        }
                    }
                    //i的值更新完成,这样for循环就知道一次循环了几个格子了
                    i = minIndex - 1;
                    canUseCellList.Add(this.bgGridCellArr[minIndex, c]);
                }
            }
            else
            {
                break;
            }
        }
        //向下
        for (int i = downIndex; i <= maxRow - 1; )
        {
            if (IsCanUse(i, c, ref tempDirArr))
            {
                // Same scan downward, toward the last row.
                int curState = tempDirArr[i, c];
                if (curState == 0)
                {
                    //查看下边的cell是不是1
                    int toDownIndex = i + 1;
                    if (toDownIndex <= maxRow - 1)
                    {
                        if (tempDirArr[toDownIndex, c] == 1)
                        {
                            //添加失败，选择下一个坐标重新获取
                        }
                        else
                        {
                            canUseCellList.Add(this.bgGridCellArr[i, c]);
                        }
                    }
                    else
                    {
                        canUseCellList.Add(this.bgGridCellArr[i, c]);
                    }
                    //刷新i的值
                    i = i + 1;
                }
                else
                {
                    int maxIndex = i;
                    for (int k = i + 1; k <= maxRow - 1; k++)
                    {
                        if (tempDirArr[k, c] == 1)
                        {
                            maxIndex = k;
                        }
                        else
                        {
                            break;
                        }
                    }
                    //i的值更新完成,这样for循环就知道一次循环了几个格子了
                    i = maxIndex + 1;
                    canUseCellList.Add(this.bgGridCellArr[maxIndex, c]);
                }
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Only blocked (-1) cells stop a scan; free and path cells both pass.
    /// </summary>
    private bool IsCanUse(int r, int c, ref int[,] tempDirArr) {
        if (tempDirArr[r, c] == -1) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Blocks only the one cell past (r, c) in the travel direction; at the board edge nothing is
    /// set, since the edge already stops a slide.
    /// </summary>
    private void SetNotUse(int r, int c, ref int[,] tempDirArr,CellToDir dir) {
        int maxRow = gridCellRow;
        int maxCol = gridCellCol;

        if (dir == CellToDir.left) {
            //左侧的所有cell不能使用
            int leftIndex = c - 1;
            if (0 <= leftIndex) {
                tempDirArr[r, leftIndex] = -1;
            }
        }
        else if(dir == CellToDir.right){
            int rightIndex = c + 1;
            if (rightIndex < maxCol) {
                tempDirArr[r, rightIndex] = -1;
            }
        }
        else if (dir == CellToDir.up)
        {
            int upIndex = r - 1;
            if (0 <= upIndex)
            {
                tempDirArr[upIndex, c] = -1;
            }
        }
        else
        {
            int downIndex = r + 1;
            if (downIndex < maxRow)
            {
                tempDirArr[downIndex, c] = -1;
            }
        }
    }



    /// <summary>
    /// Each direction event is a single MoveEvent call.
    /// </summary>
    public void UpEvent() {
        MoveEvent(CellToDir.up);
    }

    public void DownEvent()
    {
        MoveEvent(CellToDir.down);
    }
    public void LeftEvent()
    {
        MoveEvent(CellToDir.left);
    }
    public void RightEvent()
    {
        MoveEvent(CellToDir.right);
    }

    private void MoveEvent(CellToDir dir) {
        //找到指定方向经过的Cell
        List<BgGridCell> curPassCellList = new List<BgGridCell>();
        GetPassCellInfo(curRedCell, dir, curPassCellList);

        int passCellCount = curPassCellList.Count;
        // The list starts with the marker's own cell, so one entry means the next cell that way is
        // hidden or off the board; no step is counted.
        if (passCellCount <= 1) {
            return;
        }

        // Passing already signed cells still costs a step.
        for (int i = 0; i < passCellCount; i++)
        {
            BgGridCell passCell = curPassCellList[i];
            passCell.IsSign = true;
        }

        SetRedCell(curPassCellList[passCellCount - 1]);
        //记录步数
        curStep++;
        //判断胜利
        int _maxStep = maxStep+ externStep;
        bool isWin = IsWin();
        // With a limit of 8, a move that completes the board as the 8th step wins, while an 8th
        // move that does not complete it fails.
        if (curStep <= _maxStep && isWin)
        {
            Game.Instance.WinEvent();
            return;
        }

        if (!isWin && _maxStep <= curStep)
        {
            Game.Instance.FailEvent();
            return;
        }
    }

}
