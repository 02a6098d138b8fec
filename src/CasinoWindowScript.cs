using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One venue card on a selection screen: the venue's name, city, picture and prize, and on the
/// 1 vs 1 screen its entry fee.
/// </summary>
public class CasinoWindowScript : MonoBehaviour
{
    [Header("Casino properties")]
    public Text casinoName;
    public Text cityName;
    public Image casinoImg;
    public Text prizeText;
    public Text entryFeeText;

    [Header("Managers")]
    public PropertiesManager propertiesManager;

    public void SetTournamentCasinoWindow(int index)
    {
        SetCasinoWindow(index, propertiesManager.tournamentPrize[index]);
    }

    public void Set1V1CasinoWindow(int index)
    {
        SetCasinoWindow(index, propertiesManager.i1vs1Prize[index]);
        entryFeeText.text = LString.GetString(LString.FEE) + " " + propertiesManager.i1vs1EntryFee[index];
    }

    private void SetCasinoWindow(int index, int prize)
    {
        casinoName.text = LString.GetString(LString.CASINOS[index]);
        cityName.text = LString.GetString(LString.CITIES[index]);
        casinoImg.sprite = propertiesManager.casinoSprites[index];
        prizeText.text = LString.GetString(LString.PRIZE) + " " + prize;
    }
}
