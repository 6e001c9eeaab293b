/*
 * Static flags shared across scenes; each starts false and this class never changes them.
 */
using UnityEngine;


public class StaticManager
{

    //碰撞检测开关(搜书)

    public static bool collideEnabled = false;  //开启碰撞检测控制（搜书）
    public static bool moveEnabled= false; //移动控制（搜书）

    public static bool firstInitNative = false; //初始化界面语言
}
