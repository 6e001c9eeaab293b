/*
 * Holds a static version string that is readable without an instance.
 */
using UnityEngine;

public class PY_Util : MonoBehaviour
{
    public static string Version = "3.1";
}
