/// <summary>
/// Has no named members, so its default value is 0.
/// </summary>
public enum UpgradeEffect
{
}
