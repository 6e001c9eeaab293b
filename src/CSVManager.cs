/*
 * Stores CSV text as a jagged array of rows and cells, and looks up one cell by numeric ID and
 * header name. LoadCSV fills wordsArray and must run before GetWordsInfo can return anything other
 * than an empty string.
 */
using UnityEngine;

public class CSVManager : UnitySingleton<CSVManager>
{    
    string[][] wordsArray;
    string[][] wordsRelationArray;

    override public void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    // 通过ID、Name获取对应词语的数据 
    public string GetWordsInfo(int id, string name = "Text")
    {
        return GetDataByIdAndName(id, name, wordsArray);
    }

    public string GetWordsRelationInfo(int id, string name)
    {
        return GetDataByIdAndName(id, name, wordsRelationArray);
    }

    public void LoadCSV(TextAsset textAsset)
    {
        // The text is split on '\r' only. In a CRLF file every line after the first keeps a
        // leading '\n'. For "ID,Text\r\n1,apple" the lines are "ID,Text" and "\n1,apple".
        string[] lines = textAsset.text.Split("\r"[0]);
        wordsArray = new string[lines.Length][];

        for (int i = 0; i < lines.Length; i++)
        {
            wordsArray[i] = lines[i].Split(',');
        }
    }

    // 通过文本加载csv文件
    private void LoadCSV(string name, ref string[][] array)
    {
        string[] lines = (Resources.Load(name) as TextAsset).text.Split("\r"[0]);
        array = new string[lines.Length][];

        for (int i = 0; i < lines.Length; i++)
        {
            array[i] = lines[i].Split(',');
        }
    }

    // 基于ID查找CSV数据
    private string GetDataByIdAndName(int id, string name, string[][] array)
    {
        // An empty string means either nothing is loaded or there was no match, so callers cannot
        // tell the two cases apart.
        if(array == null || array.Length == 0)
        {
            return "";
        }

        int rowCount = array.Length;
        // Row 0 is the header. Its width sets how many columns are searched in every row.
        int columnCount = array[0].Length; //遍历行：row表示CSV行数  
        for (int row = 1; row < rowCount; row++)
        {
            // The '\n' prefix matches the leftover from the '\r' split. With the example above, id
            // 1 matches "\n1", and name "Text" finds column 1, which returns "apple".
            string str = string.Format("\n{0}", id);
            //遍历列：找指定ID和Name，确定列  
            if (array[row][0] == str)
            {
                for (int column = 0; column < columnCount; column++)
                {
                    if (array[0][column] == name)
                    {
                        return array[row][column];
                    }
                }
            }
        }
        return "";
    }
}
