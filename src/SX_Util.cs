/*
 * Static values shared across panels; SXBasePanel reads SceneId and ItemId for every statistics
 * event.
 */
using UnityEngine;

public class SX_Util
{
    public static bool SceneChange = false;

    public static int SceneId = 0;
    public static int ItemId = 0;

    public static string Version = "2.1";
}
