/// <summary>
/// 应用常量。
/// </summary>

public class AppConst
{
    /// <summary>
    /// 是否平台版本。
    /// </summary>
    public const bool isPlatform = true;

    public static int cate_id = 1;
    public static int sec_id = 1;
    public static int item_id = 1;
    public static string trial = "0";
    public const bool route = false;    //判断是否route

    //cate_id
    public const int cate_sw = 1;   //识物
    public const int cate_yy = 2;   //英语
    public const int cate_sz = 3;   //识字
    public const int cate_sx = 4;   //数学
    public const int cate_py = 5;   //拼音
    public const int cate_xzyys = 6;    //小镇晚会故事
    public const int cate_bbty = 7;   //部编
    public const int cate_blhxz = 8;    //小镇
    public const int cate_klg = 9;    //空乐阁
    public const int cate_pt = 10;  //派推
    public const int cate_rzk = 11; //认知卡
    public const int cate_srtfg = 12;   //识人听辅工具
}
