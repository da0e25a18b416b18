/*
 * Runs the game's screen flow, scores and rotation purchases from one scene object that other
 * scripts reach through a static instance. Moving between menu, play and retry always goes through
 * a black fader: a button starts a fade to opaque, Update changes the alpha each frame, and
 * FadeFinishEvent then AdCallback choose the next screen from which panel is active and the retry
 * flag. When leaving play with an interstitial ready, the game waits three seconds before moving
 * on. Best score and rotation count are loaded in Start and written back through SaveManager
 * whenever their labels refresh. Purchases are matched to rotation amounts through listPaymentsId.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// One store entry that pairs a rotation amount with its product id; it is serializable so the list
/// can be filled in the Unity Inspector.
/// </summary>
[Serializable]
public class BuyData
{
    public int bayRotation;
    public string id_Payment = string.Empty;
}

public class Core : MonoBehaviour
{
    public Text score_label;
    public Text best_score_label;
    public Text menu_best_score_label;
    public Text rotate_score_label;
    public Image InfinitySign;
    public Text gm_score_label;
    public Text gm_best_score_label;
    public Image plus;
    public GameObject menu_panel;
    public GameObject play_panel;
    public GameObject gameover_panel;
    public GameObject store_panel;
    public GameObject rotate_panel;

    public int score;
    public int best_score;
    public int rotation_cnt;
    /// <summary>
    /// Searched in both directions by the Payments_ helpers, and the first match wins, so a
    /// duplicate amount or id hides any later entry.
    /// </summary>
    public List<BuyData> listPaymentsId = new List<BuyData>();


    
    /// <summary>
    /// Set once rotations run out, so the shop and game over know to hide rotate_panel, and closing
    /// the shop knows to show it again.
    /// </summary>
    private bool isMissingRotate;

    public Image sp_fader;

    /// <summary>
    /// Fader state: isFaderActive is true while animating, isFade true means the alpha rises to
    /// cover the screen, and isRetry sends the next fade-out to Retry instead of the menu.
    /// </summary>
    private bool isFaderActive;
    private bool isFade;
    private bool isRetry;

    /// <summary>
    /// Assigned in Awake, so it is null until then, and if several Cores exist the last one to wake
    /// wins.
    /// </summary>
    private static Core instance;

    public static Core GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        // Set here and not in Start so other scripts can call GetInstance from their own Start.
        instance = this;
        YManager.Create();
    }

    void Start()
    {
        best_score = SaveManager.GetInstance().SM_getBestScore();
        rotation_cnt = SaveManager.GetInstance().SM_getRotations();
        UpdateMenuScoreGUI();
    }

    void Update()
    {
        // Escape during play with no game over returns to the menu, and on the menu it quits; on
        // any other screen it does nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (play_panel.activeSelf && !gameover_panel.activeSelf)
            {
                BackToMenu();
            }
            else if(menu_panel.activeSelf)
            {
                Application.Quit();
            }
        }

        if (isFaderActive == true)
        {
            int direction = -1;
            if (isFade)
            {
                direction = 1;
            }

            // Alpha changes by 3 per second, so a full fade takes about a third of a second (at 60
            // fps each frame adds 0.05). It is not clamped, so the last frame can pass 1 or 0
            // slightly.
            sp_fader.color = new Color(0, 0, 0, sp_fader.color.a + Time.deltaTime * direction * 3);
            if (isFade == true)
            {
                if (sp_fader.color.a >= 1)
                {
                    // The flag is cleared before the event so the event fires once per fade.
                    isFaderActive = false;
                    FadeFinishEvent(isFade);
                }
            }
            else
            {
                if (sp_fader.color.a <= 0)
                {
                    isFaderActive = false;
                    FadeFinishEvent(isFade);
                }
            }
        }
        
    }


    /// <summary>
    /// Lowers alpha to reveal the scene; FaderHide raises it to cover the scene.
    /// </summary>
    public void FaderShow()
    {
        isFaderActive = true;
        isFade = false;
    }

    public void FaderHide()
    {
        isFaderActive = true;
        isFade = true;
    }

    /// <summary>
    /// Makes AdCallback run once per fade-out, so any later call, such as the delayed Invoke,
    /// returns early.
    /// </summary>
    private bool isAdsActive;

    void FadeFinishEvent(bool _status)
    {
        // Only a finished fade-out starts the next step; a finished fade-in does nothing.
        if (_status)
        {
            isAdsActive = true;
            if (!menu_panel.activeSelf)
            {
                if (NotifierInterstitial.IsInterstitionalReady())
                {
                    IntersistentShowAtWait();
                    // AdCallback is scheduled by name after 3 seconds, however long the ad itself
                    // runs.
                    Invoke("AdCallback", 3f);
                }
                else
                {
                    AdCallback();
                }
            }
            else
            {
                AdCallback();
            }
        }
    }

	public void AdCallback()
	{
		// Without this guard, a second call would run the screen change twice.
		if (!isAdsActive)
			return;

		isAdsActive = false;

		// With the menu showing, the game starts; during play, the game either restarts or goes
		// back to the menu. If neither panel is active, only the flag is cleared.
		if (menu_panel.activeSelf)
		{
			PlayAfterFinishAnim();
		}
		else if (play_panel.activeSelf)
		{
			if (isRetry)
			{
				isRetry = false;
				Retry();
			}
			else
			{
				BackToMenuAfterFade();
			}
		}
	}


    public void SocialShare()
    {
        string subject = "My best score";
        string text = "My record score in 'Block Puzzle 2' " + best_score;
        ShareSheet.Share(subject, text);
    }

    public void Like_btn()
    {
        SoundController.instance.PlaySingle(SoundController.SingleType.MENU_CLICK);
        Application.OpenURL("market://details?id=com.SampleStudio.BlockPuzzle");
    }

    public void MoreGame_btn()
    {
        Application.OpenURL("market://search?q=pub:Sample Studio Team");
        SoundController.instance.PlaySingle(SoundController.SingleType.MENU_CLICK);
    }

    public void RemoveAd_btn()
    {
        SoundController.instance.PlaySingle(SoundController.SingleType.MENU_CLICK);
        CompleteProject.Purchaser.BuyProductID("remove_ad");
    }

    //================================================================================INGAME UI
    public void Retry()
    {
        gameover_panel.SetActive(false);
        GeneratorMap.GetInstance().count_figure_candidate = 3;
        GeneratorMap.GetInstance().ClearMap();
        GeneratorMap.GetInstance().figure_group_left.ClearFigure();
        GeneratorMap.GetInstance().figure_group_bottom.ClearFigure();
        GeneratorMap.GetInstance().figure_group_right.ClearFigure();
        GeneratorMap.GetInstance().currentColorMap = GeneratorMap.ColorNode.LIME;
        score = 0;
        if (rotation_cnt <= 0)
        {
            plus.gameObject.SetActive(true);
        }
        else
        {
            plus.gameObject.SetActive(false);
        }
        UpdateGameScoreGUI();
        FaderShow();

    }

    public void RetryBtn_Click()
    {
        SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);
        GoogleAdMobManager.GetInstance().BannerShow();
        // Set before the fade starts so AdCallback sends it to Retry when the fade finishes.
        isRetry = true;
        FaderHide();
    }

    public void GameOver()
    {
        SoundController.GetInstance().PlaySingle(SoundController.SingleType.GAMEOVER);
        GoogleAdMobManager.GetInstance().BannerHide();

        // Hides the out-of-rotations prompt so it does not stay on top of the game-over panel.
        if (isMissingRotate)
        {
            rotate_panel.SetActive(false);
        }

        gameover_panel.SetActive(true);
        GeneratorMap.GetInstance().currentColorMap = GeneratorMap.ColorNode.LIME;
        UpdatePanelScoreGUI();
    }

    public void IntersistentShowAtWait()
    {
        GoogleAdMobManager.GetInstance().ShowInterstitialAd();
    }

    public void BackToMenuAfterFade()
    {
        // Clears the board while the screen is covered, then fades the menu in at the end.
        GeneratorMap.GetInstance().ClearMap();
        GeneratorMap.GetInstance().ClearAllFigure();
        play_panel.SetActive(false);
        menu_panel.SetActive(true);
        GeneratorMap.GetInstance().currentColorMap = GeneratorMap.ColorNode.LIME;
        UpdateMenuScoreGUI();

        SaveManager.GetInstance().SM_setMapReserv(true);
        SaveManager.GetInstance().SM_setFigureReserv(true);
        FaderShow();
    }

    public void BackToMenu()
    {
        SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);
        FaderHide();
    }

    public void PlayAfterFinishAnim()
    {
        menu_panel.SetActive(false);
        play_panel.SetActive(true);
        GeneratorMap.GetInstance().currentColorMap = GeneratorMap.ColorNode.LIME;
        score = 0;

        if (rotation_cnt <= 0)
        {
            plus.gameObject.SetActive(true);
        }
        else
        {
            plus.gameObject.SetActive(false);
        }

        UpdateRotationGUI();

        string map_reserv = SaveManager.GetInstance().SM_getMapReserv();
        string figure_reserv = SaveManager.GetInstance().SM_getFigureReserv();

        // A saved reserve of "0" means there is no stored game, so new figures are made. Any other
        // value restores the map, the figures and the score, and the score is set before
        // UpdateGameScoreGUI so the label shows it.
        if (map_reserv == "0")
        {
            GeneratorMap.GetInstance().GenerateFigureInGame();
        }
        else
        {
            score = SaveManager.GetInstance().SM_getReservScore();
            GeneratorMap.GetInstance().GenerateReservMap(map_reserv);
            GeneratorMap.GetInstance().GenerateReservFigure(figure_reserv);
        }
        UpdateGameScoreGUI();

        FaderShow();
    }

    public void Play()
    {
        SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);
        GoogleAdMobManager.GetInstance().BannerShow();
        FaderHide();
    }

    public void ShopOpen()
    {
        SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);

        if (isMissingRotate)
        {
            rotate_panel.SetActive(false);
        }

        store_panel.SetActive(true);
    }

    public void ShopClose()
    {
        SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);

        if (isMissingRotate)
        {
            rotate_panel.SetActive(true);
        }

        store_panel.SetActive(false);
    }

    public void ShopBuy(int _buyRotation)
    {
        // An amount not in the list gives an empty id, so no purchase starts.
        string id_pay = Payments_getIdByRotations(_buyRotation);
        if (!string.IsNullOrEmpty(id_pay)) 
        {
            CompleteProject.Purchaser.BuyProductID(id_pay);
        }
    }

    public void ShopBuySuccess(string _p_id)
    {
        // An id not in the list gives 0 and nothing changes. Buying 100 with 5 left gives 105,
        // which is saved at once and also clears the missing-rotations state.
        int rotation = Payments_getRotationsById(_p_id);

        if (rotation > 0)
        {
            rotation_cnt += rotation;
            isMissingRotate = false;
            plus.gameObject.SetActive(false);
            SaveManager.GetInstance().SM_setRotations(rotation_cnt);
            UpdateRotationGUI();
        }
    }

    public void MissingRotations()
    {
        isMissingRotate = true;
        rotate_panel.SetActive(true);
    }


    public void UpdateGameScoreGUI()
    {
        score_label.text = string.Empty+ score;
        best_score_label.text = string.Empty+ best_score;

        // Saves best_score as it stands each time the labels refresh; it is not compared with
        // score here.
        SaveManager.GetInstance().SM_setBestScore(best_score);
        
        // A zero score, as after Retry or a fresh start, shows no score effect.
        if(score!=0)
            EffectsScore.instance.ScoreUpdate();
	}


    public void UpdatePanelScoreGUI()
    {
        gm_score_label.text = string.Empty + score;
        gm_best_score_label.text = string.Empty + best_score;

        SaveManager.GetInstance().SM_setBestScore(best_score);
    }

    public void UpdateMenuScoreGUI()
    {
        menu_best_score_label.text = "Best score: " + best_score;
    }

    public void UpdateRotationGUI()
    {
        // 9999 or more shows the infinity sign instead of the number; for example, 9999 hides the
        // label.
        if (rotation_cnt < 9999)
        {
            rotate_score_label.text = string.Empty + rotation_cnt;
        }
        else
        {
            InfinitySign.gameObject.SetActive(true);
            rotate_score_label.gameObject.SetActive(false);
        }

        SaveManager.GetInstance().SM_setRotations(rotation_cnt);
    }

    /// <summary>
    /// Linear search that returns the first matching amount, or 0 if there is none; the reverse
    /// lookup below returns an empty string instead.
    /// </summary>
    public int Payments_getRotationsById(string _p_id)
    {
        foreach (var item in listPaymentsId)
        {
            if (item.id_Payment == _p_id) {
                return item.bayRotation;
            }
        }
        return 0;
    }

    public string Payments_getIdByRotations(int rotations)
    {
        foreach (var item in listPaymentsId)
        {
            if (item.bayRotation == rotations){
                return item.id_Payment;
            }
        }
        return string.Empty;
    }

}
