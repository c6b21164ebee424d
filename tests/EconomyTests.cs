/*
 * Checks the item libraries built from their prefabs and the shop helpers that change what the
 * player holds. The libraries find items by id or by index, give localised names, descriptions and
 * required levels, and return null for ids they lack. ShopUtilities grants rewards, tests offer
 * prices and withdraws them. Everything written is read back after Engine.Reset, and the required
 * level is compared with the saved PlayerLevel.
 */
using System.Collections.Generic;
using Tanks.Data;
using UnityEngine;
using Xunit;

public class EconomyTests : World
{
    /// <summary>
    /// Each read asks CurrencyBehaviour again, so the value is the balance at that moment.
    /// </summary>
    static Currency Soft
    {
        get { return CurrencyBehaviour.Instance.GetCurency(CurrencyType.SOFT); }
    }

    static Currency Hard
    {
        get { return CurrencyBehaviour.Instance.GetCurency(CurrencyType.HARD); }
    }

    [Fact]
    public void LibrariesAndShopWorkFromTheirPrefabs()
    {
        ICustomizationItems tank = TankLibrary.Instance.GetTankById("Tank1");
        Assert.Equal("Scout", tank.GetLocalizedName());
        Assert.Equal("A light tank that is quick to learn.", tank.GetLocalizedDescription());
        // Ids that a library lacks give null, as with Tank2, Turret3 and Armor2.
        Assert.Null(TankLibrary.Instance.GetTankById("Tank2"));
        Assert.Equal("Turret2", TankTurretLibrary.Instance.GetTurretForIndex(1).id);
        List<string> turrets = new List<string>();
        foreach (ICustomizationItems turret in TankTurretLibrary.Instance.GetTurretsInterface())
        {
            turrets.Add(turret.GetId());
        }
        // Index 1 and the first enumerated turret are both Turret2, so the index does not follow
        // the enumeration order.
        Assert.Equal(new[] { "Turret2", "Turret1", "Turret4" }, turrets);
        Assert.Null(TankTurretLibrary.Instance.GetTurretById("Turret3"));
        Assert.Equal("Color2", TankColorLibrary.Instance.GetColorForIndex(1).id);
        Assert.Equal("Reload1", TankUpgradesLibrary.Instance.GetUpgradeForIndex(2).id);
        Assert.Null(TankUpgradesLibrary.Instance.GetUpgradeById("Armor2"));
        Assert.Equal("RepairKit", TankConsumablesLibrary.Instance.GetConsumableDataForIndex(1).id);
        ICustomizationItems mine = TankConsumablesLibrary.Instance.GetConsumableById("Mine");
        Assert.Equal("Lay a <b><color=white>Mine</color></b> behind your tank. You get <b><color=white>10</color></b> of them.", mine.GetLocalizedDescription());
        Assert.Equal(0, tank.GetRequiredLevel());
        Assert.Equal(2, TankTurretLibrary.Instance.GetTurretById("Turret1").GetRequiredLevel());

        ICustomizationItems turret2 = TankTurretLibrary.Instance.GetTurretById("Turret2");
        Assert.True(tank.CanBeUnlocked());
        ShopUtilities.AddReward(RewardType.Tank, "Tank1", 1, false);
        ShopUtilities.AddReward(RewardType.Consumable, "Mine", 10, false);
        // Granting the tank makes it bought and no longer unlockable, while turret2 stays unbought
        // and unlockable.
        Assert.True(tank.IsBuyed());
        Assert.False(tank.CanBeUnlocked());
        Assert.Equal(10, PlayerInventory.instance.GetCount("Mine"));
        Assert.False(turret2.IsBuyed());
        Assert.True(turret2.CanBeUnlocked());

        CurrencyOfferSerialize armor = TankUpgradesLibrary.Instance.GetUpgradeById("Armor1").GetOffer();
        // The armor price works out to 500: 450 is short, 450 + 150 = 600 is enough, and 600 - 500
        // leaves the 100 checked below.
        ShopUtilities.AddReward(RewardType.Soft, string.Empty, 450, false);
        Assert.False(ShopUtilities.CanBuyOffer(armor));
        ShopUtilities.AddCurrency(CurrencyType.SOFT, 150, true);
        Assert.True(ShopUtilities.CanBuyOffer(armor));
        ShopUtilities.WithdrawMoneyAsOffer(ShopUtilities.GetPriceByCurrencyOffer(armor));
        Assert.Equal(100, Soft.Value);

        // All of it is in the save: a new run reads it back.
        Frames(1);
        // A new run on the same save brings back both the balance and the bought tank.
        Engine.Reset();
        Assert.Equal(100, Soft.Value);
        Assert.True(TankLibrary.Instance.GetTankById("Tank1").IsBuyed());
    }

    [Fact]
    public void RequiredLevelGatesUnlocking()
    {
        ICustomizationItems damage = TankUpgradesLibrary.Instance.GetUpgradeById("Damage1");
        Assert.Equal(5, damage.GetRequiredLevel());
        // Unlocking needs at least the required level: for Damage1, 4 fails and 5 passes.
        SavedData.Instance.SetInt("PlayerLevel", 4);
        Assert.False(damage.CanBeUnlocked());
        SavedData.Instance.SetInt("PlayerLevel", 5);
        Assert.True(damage.CanBeUnlocked());
    }
}
