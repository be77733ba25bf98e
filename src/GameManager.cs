/*
 * Coordinates a run. It builds the level at start, keeps the blade's collider off until the first
 * press, and turns cuts into points and a timed bonus. It reports wins and losses to the UI and
 * ads and stores the next level number. A hidden copy of the generated level lets ReloadLevel
 * restore the level behind a close-and-open transition without generating it again.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    [Header("Enteties")]
    public Blade blade;
    public Collider bladeCollider;
    public Transform playerTarget;
    public Animator transition;


    int currentLevel = 1;

    int points;
    GameObject savedLevel;
    Vector3 playerPos;
    float bonusTimer = -2;

    float levelLength; 

    bool gameStarted = false;
    bool playerLost = false;

    Transform player;
    LevelGenerator2 generator;

    private void Awake()
    {
        instance = this;

        generator = FindObjectOfType<LevelGenerator2>();
        InitGame();

        if (ServicesManager.instance != null) {
            ServicesManager.instance.InitializeAdmob();
            ServicesManager.instance.InitializeUnityAds();
        }
    }

    void InitGame()
    {
        gameStarted = false;
        playerLost = false;
        bladeCollider.enabled = false;
    }

    private void Start()
    {
        generator.GenerateLevel();
        
        player = FindObjectOfType<Blade>().transform;
        
        // Read after GenerateLevel has placed the player at the top, so progress runs from 0 at
        // the start to 1 at height 0.
        levelLength = player.position.y;

        currentLevel = PlayerPrefs.GetInt("Last Level", 1);
        UIManager.instance.UpdateUI(currentLevel);
    }

    private void Update()
    {
        UIManager.instance.UpdateProgress(1f - (player.position.y / levelLength));

        // Above -0.5 the timer drains one unit per second; at or below it, the bonus is switched
        // off. Starting from -2, the timer does not drain until cuts lift it above -0.5.
        if (bonusTimer > -0.5f)
        {
            bonusTimer -= Time.deltaTime;
        }
        else
        {
            blade.DeactivateBonus();
            UIManager.instance.bonusEffect.SetActive(false);
        }

        UIManager.instance.UpdateBonus(bonusTimer);

        // Hides a lost panel that is still open after a reload, once InitGame has cleared
        // playerLost.
        if (UIManager.instance.lostPanel.activeSelf && !playerLost)
        {
            UIManager.instance.lostPanel.SetActive(false);
        }
    }

    public void PlayerWon()
    {
        if (ServicesManager.instance != null) {
            ServicesManager.instance.ShowInterstitialAdmob();
            ServicesManager.instance.ShowInterstitialUnityAds();
        }
        UIManager.instance.ShowWonPanel(currentLevel);
        // Storing the next number here means the next GenerateLevel reads the higher level.
        PlayerPrefs.SetInt("Last Level", currentLevel + 1);
    }


    public void PlayerLost()
    {
        if (Adcontroller.instance != null) {
            Adcontroller.instance.ShowVideoOrInterstitialAD();
        }

        playerLost = true;
        UIManager.instance.ShowLostPanel();
    }

    public void StartGame()
    {
        if (!gameStarted)
        {
            UIManager.instance.menuPanel.SetActive(false);
            gameStarted = true;
            bladeCollider.enabled = true;
        }
    }

    public void AddPoint()
    {
        points++;
        AudioManager.instance.CutSound();

        if (!blade.bonus)
        {
            // Each cut outside a bonus adds 0.3 to the timer. Once the bonus is on, additions stop
            // and the timer drains from about 4.5 to -0.5, giving roughly five seconds of bonus.
            bonusTimer += 0.3f;
            
            if (bonusTimer >= 4.5f)
            {
                blade.ActivateBonus();
                UIManager.instance.bonusEffect.SetActive(true);
            }
        }
    }  

    public void SaveLevel (GameObject level, Vector3 pos)
    {
        savedLevel = level;
        savedLevel.SetActive(false);
        playerPos = pos;
    }
    
    public void ReloadLevel()
    {
        transition.SetTrigger("Close");
        // The reload runs 0.3 s in, while the transition is closed, and the transition reopens at
        // 1 s.
        Invoke("DelayedReload", 0.3f);
        Invoke("OpenTransition", 1f);
    }

    void DelayedReload()
    {
        GameObject p = GameObject.Find("Player");
        p.SetActive(false);
        p.transform.position = playerPos;

        // FindGameObjectWithTag returns only active objects, so this removes the live level and
        // not the inactive saved copy. That copy is then shown and replaced by a fresh hidden
        // clone for the next reload.
        Destroy(GameObject.FindGameObjectWithTag("Level"));
        p.SetActive(true);
        savedLevel.SetActive(true);
        UIManager.instance.InitUI();
        SaveLevel(Instantiate(savedLevel), playerPos);
        InitGame();


    }

    void OpenTransition()
    {
        transition.SetTrigger("Open");
    }
}
