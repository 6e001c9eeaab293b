/// <summary>
/// Level-choosing panels a level returns to; the name is the panel's name.
/// </summary>
public enum LvChooseType
{
    SmallList
}
