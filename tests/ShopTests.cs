using UnityEngine;
using Xunit;

/// <summary>
/// The shop and the bag: buying weapons, lives, upgrades and ships with in-game money.
/// </summary>
public class ShopTests : GameTest
{
    HangarScene h;

    void BuildAndOpenShop()
    {
        EngineHost.Build(() => h = Hangar.Add());
        EngineHost.Step();
        h.TopBorder.ShopButtonClick();
        EngineHost.Step();
    }

    [Fact]
    public void Smoke()
    {
        BuildAndOpenShop();
        EngineHost.Run(0.5f);
        Assert.Empty(EngineHost.Errors);
    }
}
