/*
 * Maps a flat lesson index from 1 to 79 onto a section and a position inside it, writing both to
 * static state: AppConst.sec_id, AppConst.item_id and PracticeSceneManager.PracticeSceneId.
 * item_id and PracticeSceneId always get the same value, Index minus the number of indexes in
 * earlier sections, so each section counts from 1. An index outside 1 to 79 leaves all three
 * values as they were.
 */
using UnityEngine.SceneManagement;

public class PYGetValue {

    /**
     * 设置pinyin的信息
     * 
     * 必做 ： sec_id   item_id
     */
    public static void SetPYClassValue(int Index) {
        // Section ranges and sizes: 1 is 1–8 (8), 2 is 9–18 (10), 3 is 19–26 (8), 4 is 27–37 (11),
        // 5 is 38–48 (11), 6 is 49–59 (11), and 7 to 10 have 5 each, from 60–64 to 75–79.
        switch (Index) {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
                AppConst.sec_id = 1;
                AppConst.item_id = Index;
                PracticeSceneManager.PracticeSceneId = Index;
                break;
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
            case 18:
                AppConst.sec_id = 2;
                // Subtracting 8 skips section 1, so Index 9 gives item 1 and Index 12 gives item
                // 4.
                AppConst.item_id = Index - 8;
                PracticeSceneManager.PracticeSceneId = Index - 8;
                break;
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 26:
                AppConst.sec_id = 3;
                AppConst.item_id = Index - 18;
                PracticeSceneManager.PracticeSceneId = Index - 18;
                break;
            case 27:
            case 28:
            case 29:
            case 30:
            case 31:
            case 32:
            case 33:
            case 34:
            case 35:
            case 36:
            case 37:
                AppConst.sec_id = 4;
                // Subtracting 26 gives 27 as item 1 and 37 as item 11.
                AppConst.item_id = Index - 26;
                PracticeSceneManager.PracticeSceneId = Index - 26;
                break;
            case 38:
            case 39:
            case 40:
            case 41:
            case 42:
            case 43:
            case 44:
            case 45:
            case 46:
            case 47:
            case 48:
                AppConst.sec_id = 5;
                AppConst.item_id = Index - 37;
                PracticeSceneManager.PracticeSceneId = Index - 37;
                break;
            case 49:
            case 50:
            case 51:
            case 52:
            case 53:
            case 54:
            case 55:
            case 56:
            case 57:
            case 58:
            case 59:
                AppConst.sec_id = 6;
                AppConst.item_id = Index - 48;
                PracticeSceneManager.PracticeSceneId = Index - 48;
                break;
            case 60:
            case 61:
            case 62:
            case 63:
            case 64:
                AppConst.sec_id = 7;
                // From here each section has five entries, so the offsets step by 5 and Index 79
                // gives section 10, item 5.
                AppConst.item_id = Index - 59;
                PracticeSceneManager.PracticeSceneId = Index - 59;
                break;
            case 65:
            case 66:
            case 67:
            case 68:
            case 69:
                AppConst.sec_id = 8;
                AppConst.item_id = Index - 64;
                PracticeSceneManager.PracticeSceneId = Index - 64;
                break;
            case 70:
            case 71:
            case 72:
            case 73:
            case 74:
                AppConst.sec_id = 9; 
                AppConst.item_id = Index - 69;
                PracticeSceneManager.PracticeSceneId = Index - 69;
                break;
            case 75:
            case 76:
            case 77:
            case 78:
            case 79:
                AppConst.sec_id = 10;
                AppConst.item_id = Index - 74;
                PracticeSceneManager.PracticeSceneId = Index - 74;
                break;
            // With no match, the previous sec_id and item_id stay in effect for later scenes.
            default:
                break;
        }
    }
}
