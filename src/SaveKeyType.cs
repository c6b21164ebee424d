/// <summary>
/// Kinds of value a save key can hold, with NoKey meaning none.
/// </summary>
public enum SaveKeyType
{
    NoKey,
    String,
    Int,
    Float,
    Long,
    Bool,
    DateTime
}
