/// <summary>
/// What NumAdd shows: Type0 one number, Type1 two addends with the sum unknown, Type2 the sum with
/// both addends unknown.
/// </summary>
public enum NumType
{
    Type0,
    Type1,
    Type2
}
