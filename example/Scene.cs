// The host's part, which Unity plays in the game: builds the scene that the scripts expect, sends
// their messages, hands the typed commands to what the scene's buttons call and shows the board as text.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game.Instance and PlayerPrefs are static, so building a second Scene replaces Game.Instance when
/// its Awake runs, and the new Scene reads the prefs that the first one saved.
/// </summary>
public class Scene
{
    /// <summary>
    /// Run also returns this text for a blank, unknown or malformed command, and then runs no
    /// frame.
    /// </summary>
    public const string Commands = "commands: up, down, left, right, tap ROW COL, icons, icon N, close, quit\n";

    public readonly Game game;
    public readonly BgGrid grid;
    public readonly BgHandleUI panel;
    public readonly Transform iconRoot;
    public readonly PlayUI playUI;
    private readonly GameObject canvas;

    public Scene(GameMode mode)
    {
        // This is set first because OnScreen places the board's centre at half of Screen.width and
        // Screen.height, here 540 and 960.
        Screen.SetResolution(1080, 1920, false);
        canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        grid = Add("BgGrid", canvas, typeof(BgGrid)).GetComponent<BgGrid>();
        // This is the marker, which Show finds by the name red. Because it is one extra child of
        // the grid, Show subtracts one from the grid's child count.
        Add("red", grid.gameObject, typeof(Image));
        // The prefabs get no parent, so Send never reaches them and Cell never counts them.
        GameObject cellPrefab = new GameObject("cell", typeof(RectTransform), typeof(Image), typeof(BgGridCell));
        GameObject iconPrefab = new GameObject("icon", typeof(RectTransform), typeof(Image), typeof(BgSelcell));
        Add("wenhao", iconPrefab, typeof(Image));
        Add("text", iconPrefab, typeof(Text));
        Add("sel", iconPrefab, typeof(Image));
        panel = Add("BgHandleUI", canvas, typeof(BgHandleUI)).GetComponent<BgHandleUI>();
        iconRoot = Add("icons", panel.gameObject).transform;
        // The panel is made inactive before any message goes out, so Send skips it and every icon
        // under it until it is activated.
        panel.gameObject.SetActive(false);
        playUI = Add("PlayUI", canvas, typeof(Image), typeof(PlayUI)).GetComponent<PlayUI>();
        // Game is the last child of the canvas, so its Start runs after the Start of the grid and
        // of PlayUI.
        game = Add("Game", canvas, typeof(Game)).GetComponent<Game>();

        // These fill the scripts' private serialized fields. For a renamed field GetField returns
        // null, and SetValue on it then throws.
        Set(grid, "cellPrefab", cellPrefab.GetComponent<BgGridCell>());
        Set(grid, "canvas", canvas.GetComponent<Canvas>());
        Set(panel, "iconPrefab", iconPrefab.GetComponent<BgSelcell>());
        Set(panel, "bgCellRoot", iconRoot.gameObject);
        Set(game, "bgGrid", grid);
        Set(game, "playUI", playUI);
        Set(game, "bgHandleUI", panel);
        game.GameMode = mode;

        // Every Awake goes out before any Start, so Game.Instance is set before any Start handler
        // runs.
        Send(canvas.transform, "Awake");
        Send(canvas.transform, "Start");
    }

    private static GameObject Add(string name, GameObject parent, params Type[] types)
    {
        // RectTransform leads the list, so the stub builds the object with a RectTransform in
        // place of a plain Transform. OnScreen and Show read its anchoredPosition and sizeDelta.
        GameObject go = new GameObject(name, types.Prepend(typeof(RectTransform)).ToArray());
        go.transform.SetParent(parent.transform);
        return go;
    }

    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>Sends the message to each active object below t, as the engine does.</summary>
    private static void Send(Transform t, string message)
    {
        // The bool test drops destroyed objects and objects under a destroyed parent. An inactive
        // object is skipped together with its whole subtree.
        if (!t.gameObject || !t.gameObject.activeSelf) return;
        t.gameObject.SendMessage(message);
        // The children are copied to a list first, so a handler that adds, removes or reparents
        // children doesn't disturb the walk. Children added during the walk miss this message.
        foreach (Transform child in Enumerable.Range(0, t.childCount).Select(t.GetChild).ToList())
        {
            Send(child, message);
        }
    }

    public void Frame()
    {
        Send(canvas.transform, "Update");
        Send(canvas.transform, "LateUpdate");
        // Releasing here makes an Input.Press count as a click for exactly one Update pass.
        Input.Release();
    }

    public BgGridCell Cell(int row, int col)
    {
        // This is a linear scan of the grid's children. The red marker has no BgGridCell and is
        // skipped, and a row or column off the board gives null.
        return Enumerable.Range(0, grid.transform.childCount).Select(i => grid.transform.GetChild(i).GetComponent<BgGridCell>())
            .FirstOrDefault(c => c != null && c.row == row && c.col == col);
    }

    /// <summary>The screen point at (x, y) from the cell's top-left corner, the board centred on the screen.</summary>
    public static Vector3 OnScreen(BgGridCell cell, float x, float y)
    {
        Vector2 pos = cell.GetComponent<RectTransform>().anchoredPosition;
        // Example: with anchoredPosition (-400, 400) and offsets x = 50, y = -50, the point is
        // (540 - 400 + 50, 960 + 400 - 50) = (190, 1310). A negative y moves the point down.
        return new Vector3(Screen.width * 0.5f + pos.x + x, Screen.height * 0.5f + pos.y + y, 0);
    }

    /// <summary>Calls what the command's button calls, runs one frame and returns the screen.</summary>
    public string Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int n = -1, m = -1;
        // A word that fails to parse sets its out value to 0, so the cases below test hasN and
        // hasM rather than n and m.
        bool hasN = w.Length > 1 && int.TryParse(w[1], out n);
        bool hasM = w.Length > 2 && int.TryParse(w[2], out m);
        switch (w.Length > 0 ? w[0] : "")
        {
            case "up": grid.UpEvent(); break;
            case "down": grid.DownEvent(); break;
            case "left": grid.LeftEvent(); break;
            case "right": grid.RightEvent(); break;
            // The press lands on the cell's centre: for a 100-wide cell, 50 right and 50 down from
            // its top-left corner.
            case "tap" when hasN && hasM && Cell(n, m) != null:
                float half = Cell(n, m).GetComponent<RectTransform>().sizeDelta.x * 0.5f;
                Input.Press(OnScreen(Cell(n, m), half, -half));
                break;
            case "icons": panel.Show(); break;
            case "icon" when hasN && 0 <= n && n < iconRoot.childCount:
                iconRoot.GetChild(n).GetComponent<BgSelcell>().CellTouchEvent();
                break;
            case "close": panel.CloseClick(); break;
            // This returns before Frame, so a bad command changes nothing on screen.
            default: return Commands;
        }
        Frame();
        return Show();
    }

    /// <summary>
    /// The level and steps; the board, # a hidden cell, . an uncoloured one, o a coloured one, @ the
    /// marker; the icons while their panel shows; and PlayUI's icon.
    /// </summary>
    public string Show()
    {
        int cur, max;
        grid.GetStep(out cur, out max);
        StringBuilder sb = new StringBuilder($"level {game.PassId}  steps {cur}/{max}\n");
        RectTransform red = grid.transform.Find("red").GetComponent<RectTransform>();
        // This relies on the grid's children being the cells plus red. An 8 by 8 board has 65
        // children, giving 8; a 12 by 12 board has 145, giving 12.
        int size = (int)Math.Sqrt(grid.transform.childCount - 1);
        for (int row = 0; row < size; row++)
        {
            for (int col = 0; col < size; col++)
            {
                BgGridCell cell = Cell(row, col);
                RectTransform rt = cell.GetComponent<RectTransform>();
                float half = rt.sizeDelta.x * 0.5f;
                // The marker counts as on a cell when it lies within half a cell of that cell's
                // centre, (x + half, y - half), on both axes.
                bool marker = Math.Abs(rt.anchoredPosition.x + half - red.anchoredPosition.x) < half
                    && Math.Abs(rt.anchoredPosition.y - half - red.anchoredPosition.y) < half;
                // This compares all four channels exactly against (1, 0.8, 0.2, 1).
                bool coloured = cell.GetComponent<Image>().color.Equals(GlobaleData.GetColorBuyCellType(2));
                sb.Append(marker ? '@' : !cell.IsShow() ? '#' : coloured ? 'o' : '.').Append(col < size - 1 ? " " : "\n");
            }
        }
        if (panel.gameObject.activeSelf)
        {
            for (int i = 0; i < iconRoot.childCount; i++)
            {
                Transform icon = iconRoot.GetChild(i);
                sb.Append($"icon {i}: {icon.GetComponent<Image>().sprite?.name}")
                    .Append(icon.Find("wenhao").gameObject.activeSelf ? " ?" : "")
                    .Append(icon.Find("sel").gameObject.activeSelf ? " [sel]" : "").Append('\n');
            }
        }
        sb.Append($"background: {playUI.GetComponent<Image>().sprite?.name}\n");
        return sb.ToString();
    }
}
