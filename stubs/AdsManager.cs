// A plain stand-in for the reward-video ad service (the csj SDK), which can't be had here: it shows
// no video and reports every ad watched to the end, so the reward of its event runs.
public enum AdsType
{
    AdsType_csj_RewardVideo,
}

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();

    public void PalyAds(AdsType type, int eventId)
    {
        // event 1: the background icon remembered from the locked click
        if (eventId == 1)
        {
            Game.Instance.BgHandelUI.UnLockBgIcon();
        }
    }
}
