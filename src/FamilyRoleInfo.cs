/*
 * Supplies the role words for one family picture by filling familyInfoList, which
 * FamilyRoleManager reads. FamilyUpToDown fills three words from one of five templates and will
 * not reuse a template until Start clears selectList. FamilyLeftToRight always fills the same four
 * words.
 */
using System.Collections.Generic;
using UnityEngine;

public class FamilyRoleInfo : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        selectList.Clear();
    }

    public List<string> familyInfoList = new List<string>();
    List<int> selectList = new List<int>();
    public void FamilyUpToDown()
    {
        // Random.Range with ints excludes the upper bound, so this yields 1 to 5, one value per
        // template. With all five in selectList no value is left to accept, so at most five calls
        // can follow each Start; FamilyRoleManager plays five rounds.
        int Random_index = Random.Range(1, 6);
        while (selectList.Contains(Random_index))
        {
            Random_index = Random.Range(1, 6);
        }
        selectList.Add(Random_index);
        if (Random_index == 1)
        {
            InitFamilyInfo1();
        }
        else if (Random_index == 2)
        {
            InitFamilyInfo2();
        }
        else if (Random_index == 3)
        {
            InitFamilyInfo3();
        }
        else if (Random_index == 4)
        {
            InitFamilyInfo4();
        }
        else
        {
            InitFamilyInfo5();
        }
    }
    public void FamilyLeftToRight()
    {
        InitFamilyInfo6();
    }
    /// <summary>
    /// 上下版 爸爸妈妈儿子
    /// </summary>
    void InitFamilyInfo1()
    {
        // Each template clears first, so the list holds only the current family.
        familyInfoList.Clear();
        familyInfoList.Add("father");
        familyInfoList.Add("mother");
        familyInfoList.Add("son");
    }
    /// <summary>
    /// 上下版 爸爸妈妈兄弟
    /// </summary>
    void InitFamilyInfo2()
    {
        familyInfoList.Clear();
        familyInfoList.Add("father");
        familyInfoList.Add("mother");
        familyInfoList.Add("brother");
    }
    /// <summary>
    /// 上下版 叔叔阿姨女儿
    /// </summary>
    void InitFamilyInfo3()
    {
        familyInfoList.Clear();
        familyInfoList.Add("uncle");
        familyInfoList.Add("aunt");
        familyInfoList.Add("daughter");
    }
    /// <summary>
    /// 上下版 叔叔阿姨姐妹
    /// </summary>
    void InitFamilyInfo4()
    {
        familyInfoList.Clear();
        familyInfoList.Add("uncle");
        familyInfoList.Add("aunt");
        familyInfoList.Add("sister");
    }
    /// <summary>
    /// 上下版 爸爸爷爷奶奶
    /// </summary>
    void InitFamilyInfo5()
    {
        familyInfoList.Clear();
        familyInfoList.Add("grandpa");
        familyInfoList.Add("grandma");
        familyInfoList.Add("father");
    }
    /// <summary>
    /// 左右版 爸爸妈妈叔叔阿姨
    /// </summary>
    void InitFamilyInfo6()
    {
        familyInfoList.Clear();
        familyInfoList.Add("father");
        familyInfoList.Add("mother");
        familyInfoList.Add("uncle");
        familyInfoList.Add("aunt");
    }
}
