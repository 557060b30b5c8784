/*
 * Runs one hunting level. Start clears the static flags shared with other scripts, and Update
 * polls them each frame to raise game over, the pause menu and level completion. PauseMenu,
 * GameOver and LevelComplete each set Time.timeScale to 0, hide the same HUD objects and show an
 * interstitial, while Resume and InstructionPlay set it back to 1. Level completion runs in
 * stages: no deers left schedules a flag, then the scene fade must pass 0.7 alpha before the
 * reward is saved.
 */
using ControlFreak2;
using Footsteps;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManagerScript : MonoBehaviour
{

    public Gun player;
    public Camera fpsCam;
    public bool onceAd;
    /// <summary>
    /// Assigned in Start; the trigger scripts call GameOver through it.
    /// </summary>
    public static GameManagerScript Instance;
    public Slider zoomSlider;
    float zoomValue;
    bool zoom;

    public GameObject deerImg, timer, fire1, fire2, holdButton, pauseButton,actionCam;
    public GameObject PauseMenuPanel, gameOverPanel,levelCompletePanel;

    /// <summary>
    /// One-shot guards, so checks that Update repeats every frame act only a single time per scene
    /// load.
    /// </summary>
    bool once, gameOverOnce,LvlOnce,LvlInvokeOnce,levelCompleted,preyDeath,preydeathSound;
    Vector3 plyrStartpos;
	public GameObject musicButton2,musicOff,musicOn;
	bool muted;
    void OnApplicationPause(bool pauseStatus)
    {

    }
    // Use this for initialization
    void Start()
    {
        Instance = this;
        onceAd = false;
        player = FindObjectOfType<Gun>();
        // The slider picks an index into ZoomFOVLists, so its range is 0 to Length-1. With one
        // entry the maximum is 0 and the slider is locked.
        zoomSlider.maxValue = player.ZoomFOVLists.Length - 1;

        if (zoomSlider.maxValue <= 0)
        {
            zoomSlider.interactable = false;
        }
        // Static flags outlive a scene reload from Replay, so they are cleared here, or the new
        // scene would end at once.
        SelfDamage.gameOver = false;
        Timer.timeOver = false;
        preyDeath = false;
        once = false;
        LvlOnce = false;
        LvlInvokeOnce = false;
        levelCompleted = false;
        plyrStartpos = GameObject.FindWithTag("Player").transform.position;
        GoogleMobileAdsScript.Instance.RequestInterstitial();
    }

    // Update is called once per frame
    void Update()
    {
        if (SelfDamage.gameOver || Timer.timeOver || preyDeath)
        {
            // gameOverOnce makes the flag-driven GameOver run only once. The triggers call GameOver
            // directly and are not limited by it.
            if (!gameOverOnce)
            {
                gameOverOnce = true;
                GameOver();
            }
        }
        if (CF2Input.GetKeyDown(KeyCode.Escape))
        {
            PauseMenu();
        }

        // InstructionPlay sets levelsActivated, so until play starts a zero deer count does not
        // end the level.
        if (LevelManager.deers <= 0 && !LvlInvokeOnce && LevelManager.levelsActivated)
        {
            // Invoke runs on scaled time, so a pause holds back this 3 second delay. LvlInvokeOnce
            // stops it being scheduled again every frame.
            Invoke("LevelCompleted", 3);
            FindObjectOfType<Gun>().Zooming = false;
            LvlInvokeOnce = true;
        }
        if (levelCompleted && !LvlOnce)
        {
            // Starts the fade out and waits until its overlay reaches 0.7 alpha, so the complete
            // panel appears over a mostly faded scene.
            FindObjectOfType<SceneFadeInOut>().sceneStarting = false;
            if (FindObjectOfType<SceneFadeInOut>().guiTexture.color.a >= 0.7f)
            {
                LevelComplete();
                LvlOnce = true;
            }
        }
    }

    public void ChangeZoom(Slider slider)
    {

        // Rounds the slider value to the nearest zoom index, so 1.6 becomes 2.
        player.IndexZoom = Mathf.RoundToInt(slider.value);

    }

    public void PauseMenu()
    {
        actionCam.SetActive(false);
        PauseMenuPanel.SetActive(true);
        // With timeScale at 0, Time.deltaTime is 0 and pending Invoke calls stay on hold until
        // Resume.
        Time.timeScale = 0;
        PauseMenuPanel.GetComponent<Animator>().SetBool("PauseMenuOff", false);
        Gun.showCrosshairImg = false;
        zoomSlider.gameObject.SetActive(false);
        deerImg.SetActive(false);
        timer.SetActive(false);
        fire1.SetActive(false);
        fire2.SetActive(false);
        holdButton.SetActive(false);
        pauseButton.SetActive(false);
        GoogleMobileAdsScript.Instance.ShowInterstitial();
        GoogleMobileAdsScript.Instance.RequestInterstitial();
    }

    public void Resume()
    {
        actionCam.SetActive(true);
        // The panel is not deactivated here. Its animator's PauseMenuOff state handles the hiding.
        PauseMenuPanel.GetComponent<Animator>().SetBool("PauseMenuOff", true);
        Time.timeScale = 1;
        Gun.showCrosshairImg = true;
        zoomSlider.gameObject.SetActive(true);
        deerImg.SetActive(true);
        timer.SetActive(true);
        fire1.SetActive(true);
        fire2.SetActive(true);
        holdButton.SetActive(true);
        pauseButton.SetActive(true);
    }

    public void GameOver()
    {
        actionCam.SetActive(false);
        FindObjectOfType<Gun>().Zooming = false;
        // A disabled Gun gets no more Update calls. Replay or Home reload the scene, which
        // restores it.
        FindObjectOfType<Gun>().enabled = false;
        Time.timeScale = 0;
        gameOverPanel.SetActive(true);
        zoomSlider.gameObject.SetActive(false);
        deerImg.SetActive(false);
        timer.SetActive(false);
        fire1.SetActive(false);
        fire2.SetActive(false);
        holdButton.SetActive(false);
        pauseButton.SetActive(false);

        ShowAd();
    }
    public void LevelComplete()
    {
        actionCam.SetActive(false);
        Time.timeScale = 0;
        levelCompletePanel.SetActive(true);
        // Adds 500 coins on every completion.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) + 500);
        // The unlock only moves forward. With DeerLevelCompleted at 3 and StartDeerlevel at 3 it
        // becomes 4, but with 5 and 3 it stays 5.
        if (PlayerPrefs.GetInt("DeerLevelCompleted", 1) <= PlayerPrefs.GetInt("StartDeerlevel", 1))
        {
            PlayerPrefs.SetInt("DeerLevelCompleted", PlayerPrefs.GetInt("StartDeerlevel") + 1);
        }
        zoomSlider.gameObject.SetActive(false);
        deerImg.SetActive(false);
        timer.SetActive(false);
        fire1.SetActive(false);
        fire2.SetActive(false);
        holdButton.SetActive(false);
        pauseButton.SetActive(false);

        ShowAd();
    }
    void ShowAd()
    {
        GoogleMobileAdsScript.Instance.ShowInterstitial();
        GoogleMobileAdsScript.Instance.RequestInterstitial();
    }
    public void Replay()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Home()
    {

        SceneManager.LoadScene("MainMenu");
    }
    public void NextLevel()
    {
        // Loads the main menu, the same as Home.
        SceneManager.LoadScene("MainMenu");
    }
    void LevelCompleted()
    {
        levelCompleted = true;
    }
    /// <summary>
    /// Starts play after the instructions: it restores time and enables the level-complete check in
    /// Update.
    /// </summary>
    public void InstructionPlay()
    {
        actionCam.SetActive(true);
        Time.timeScale = 1;
        LevelManager.levelsActivated = true;
    }

    public void closePanel(GameObject panel)
    {
        panel.SetActive(false);
    }

    /// <summary>
    /// Replays the death animation on every call, but the sound plays only once. After 1.5 scaled
    /// seconds, preyDeath lets Update run GameOver.
    /// </summary>
    public void PreyDeath()
    {
        GameObject.FindGameObjectWithTag("prey").GetComponent<Animation>().Play("death", PlayMode.StopAll);
        if(!preydeathSound)
        {
            GameObject.FindGameObjectWithTag("prey").GetComponent<AudioSource>().Play();
            preydeathSound = true;
        }
         
        FindObjectOfType<SceneFadeInOut>().sceneStarting=false;
        Invoke("InvokePreyDeath",1.5f);
    }

    void InvokePreyDeath()
    {
        preyDeath = true;

    }
	public void MusicToggle()
	{
		// AudioListener.volume affects all audio.
		muted=!muted;
		// The musicOn and musicOff objects are swapped, so the icon that shows is the opposite of
		// the current sound state.
		if(muted)
		{
			musicOff.SetActive (false);
			musicOn.SetActive (true);
			AudioListener.volume = 0;
		}
		else
		{
			musicOff.SetActive (true);
			musicOn.SetActive (false);
			AudioListener.volume = 1;
		}
	}
}
