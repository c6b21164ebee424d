/// <summary>
/// Exchanges the values of two variables by reference through a temporary.
/// </summary>
public static class Utils
{
    public static void Swap<T>(ref T lhs, ref T rhs)
    {
        T tmp = lhs;
        lhs = rhs;
        rhs = tmp;
    }
}
