/*
 * Tests the daily prize wheel and the HiLo card game through host lines, checking the money in
 * PlayerPrefs and the top bar, and which buttons can be pressed.
 */
using System;
using UnityEngine;
using Xunit;

public class MiniGameTests : HostTest
{
    [Fact]
    public void ASpinWinsCoinsOnceADay()
    {
        Assert.Contains("spinButton: [can be pressed]", Do("UIController.CallSpinAndWin"));

        Do("WheelSpin.Spin");
        // The won amount is read from the prize text, must be one of the wheel's prizes, and is
        // added to the saved money and to the top bar.
        int prize = int.Parse(ui.wheelSpin.prizeText.text);
        Assert.Contains(prize, ui.wheelSpin.prizes);
        Assert.Equal(1000 + prize, PlayerPrefs.GetInt("PlayerMoney"));
        Assert.Equal((1000 + prize).ToString(), ui.topBarCoins.text);

        // A second spin on the same day is rejected, and the money is unchanged.
        Assert.StartsWith("error: ", Do("WheelSpin.Spin"));
        Assert.Equal(1000 + prize, PlayerPrefs.GetInt("PlayerMoney"));
    }

    [Fact]
    public void TheSpinComesBackWhenTheDayChanges()
    {
        Do("UIController.CallSpinAndWin", "WheelSpin.Spin", "UIController.PressBackButton");
        Assert.Contains("spinButton: [can't be pressed]", Do("UIController.CallSpinAndWin"));

        // Moving the saved spin day back to yesterday enables the spin again once the screen is
        // reopened.
        PlayerPrefs.SetString("LastSpinDay", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
        Do("UIController.PressBackButton");
        Assert.Contains("spinButton: [can be pressed]", Do("UIController.CallSpinAndWin"));
    }

    [Fact]
    public void HiLoPaysARightGuessAndEndsOnAWrongOne()
    {
        HiLoScript hilo = ui.hiloScript;
        bool won = false, lost = false;
        Do("UIController.CallModeHiLo");
        // Cards are random, so the loop runs up to 500 turns until both a win and a loss have been
        // seen. The guess is HI below 7 and LO otherwise, and an equal card counts as a loss.
        for (int turn = 0; turn < 500 && !(won && lost); turn++)
        {
            int card = int.Parse(hilo.cardText.text), money = PlayerPrefs.GetInt("PlayerMoney");
            bool higher = card < 7;
            Do(higher ? "HiLoScript.PressHI" : "HiLoScript.PressLO");
            int next = int.Parse(hilo.cardText.text);

            if (higher ? next > card : next < card)
            {
                won = true;
                Assert.Equal(money + hilo.prize, PlayerPrefs.GetInt("PlayerMoney"));
                Assert.True(hilo.hiButton.interactable && hilo.loButton.interactable);
                continue;
            }
            lost = true;
            Assert.Equal(money, PlayerPrefs.GetInt("PlayerMoney"));
            // After a loss the game refuses further guesses.
            Assert.StartsWith("error: ", Do("HiLoScript.PressHI"));

            // Quitting and cancelling keeps the ended game; opening the screen again deals anew.
            Do("UIController.CallQuit", "UIController.CancelQuit");
            Assert.Equal(next.ToString(), hilo.cardText.text);
            Assert.False(hilo.loButton.interactable);
            // Leaving and reopening the screen deals a new game, so the buttons can be pressed
            // again.
            Do("UIController.PressBackButton", "UIController.CallModeHiLo");
            Assert.True(hilo.hiButton.interactable);
        }
        Assert.True(won && lost);
    }
}
