/// <summary>
/// An enum with no declared members, so only its zero value exists.
/// </summary>
public enum ConsumableType
{
}
