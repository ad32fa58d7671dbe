/*
 * Wires the main menu's buttons to tap handlers that start a game, open leaderboards or more
 * games, swap between the main and options panels, toggle sound and hide the remove-ads button,
 * and keeps the score and highscore labels filled. Highscore, sound setting and game state are
 * read from and written to Gamelogic.Instance, which must already exist when Start runs. The
 * public SetToMenu and SetScore switch between the menu and results highscore views and update the
 * labels.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    public UIButton btnPlay;
    public UIButton btnLeaderboard;
    public UIButton btnOptions;
    public UIButton btnShare;
    public UIButton btnMoreGames;

    public UIButton btnSound;
    public UIButton btnFake;
    public UIButton btnOptionsBack;
    public UIButton btnRemoveAds;

    public MeshRenderer iconSound;

    public EasyFontTextMesh lblHighscore;
    public EasyFontTextMesh lblHighscore2;
    public EasyFontTextMesh lblScore;

    public GameObject compHighScoreMenu;
    public GameObject compHighScoreResults;

    public GameObject compMenu;
    public GameObject compOptions;


    /// <summary>
    /// Incremented on each tap of btnFake.
    /// </summary>
    [HideInInspector]
    public int tap;

    void Start()
    {
        btnPlay.SetInputDelegate(OnPlay);
        btnLeaderboard.SetInputDelegate(OnLeaderboard);
        btnOptions.SetInputDelegate(OnOptions);
        btnMoreGames.SetInputDelegate(OnMoreGames);

        btnSound.SetInputDelegate(OnOptionsSound);
        btnOptionsBack.SetInputDelegate(OnOptionsBack);
        btnFake.SetInputDelegate(OnBtnFake);
        btnRemoveAds.SetInputDelegate(OnBtnRemoveAds);

        // Both highscore labels start from the stored highscore, and SetScore overwrites them when
        // a run beats it.
        lblHighscore.Text = Gamelogic.Instance.GetHighscore() + "";
        lblHighscore2.Text = Gamelogic.Instance.GetHighscore() + "";

        compMenu.SetActive(true);
        compOptions.SetActive(false);

        // The remove-ads button always starts hidden, and OnBtnRemoveAds also hides it after use.
        btnRemoveAds.gameObject.SetActive(false);
    }


    /// <summary>
    /// True shows the menu highscore group and refreshes the sound icon color from the current
    /// setting. False shows the results group instead and leaves the icon as it is.
    /// </summary>
    public void SetToMenu(bool b)
    {
        compHighScoreMenu.SetActive(b);
        compHighScoreResults.SetActive(!b);

        if (b)
        {
            bool snd = Gamelogic.Instance.IsSoundOn();
            if (snd)
                iconSound.material.color = new Color(121f / 255, 145f / 255, 215f / 255, 255f / 255);
            else
                iconSound.material.color = new Color(0.75f, 0.15f, 0.15f, 255f / 255);
        }
    }

    /// <summary>
    /// The score label always shows the latest score. The highscore labels change only when isBest
    /// is true, so otherwise they keep the previous best.
    /// </summary>
    public void SetScore(int score, bool isBest)
    {
        lblScore.Text = score + "";
        if (isBest)
        {
            lblHighscore.Text = score + "";
            lblHighscore2.Text = score + "";
        }
    }

    /// <summary>
    /// Each handler acts only on TAP events and ignores every other pointer event.
    /// </summary>
    private void OnPlay(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Gamelogic.Instance.ChangeState(Gamelogic.eState.ingame);

            PluginManager.analytics.TrackEvent(eEvent.play, false);
        }
    }

    private void OnLeaderboard(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PluginManager.social.ShowLeaderboards();
            Gamelogic.Instance.PlaySnd_Tap();
        }
    }

    private void OnOptions(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            compMenu.SetActive(false);
            compOptions.SetActive(true);

            Gamelogic.Instance.PlaySnd_Tap();
        }
    }

    private void OnMoreGames(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PluginManager.ads.ShowMoreGames();
            Gamelogic.Instance.PlaySnd_Tap();
        }
    }

    private void OnOptionsBack(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            compMenu.SetActive(true);
            compOptions.SetActive(false);

            Gamelogic.Instance.PlaySnd_Tap();
        }
    }


    private void OnOptionsSound(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // The new setting is computed first so the icon color shows the state being switched
            // to. The tap sound plays only after sound is turned on, so switching it off is
            // silent.
            bool b = !Gamelogic.Instance.IsSoundOn();
            if (b)
                iconSound.material.color = new Color(121f / 255, 145f / 255, 215f / 255, 255f / 255);
            else
                iconSound.material.color = new Color(0.75f, 0.15f, 0.15f, 255f / 255);

            Gamelogic.Instance.SetSoundOn(b);
            if (b) Gamelogic.Instance.PlaySnd_Tap();
        }
    }

    private void OnBtnFake(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            tap++;
        }
    }

    private void OnBtnRemoveAds(ref POINTER_INFO ptr)
    {

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Gamelogic.Instance.SetRemoveAds(1);
            btnRemoveAds.gameObject.SetActive(false);
        }
    }
}
