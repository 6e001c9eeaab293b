/*
 * Drives the family-role round: a family picture is shown with one member's portrait missing, and
 * the matching card must be brought onto the gap. InitRole picks the layout and words through
 * FamilyRoleInfo, InitRoleItem sets the portraits and marks the missing slot, and InitSelectItem
 * fills the cards with the answer plus distinct distractors. The collision component on the slot
 * calls CheckAnswer with a card name; five right answers save progress and open the balance panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FamilyRoleManager : MonoBehaviour
{
    public GameObject progressBar;
    public FamilyRoleInfo familyRoleInfo;
    public SightWordsCardInfo cardInfo;
    public AudioSource audioSource;
    public AudioSource audioEffect;
    /// <summary>
    /// 1 picks the three-role top-to-bottom layout and 2 the four-role left-to-right one; it also
    /// indexes roleGOs as roleType minus one.
    /// </summary>
    public int roleType;
    public GameObject[] roleGOs;
    public GameObject[] selectItems;
    private GameObject roleGO;
    private GameObject trueSelectedItem;
    private string rolePath = "Family/FamilyRole/";
    private List<string> selectList = new List<string>();
    private int selectedIndex;
    private int level;
    private bool markroleType;
    void Start()
    {
        NativeManager.StatisticFunc("Step2Start", YY_Util.levelName);

        YYStaticManager.moveEnabled = true;
        cardInfo.InitInfo(4);
        level = 0;
        markroleType = false;
        InitRole();
        Invoke("Speak", 0.1f);
    }

    private void InitRole()
    {
        for (int i = 0; i < roleGOs.Length; i++)
        {
            roleGOs[i].SetActive(false);
        }
        // Only the first round is random; every later round uses layout 1. Example: Start plus
        // levels 1 to 4 make five calls, so if layout 1 comes first, all five FamilyUpToDown
        // templates are used.
        if (markroleType)
        {
            roleType = 1;
        }
        else
        {
            markroleType = true;
            roleType = Random.Range(1, 3);
        }
        roleGO = roleGOs[roleType - 1];
        roleGO.SetActive(true);

        if (roleType == 1)
        {
            familyRoleInfo.FamilyUpToDown();
        }
        else
        {
            familyRoleInfo.FamilyLeftToRight();
        }
        InitRoleItem();
        InitSelectItem();
    }
    /// <summary>
    /// 初始化角色
    /// </summary>
    private void InitRoleItem()
    {
        // Index into familyInfoList of the role that must be supplied.
        selectedIndex = Random.Range(0, familyRoleInfo.familyInfoList.Count);
        for (int i = 0; i < familyRoleInfo.familyInfoList.Count; i++)
        {
            Image roleItemImage = roleGO.transform.Find("RoleItem" + (i + 1)).Find("ColiderImg").GetComponent<Image>();
            ResetSprite("SW" + YY_Util.levelName,"circle"+familyRoleInfo.familyInfoList[i], roleItemImage.gameObject);
            if (i == selectedIndex)
            {
                trueSelectedItem = roleGO.transform.Find("RoleItem" + (i + 1)).gameObject;
                // Hiding the portrait leaves the gap. The collision component added here reports
                // to CheckAnswer and is removed once answered.
                trueSelectedItem.transform.Find("ColiderImg").gameObject.SetActive(false);
                trueSelectedItem.AddComponent<SW_CollisionDetectionManager>();
                trueSelectedItem.GetComponent<SW_CollisionDetectionManager>().Init(CheckAnswer);
            }         
            roleGO.transform.Find("RoleItem" + (i+1)).Find("Tape").Find("Text").GetComponent<Text>().text = familyRoleInfo.familyInfoList[i];
        }
    }
    private void ResetSprite(string abName, string resName, GameObject go)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[] { resName }, (UnityEngine.Object[] objs) =>
        {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null)
            {
                return;
            }
            // Unity's overloaded equality makes a destroyed component compare equal to null, so a
            // load finishing after the scene is left changes nothing.
            if (this == null)
            {
                return;
            }
            go.GetComponent<Image>().sprite = sprite;
            go.GetComponent<Image>().SetNativeSize();
        });
    }
    /// <summary>
    /// 随机抽取四个关系词
    /// </summary>
    private void InitSelectItem()
    {
        selectList.Clear();
        int count = cardInfo.cardInfoList.Count;
        Debug.Log(count);
        // The slot that receives the correct word; the rest get distractors.
        int trueIndex = Random.Range(0, selectItems.Length);
        for (int i = 0; i < selectItems.Length; i++)
        {
            int index = Random.Range(0, count);
            string key = cardInfo.cardInfoList[index];
            string key2 = cardInfo.cardInfoDic[key];
            if (trueIndex == i)
            {
                key = familyRoleInfo.familyInfoList[selectedIndex];
                key2 = cardInfo.cardInfoDic[key];
            }
            else
            {
                // A distractor is rejected if its dictionary value equals the answer's or its key
                // is already placed, so only one card fits the gap.
                while (key2.Equals(cardInfo.cardInfoDic[familyRoleInfo.familyInfoList[selectedIndex]])  || selectList.Contains(key))
                {
                    index = Random.Range(0, count);
                    key = cardInfo.cardInfoList[index];
                    key2 = cardInfo.cardInfoDic[key];
                }
            }

            selectList.Add(key);
            ResetSprite("SW" + YY_Util.levelName, "role"+ key, selectItems[i]);

            // The name is what CheckAnswer receives and what ClearSelected looks for.
            selectItems[i].name = key;
            selectItems[i].transform.localScale = Vector3.one;
        }
    }
    public void Speak()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("SW" + YY_Util.levelName, "family_guide", audioEffect, null);
        
    }
    private void CheckAnswer(string checkName)
    {
        Debug.Log(checkName);
        if (familyRoleInfo.familyInfoList[selectedIndex].Equals(checkName))
        {
            ClearSelected(checkName);
            UnitySingleton<SoundManager>.Instance.PlaySound(SW_Const.abSound,"sound_great", audioSource, null);
            trueSelectedItem.transform.Find("ColiderImg").gameObject.SetActive(true);
            Destroy(trueSelectedItem.GetComponent<SW_CollisionDetectionManager>());

            level++;
            // Always true after the increment. Progress is level minus one, so the first right
            // answer sets 0.
            if (level>0)
            {
                progressBar.GetComponent<ProgressBarManager>().SetProgress(level-1);
            }
            // Example: after the fifth right answer level is 5, movement is disabled, progress
            // data is saved and the balance panel opens a second later.
            if (level < 5)
            {
                Invoke("InitRole", 1f);
            }
            else
            {
                YYStaticManager.moveEnabled = false;
                SW_ProgressDataManager.SetProgressData();
                Invoke("BalanceFunc", 1f);
                return;
            }
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound(SW_Const.abSound, "sound_wrong", audioSource, null);
        }
    }
    /// <summary>
    /// Hides by zero scale; InitSelectItem resets scale to one next round.
    /// </summary>
    private void ClearSelected(string checkName)
    {
        for (int i = 0; i < selectItems.Length; i++)
        {
            if(selectItems[i].transform.name == checkName)
            {
                selectItems[i].transform.localScale = Vector3.zero;
            }
        }
    }
    private void BalanceFunc()
    {
        NativeManager.StatisticFunc("Step2End", YY_Util.levelName);

        UnitySingleton<PanelManager>.Instance.OpenPanel("SWMenu","BalancePanel", (GameObject obj) =>
        {
            // The balance panel is given the scene to continue with.
            obj.GetComponent<SW_BalanceManager>().Init("BridgeScene");
        }, 0);
    }
}
