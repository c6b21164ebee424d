/// <summary>
/// Kinds of chest prize: currencies, tanks, turrets, colours, premium account and items.
/// </summary>
public enum ChestProductType
{
    Gold,
    Money,
    Platinum,
    Tank,
    Turret,
    Color,
    PremiumAccount,
    Items
}
