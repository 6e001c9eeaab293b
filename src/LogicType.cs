/// <summary>
/// Logic grid sizes, from the smallest; the value indexes SXLogicLevelPanel's frameList.
/// </summary>
public enum LogicType
{
    T2x2,
    T2x3,
    T3x3
}
