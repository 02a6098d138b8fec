/*
 * Fills one avatar offer window from PropertiesManager data and saved player preferences, and
 * handles its action button. SetAvatarItemWindow picks the button's label and sprite from the
 * purchase state. BuyAvatar later decides what to do by reading that label back, so
 * SetAvatarItemWindow must have run for the current avatar first. After each click the
 * UIController refreshes the avatar selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarWindowScript : MonoBehaviour
{
    [Header("Avatar properties")]
    public Text avatarName;
    public Text avatarPrice;
    public Image avatarImg;
    public int avatarIndex = 0;

    [Header("Button properties")]
    public Image buttonImg;
    public Text buttonText;

    [Header("Managers")]
    public PropertiesManager propertiesManager;

    [Header("Controllers")]
    public UIController uiController;

    /// <summary>
    /// Function that sets avatar item according to booleans
    /// </summary>
    /// <param name="index">Offer windows scrollbar index value</param>
    public void SetAvatarItemWindow(int index)
    {
        avatarIndex = index;

        avatarName.text = propertiesManager.avatarNames[index];
        avatarPrice.text = propertiesManager.avatarPrice[index].ToString();
        avatarImg.sprite = propertiesManager.bigAvatarSprites[index];

        // The AvatarBought array holds 1 for owned and 0 for not owned at each avatar index. An
        // owned avatar shows USE, or USING when its index matches the saved PlayerIndex, and any
        // other stored value leaves the button unchanged.
        if (PlayerPrefsX.GetIntArray("AvatarBought")[index] == 1 &&
            index != PlayerPrefs.GetInt("PlayerIndex"))
        {
            buttonText.text = LString.GetString(LString.USE);
            buttonImg.sprite = propertiesManager.buttons[0];
        }
        else if (PlayerPrefsX.GetIntArray("AvatarBought")[index] == 1 &&
            index == PlayerPrefs.GetInt("PlayerIndex"))
        {
            buttonText.text = LString.GetString(LString.USING);
            buttonImg.sprite = propertiesManager.buttons[1];
        }
        else if (PlayerPrefsX.GetIntArray("AvatarBought")[index] == 0)
        {
            buttonText.text = LString.GetString(LString.BUY);

            // An unaffordable avatar still reads BUY but gets the second button sprite.
            if (CanBuyAvatar(propertiesManager.avatarPrice[index]))
            {
                buttonImg.sprite = propertiesManager.buttons[0];
            }
            else
            {
                buttonImg.sprite = propertiesManager.buttons[1];
            }
        }
    }

    /// <summary>
    /// Function that checks if player has enough money to buy avatar
    /// </summary>
    /// <param name="price">The avatar price</param>
    /// <returns>Returns true if player has enough money to buy the avatar</returns>
    private bool CanBuyAvatar(int price)
    {
        // Inclusive: a price of 500 with 500 saved money counts as affordable.
        if (price <= PlayerPrefs.GetInt("PlayerMoney"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Function that buys/uses avatar
    /// </summary>
    public void BuyAvatar()
    {
        // The label is compared with the current localized text, so it must have been set by
        // SetAvatarItemWindow under the same language.
        if (buttonText.text == LString.GetString(LString.BUY))
        {
            if (propertiesManager.CanBuy(propertiesManager.avatarPrice[avatarIndex]))
            {
                propertiesManager.BuyAvatar(avatarIndex);
            }
        }

        // Evaluated after the buy branch, against the label as it stands at that point.
        if (buttonText.text == LString.GetString(LString.USE))
        {
            if (PlayerPrefsX.GetIntArray("AvatarBought")[avatarIndex] == 1)
            {
                propertiesManager.SetPlayerIndex(avatarIndex);
            }
        }

        // Runs after every click, whether or not anything was bought or selected.
        uiController.RefreshAvatarSelect();
    }
}
