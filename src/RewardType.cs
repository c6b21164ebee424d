/// <summary>
/// Reward kinds; AddReward credits Hard, Soft and Platinum as currencies and everything else to the
/// inventory.
/// </summary>
public enum RewardType
{
    Hard,
    Soft,
    Platinum,
    Tank,
    Turret,
    Color,
    Consumable
}
