/// <summary>
/// Bundle names of the sight-word topics, as Yingyu_Const and Pinyin_Const name theirs.
/// </summary>
public class SW_Const {

    // The sight words' shared sounds (menu music, great/wrong, coin...); YY_Util and SubmenuManager
    // also name it "SWSound" directly.
    public static string abSound = "SWSound";

}
