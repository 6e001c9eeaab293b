/*
 * Holds the bridge game's candidate words for each section: seven for section 5, five for section
 * 6, and null for any other section.
 */
using System.Collections.Generic;
using UnityEngine;

public class BridgeWord : MonoBehaviour {

    //根据关卡获取单词
    public static List<string> GetBridgeWord(int level) {
        // Each call builds a new list; its words are 5 or 6 letters long, for example "beizi" has
        // 5 and "qiupai" 6, which selects the BridgePanel used.
        if (level == 5) {
            List<string> wordList = new List<string>();
            wordList.Add("qiupai");
            wordList.Add("beizi");
            wordList.Add("feizao");
            wordList.Add("toukui");
            wordList.Add("wugui");
            wordList.Add("maomi");
            wordList.Add("laoshu");
            return wordList;
        } else if (level == 6) {
            List<string> wordList = new List<string>();
            wordList.Add("jidan");
            wordList.Add("keben");
            wordList.Add("weijin");
            wordList.Add("haitun");
            wordList.Add("chelun");
            return wordList;
        } else {
            return null;
        }
    }
}
