using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One character of ChangeSkinScene (the boy "blh" or the girl "nnt") with its clothes chest. Each
/// garment in clothesChest is a Button named after its word; the character holds a hidden child of
/// the same name, shown once that garment is put on. ChangeSkinLevelManager sets selectedIndex (an
/// index into its cardInfo.cardInfoList) and starts and stops the clicks.
/// </summary>
public class ChangeSkinManager : MonoBehaviour
{
    public GameObject clothesChest;//衣柜
    public int selectedIndex;//要穿的衣服

    bool checkClickEnabled;

    void Awake()
    {
        for (int i = 0; i < clothesChest.transform.childCount; i++)
        {
            Button btn = clothesChest.transform.GetChild(i).GetComponent<Button>();
            if (btn != null)
            {
                string clothName = btn.name;
                btn.onClick.AddListener(() => {
                    ClickCloth(clothName);
                });
            }
        }
    }

    ChangeSkinLevelManager LevelManager()
    {
        return (ChangeSkinLevelManager)FindObjectOfType(typeof(ChangeSkinLevelManager));
    }

    string SelectedName()
    {
        return LevelManager().cardInfo.cardInfoList[selectedIndex];
    }

    //读出要穿的衣服
    public void Speak()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("SW" + YY_Util.levelName, "card_" + SelectedName(), null);
    }

    public void StartCheckClick()
    {
        checkClickEnabled = true;
    }

    public void StopCheckClick()
    {
        checkClickEnabled = false;
    }

    /// <summary>
    /// The right garment is put on and, a second later, the level manager starts the next round;
    /// a wrong one only plays the wrong sound and the word again.
    /// </summary>
    void ClickCloth(string clothName)
    {
        if (!checkClickEnabled)
        {
            return;
        }
        if (clothName.Equals(SelectedName()))
        {
            checkClickEnabled = false;
            UnitySingleton<SoundManager>.Instance.PlaySound(SW_Const.abSound, "sound_great", null);
            clothesChest.transform.Find(clothName).gameObject.SetActive(false);
            Transform cloth = transform.Find(clothName);
            if (cloth != null)
            {
                cloth.gameObject.SetActive(true);
            }
            Invoke("NextLevel", 1f);
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound(SW_Const.abSound, "sound_wrong", Speak);
        }
    }

    void NextLevel()
    {
        LevelManager().InitLevel();
    }
}
