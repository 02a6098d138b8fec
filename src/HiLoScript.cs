using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Hi-Lo card game: guess whether the next card (1 to 13) is higher or lower. A right guess
/// wins the prize and play goes on; a wrong guess or an equal card ends the game.
/// </summary>
public class HiLoScript : MonoBehaviour
{
    public int prize = 50;

    public Text cardText;
    public Text prizeText;
    public Button hiButton;
    public Button loButton;

    [Header("Managers")]
    public PropertiesManager propertiesManager;

    [Header("Controllers")]
    public UIController uiController;

    private int currentCard;

    /// <summary>
    /// Deals a new card and lets HI and LO be pressed.
    /// </summary>
    public void SetHILOGame()
    {
        ShowCard(Random.Range(1, 14));
        prizeText.text = prize.ToString();
        hiButton.interactable = true;
        loButton.interactable = true;
    }

    public void PressHI()
    {
        Guess(true);
    }

    public void PressLO()
    {
        Guess(false);
    }

    private void Guess(bool higher)
    {
        int lastCard = currentCard;
        ShowCard(Random.Range(1, 14));

        if ((higher && currentCard > lastCard) || (!higher && currentCard < lastCard))
        {
            propertiesManager.AddMoney(prize);
            uiController.SetTopBarProps(LString.GetString(LString.HILO));
        }
        else
        {
            hiButton.interactable = false;
            loButton.interactable = false;
        }
    }

    private void ShowCard(int card)
    {
        currentCard = card;
        cardText.text = card.ToString();
    }
}
