using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lucky wheel: one spin a day wins one of the wheel's prizes. The day of the last spin is
/// saved.
/// </summary>
public class WheelSpin : MonoBehaviour
{
    public int[] prizes = new int[8] { 50, 100, 150, 200, 250, 300, 500, 1000 };

    public Button spinButton;
    public Text prizeText;

    [Header("Managers")]
    public PropertiesManager propertiesManager;

    [Header("Controllers")]
    public UIController uiController;

    /// <summary>
    /// The spin button can be pressed only when no spin was made today.
    /// </summary>
    public void CheckIfCanSpin()
    {
        spinButton.interactable = PlayerPrefs.GetString("LastSpinDay") != Today();
    }

    /// <summary>
    /// The spin button's handler: wins a prize at random and saves the day.
    /// </summary>
    public void Spin()
    {
        int prize = prizes[Random.Range(0, prizes.Length)];

        propertiesManager.AddMoney(prize);
        prizeText.text = prize.ToString();
        PlayerPrefs.SetString("LastSpinDay", Today());

        CheckIfCanSpin();
        uiController.SetTopBarProps(LString.GetString(LString.SPINANDWIN));
    }

    private string Today()
    {
        return System.DateTime.Today.ToString("yyyy-MM-dd");
    }
}
