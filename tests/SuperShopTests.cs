/*
 * Opens the real-money shop from the hangar's top border and presses its four pack buttons. Unless
 * SuperSDK.AnswerNextPaymentPaid queues a paid answer, a press only prints "purchase fail". When
 * paid, packs 0 to 2 add dollars and pack 3 adds fifteen lives to the bag.
 */
using System.IO;
using com.dataeye.apptutti.supersdk;
using UnityEngine;
using Xunit;

/// <summary>
/// The real-money shop, paid through the SDK's billing stand-in.
/// </summary>
public class SuperShopTests : GameTest
{
    HangarScene h;

    void BuildAndOpenSuperShop()
    {
        EngineHost.Build(() => h = Hangar.Add());
        // One step runs before the top-border click opens the panel.
        EngineHost.Step();
        h.TopBorder.FreeNaviDollarClick();
        Assert.True(h.Panels.SuperShopPanel.activeSelf);
    }

    [Fact]
    public void UnpaidPacksAddNothingAndTheExitClosesThePanel()
    {
        BuildAndOpenSuperShop();
        // Console output is captured so failures can be counted, and finally restores it even if a
        // click throws.
        TextWriter console = System.Console.Out;
        var log = new StringWriter();
        System.Console.SetOut(log);
        try
        {
            for (int pack = 0; pack < 4; pack++) h.SuperShopEventer.SuperShopBuyButtonClick(pack);
        }
        finally
        {
            System.Console.SetOut(console);
        }

        // Splitting gives one more piece than matches, so four failures give five pieces.
        Assert.Equal(4, log.ToString().Split("purchase fail").Length - 1);
        Assert.Equal(9999, h.Money.Money);
        Assert.Equal(9999, GameSettingsController.Config.money);
        Assert.Equal(0, GameSettingsController.Config.myLifes);
        Assert.Equal(0, h.Items.lifeCountInTheBag);

        h.SuperShopEventer.ExitButtonClick();
        Assert.False(h.Panels.SuperShopPanel.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void EachPaidPackAddsItsDollarsAndTheLastFifteenLivesToTheBag()
    {
        BuildAndOpenSuperShop();
        int[] adds = { 50, 200, 500 };
        int money = 9999;
        for (int pack = 0; pack < 3; pack++)
        {
            SuperSDK.AnswerNextPaymentPaid();
            h.SuperShopEventer.SuperShopBuyButtonClick(pack);
            // With a start of 9999, money becomes 10049, 10249 and then 10749.
            money += adds[pack];
            Assert.Equal(money, h.Money.Money);
            Assert.Equal(money.ToString(), h.MoneyLabel.text);
        }
        SuperSDK.AnswerNextPaymentPaid();
        h.SuperShopEventer.SuperShopBuyButtonClick(3);

        Assert.Equal(money, GameSettingsController.Config.money);
        Assert.Equal(15, GameSettingsController.Config.myLifes);
        Assert.Equal(15, h.Items.lifeCountInTheBag);
        h.SuperShopEventer.ExitButtonClick();
        // The bag label is checked only after the regular shop opens and a step runs.
        h.TopBorder.ShopButtonClick();
        EngineHost.Step();
        Assert.Equal("15", h.Panels.lifeInTheBagViewCount.text);
        Assert.Empty(EngineHost.Errors);
    }
}
