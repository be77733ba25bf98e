/*
 * Switches the menu, gameplay, won and lost panels, fills the progress and bonus circles, and
 * writes the level numbers. Awake stores the instance in a static field, and Start resets the
 * panels to menu plus gameplay.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    //Singleton
    public static UIManager instance;
    
    [Header("Bonus")]
    public GameObject comboBar;
    public Image bonusCircle;
    
    public GameObject bonusEffect;
    
    [Header("Progress Bar")]
    
    public Image progressBar;

    public Text currentLevel;
    public Text nextLevel;
    
    [Header("Panels")]
    public GameObject wonPanel;
    public GameObject lostPanel;
    public GameObject gameplayPanel;
    
    public GameObject menuPanel;
    
    public Text winText;
    
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        InitUI();
    }

    public void InitUI()
    {
        wonPanel.SetActive(false);
        lostPanel.SetActive(false);
        gameplayPanel.SetActive(true);
        menuPanel.SetActive(true);
    }

    public void UpdateProgress(float normalizedValue)
    {
        progressBar.fillAmount = normalizedValue;
    }

    public void ShowWonPanel(int level)
    {
        winText.text = "GAME OVER";

        gameplayPanel.SetActive(false);
        wonPanel.SetActive(true);
    }

    public void ShowLostPanel()
    {
        gameplayPanel.SetActive(false);
        lostPanel.SetActive(true);
    }

    public void UpdateUI(int level)
    {
        currentLevel.text = level.ToString();
        // The next level is always shown as one above the current one, so level 3 shows 3 and 4.
        nextLevel.text = (level + 1).ToString();
    }

    public void UpdateBonus(float value)
    {
        // A value of exactly zero leaves the combo bar as it is.
        if (value < 0 && comboBar.activeSelf)
            comboBar.SetActive(false);
        
        else if (value > 0 && !comboBar.activeSelf)
            comboBar.SetActive(true);
        
        // Eases the fill a tenth of the way toward value/4 on each call, so 4 means a full circle;
        // from 0 toward 2 the first call gives 0.05.
        bonusCircle.fillAmount = Mathf.Lerp(bonusCircle.fillAmount, (value / 4 ), 0.1f);
        
    }
}
