using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches the game between its projects (YY, SZ, SX, PY, XZYYS, BLHXZ, PT, RZK) and hands a
/// subject's return to the return target that Launch registers.
/// </summary>
public class GameManager : UnitySingleton<GameManager>
{
    public IReturnInterface returnInterface;

    /// <summary>
    /// The project the game is switched to; ResourceManager loads its bundles.
    /// </summary>
    public string curPName;

    // The return case of each project in the return target.
    private static Dictionary<string, int> cateDic = new Dictionary<string, int>
    {
        { "YY", AppConst.cate_yy },
        { "SZ", AppConst.cate_sz },
        { "SX", AppConst.cate_sx },
        { "PY", AppConst.cate_py },
        { "XZYYS", AppConst.cate_xzyys },
        { "BLHXZ", AppConst.cate_blhxz },
        { "PT", AppConst.cate_pt },
        { "RZK", AppConst.cate_rzk },
    };

    /// <summary>
    /// The loading image covers the switch until the project's first panel or scene hides it.
    /// </summary>
    public void OpenProject(string pName, Action onDone)
    {
        UnitySingleton<ResLoadingManager>.Instance.ShowLoadingImg();
        curPName = pName;
        UnitySingleton<ResourceManager>.Instance.Init();
        if (onDone != null)
        {
            onDone();
        }
    }

    public void Return(int cate)
    {
        returnInterface.Return(cate);
    }

    public void Return(GameType type)
    {
        if (type == GameType.Main)
        {
            Return(cateDic[curPName]);
        }
    }

    /// <summary>
    /// The projects that download their bundles (YY, SZ, SX, PY) get them from the phone app on iOS,
    /// where Launch checks the files before entering, and download them with a tip elsewhere. The
    /// others ship with the app.
    /// </summary>
    public ResLoadingType GetResloadingTypeByPName(string pName)
    {
        switch (pName)
        {
            case "YY":
            case "SZ":
            case "SX":
            case "PY":
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    return ResLoadingType.External;
                }
                return ResLoadingType.HaveDownloadTips;
        }
        return ResLoadingType.LR;
    }
}
