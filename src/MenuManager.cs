using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows, hides and fills the in-game, revive and death canvases, which are scene objects.
/// </summary>
public class MenuManager : Singleton<MenuManager>
{
    public GameObject inGameCanvas;

    public bool showJoy;

    public GameObject joyHolder;

    public GameObject joyMid;

    public Image rageFiller;

    public GameObject rageAnimation;

    public int KillCount;

    public GameObject playerDiesCanvas;

    public Text killerText;

    public Text rankText;

    public GameObject reviveCanvas;

    public Text reviveKillerText;

    public Text reviveRankText;

    public GameObject freeRevive;

    public void ShowJoyInGame(bool show)
    {
        showJoy = show;
        joyHolder.SetActive(show);
    }

    public void RageAnimationPlay()
    {
        rageAnimation.SetActive(true);
    }

    public void RageAnimationStop()
    {
        rageAnimation.SetActive(false);
    }

    public void CloseInGameCanvas()
    {
        inGameCanvas.SetActive(false);
    }

    public void OpenPlayerDiesInstantCanvas(string killer, string rank)
    {
        killerText.text = killer;
        rankText.text = rank;
        playerDiesCanvas.SetActive(true);
    }

    public void ClosePlayerDiesInstantCanvas()
    {
        playerDiesCanvas.SetActive(false);
    }

    /// <summary>
    /// free offers the revive without a video.
    /// </summary>
    public void OpenReviveCanvas(string killer, int rank, bool free)
    {
        reviveKillerText.text = killer;
        reviveRankText.text = rank.ToString();
        freeRevive.SetActive(free);
        reviveCanvas.SetActive(true);
    }
}
