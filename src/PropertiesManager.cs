using UnityEngine;

/// <summary>
/// The catalogue of avatars, cues and venues with their pictures, and the player's saved money and
/// choices.
/// </summary>
public class PropertiesManager : MonoBehaviour
{
    [Header("Avatars")]
    public string[] avatarNames = new string[6] { "Alex", "Bella", "Carlos", "Dana", "Erik", "Fiona" };
    public int[] avatarPrice = new int[6] { 0, 500, 1000, 2000, 3500, 5000 };
    public Sprite[] bigAvatarSprites;
    public Sprite[] smallAvatarSprites;

    [Header("Cues")]
    public int[] cuePrice = new int[5] { 0, 400, 900, 1800, 3000 };
    public Sprite[] cueSprites;

    [Header("Venues")]
    public int[] i1vs1EntryFee = new int[5] { 50, 100, 250, 500, 1000 };
    public int[] i1vs1Prize = new int[5] { 100, 200, 500, 1000, 2000 };
    public int[] tournamentPrize = new int[5] { 300, 600, 1500, 3000, 6000 };
    public Sprite[] casinoSprites;
    public Sprite[] tableBg;
    public Sprite[] table;
    public Sprite[] backgroundSprites;

    [Header("Game elements")]
    public Sprite[] smallBallSprites;
    public Sprite[] buttons;
    public Sprite[] musicOnOff;

    public int startMoney = 1000;

    /// <summary>
    /// On the first run writes the saved data the game reads; a saved game is left as it is.
    /// </summary>
    public void LoadResources()
    {
        if (PlayerPrefs.HasKey("PlayerMoney")) return;

        PlayerPrefs.SetInt("PlayerMoney", startMoney);
        PlayerPrefs.SetInt("PlayerIndex", 0);
        PlayerPrefs.SetInt("CueIndex", 0);
        PlayerPrefsX.SetIntArray("AvatarBought", FirstOwned(avatarNames.Length));
        PlayerPrefsX.SetIntArray("CueBought", FirstOwned(cuePrice.Length));
        // 0 games won, 1 games played, 2 tournaments won, 3 tournaments played, 4 balls potted,
        // 5 win streak, 6 total winnings.
        PlayerPrefsX.SetIntArray("Stats", new int[7]);
        PlayerPrefsX.SetIntArray("TournamentTrophyWon", new int[5]);
        PlayerPrefsX.SetIntArray("1vs1TrophyWon", new int[5]);
        PlayerPrefs.SetInt("TournamentRound", 0);
    }

    private int[] FirstOwned(int count)
    {
        int[] bought = new int[count];
        bought[0] = 1;
        return bought;
    }

    public int PlayerMoney()
    {
        return PlayerPrefs.GetInt("PlayerMoney");
    }

    public bool CanBuy(int price)
    {
        return price <= PlayerMoney();
    }

    /// <summary>
    /// Takes the price off the saved money.
    /// </summary>
    public void BuySomething(int price)
    {
        PlayerPrefs.SetInt("PlayerMoney", PlayerMoney() - price);
    }

    /// <summary>
    /// Adds prize money won in a game or a mini-game.
    /// </summary>
    public void AddMoney(int amount)
    {
        PlayerPrefs.SetInt("PlayerMoney", PlayerMoney() + amount);
    }

    public void BuyAvatar(int index)
    {
        Buy("AvatarBought", index, avatarPrice[index]);
    }

    public void BuyCue(int index)
    {
        Buy("CueBought", index, cuePrice[index]);
    }

    private void Buy(string boughtKey, int index, int price)
    {
        BuySomething(price);
        int[] bought = PlayerPrefsX.GetIntArray(boughtKey);
        bought[index] = 1;
        PlayerPrefsX.SetIntArray(boughtKey, bought);
    }

    public void SetPlayerIndex(int index)
    {
        PlayerPrefs.SetInt("PlayerIndex", index);
    }

    public int GetPlayerIndex()
    {
        return PlayerPrefs.GetInt("PlayerIndex");
    }

    public void SetCueIndex(int index)
    {
        PlayerPrefs.SetInt("CueIndex", index);
    }

    public int GetCueIndex()
    {
        return PlayerPrefs.GetInt("CueIndex");
    }
}
