using UnityEngine;

// The start: holds the scene's panels and builds a level at the start, after a win and after a fail.
public class Game : MonoBehaviour
{
    public static Game Instance;

    [SerializeField] private BgGrid bgGrid;
    [SerializeField] private PlayUI playUI;
    [SerializeField] private BgHandleUI bgHandleUI;

    public GameMode GameMode = GameMode.GameMode_001;
    public int PassId { get; private set; } = 1;

    public PlayUI PlayUI { get { return playUI; } }
    public BgHandleUI BgHandelUI { get { return bgHandleUI; } }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        bgGrid.Init();
        bgHandleUI.Init();
        playUI.UpdateBgIcon();
        bgGrid.ResetPlayArr(PassId);
    }

    public void WinEvent()
    {
        PassId++;
        bgGrid.ResetPlayArr(PassId);
    }

    public void FailEvent()
    {
        bgGrid.ResetPlayArr(PassId);
    }
}
