using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shop card showing a cue's name, price and picture, with a button whose caption and sprite
/// reflect bought, in use or affordable.
/// </summary>
public class CueItemScript : MonoBehaviour
{
    [Header("Cue properties")]
    public Text cueName;
    public Text cuePrice;
    public Image cueImg;
    public int cueIndex = 0;

    [Header("Button properties")]
    public Image buttonImg;
    public Text buttonText;

    [Header("Managers")]
    public PropertiesManager propertiesManager;

    [Header("Controllers")]
    public UIController uiController;

    /// <summary>
    /// Function that sets cue item according to what is bought and used
    /// </summary>
    /// <param name="index">Cue index</param>
    public void SetCueWindow(int index)
    {
        cueName.text = LString.GetString(LString.CUENAMES[index]);
        cuePrice.text = propertiesManager.cuePrice[index].ToString();
        cueImg.sprite = propertiesManager.cueSprites[index];

        int[] cueBought = PlayerPrefsX.GetIntArray("CueBought");

        if (cueBought[index] == 1 && index != propertiesManager.GetCueIndex())
        {
            buttonText.text = LString.GetString(LString.USE);
            buttonImg.sprite = propertiesManager.buttons[0];
        }
        else if (cueBought[index] == 1)
        {
            buttonText.text = LString.GetString(LString.USING);
            buttonImg.sprite = propertiesManager.buttons[1];
        }
        else
        {
            buttonText.text = LString.GetString(LString.BUY);

            if (propertiesManager.CanBuy(propertiesManager.cuePrice[index]))
                buttonImg.sprite = propertiesManager.buttons[0];
            else
                buttonImg.sprite = propertiesManager.buttons[1];
        }
    }

    /// <summary>
    /// Function that buys/uses cue
    /// </summary>
    public void BuyCue()
    {
        if (buttonText.text == LString.GetString(LString.BUY))
        {
            if (propertiesManager.CanBuy(propertiesManager.cuePrice[cueIndex]))
                propertiesManager.BuyCue(cueIndex);
        }
        else if (buttonText.text == LString.GetString(LString.USE))
        {
            propertiesManager.SetCueIndex(cueIndex);
        }

        uiController.RefreshCueShop();
    }
}
