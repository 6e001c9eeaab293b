/*
 * Static lookup tables keyed by a letter number from 1 to 26, where 1 is A and 26 is Z. From one
 * number, callers get the letter text, a letter color name, a word, a card color name and a scene
 * index, so adding or reordering a letter means editing each switch. Values outside 1 to 26 fall
 * back to the entries for 1, except in getColor, which falls back to red2, and in
 * getLetterSceneIndex.
 */
using UnityEngine;

/// <summary>
/// Has no fields. Every member is static and reads only its arguments, apart from
/// getLetterSceneIndex, which also reads Util.CurSelectType.
/// </summary>
public class LetterType
{
    /// <summary>
    /// Maps 1 to 26 onto uppercase A to Z. For example, 3 gives C, while 0, 27 or a negative number
    /// give A through the default case.
    /// </summary>
    public static string getLetter(int _letterType)
    {
        // Always overwritten, because every branch, default included, assigns a letter.
        string letter = "";
        // Cases run in order from 1 to 26, so the case label minus one is the letter's zero-based
        // position in the alphabet.
        switch (_letterType)
        {
            case 1: letter = "A"; break;
            case 2: letter = "B"; break;
            case 3: letter = "C"; break;
            case 4: letter = "D"; break;
            case 5: letter = "E"; break;
            case 6: letter = "F"; break;
            case 7: letter = "G"; break;
            case 8: letter = "H"; break;
            case 9: letter = "I"; break;
            case 10: letter = "J"; break;
            case 11: letter = "K"; break;
            case 12: letter = "L"; break;
            case 13: letter = "M"; break;
            case 14: letter = "N"; break;
            case 15: letter = "O"; break;
            case 16: letter = "P"; break;
            case 17: letter = "Q"; break;
            case 18: letter = "R"; break;
            case 19: letter = "S"; break;
            case 20: letter = "T"; break;
            case 21: letter = "U"; break;
            case 22: letter = "V"; break;
            case 23: letter = "W"; break;
            case 24: letter = "X"; break;
            case 25: letter = "Y"; break;
            case 26: letter = "Z"; break;
            default: letter = "A"; break;
        }
        // Returns a single-character string, never an empty one.
        return letter;
    }

    /// <summary>
    /// Returns one of four color names for the letter: blue, red, red2 or purple. Several letters
    /// share a name; for example, 2, 6, 11, 16, 18 and 22 all give red. Unknown numbers give red2
    /// rather than the color of letter 1.
    /// </summary>
    public static string getColor(int _letterType)
    {
        string color = "";
        switch (_letterType)
        {
            case 1:
                color = "blue"; break;
            case 2:
                color = "red"; break;
            case 3:
                color = "purple"; break;
            case 4:
                color = "red2"; break;
            case 5:
                color = "purple"; break;
            case 6:
                color = "red";break;
            case 7:
                color = "blue"; break;
            case 8:
                color = "red2"; break;
            case 9:
                color = "red2"; break;
            case 10:
                color = "purple"; break;
            case 11:
                color = "red"; break;
            case 12:
                color = "blue"; break;
            case 13:
                color = "purple"; break;
            case 14:
                color = "blue"; break;
            case 15:
                color = "red2"; break;
            case 16:
                color = "red"; break;
            case 17:
                color = "blue"; break;
            case 18:
                color = "red"; break;
            case 19:
                color = "red2"; break;
            case 20:
                color = "purple"; break;
            case 21:
                color = "red2"; break;
            case 22:
                color = "red"; break;
            case 23:
                color = "purple"; break;
            case 24:
                color = "red2"; break;
            case 25:
                color = "red2"; break;
            case 26:
                color = "blue"; break;
            default:
                color = "red2"; break;
        }
        return color;
    }

    /// <summary>
    /// Returns one of two words for the letter. A second argument of exactly 1 picks the first
    /// word, and any other value, including 0 or 2, picks the second. For example, (3, 1) gives cat
    /// and (3, 2) gives cake.
    /// </summary>
    public static string getWord(int _letterType, int _goType)
    {
        string word = "";
        switch (_letterType)
        {
            case 1:
                // Only the value 1 is tested, so an unexpected second argument quietly selects the
                // second word.
                if (_goType == 1)
                    word = "apple";
                else
                    word = "ant";
                // Each case ends in break, because C# rejects control falling from one non-empty
                // case section into the next.
                break;
            case 2:
                if (_goType == 1)
                    word = "bear";
                else
                    word = "bird";
                break;
            case 3:
                if (_goType == 1)
                    word = "cat";
                else
                    word = "cake";
                break;
            case 4:
                if (_goType == 1)
                    word = "dog";
                else
                    word = "duck";
                break;
            case 5:
                if (_goType == 1)
                    word = "egg";
                else
                    word = "elephant";
                break;
            case 6:
                if (_goType == 1)
                    word = "fish";
                else
                    word = "flower";
                break;
            case 7:
                if (_goType == 1)
                    word = "gift";
                else
                    word = "goose";
                break;
            case 8:
                if (_goType == 1)
                    word = "hat";
                else
                    word = "horse";
                break;
            case 9:
                if (_goType == 1)
                    word = "ink";
                else
                    word = "insect";
                break;
            case 10:
                if (_goType == 1)
                    word = "jeep";
                else
                    word = "juice";
                break;
            case 11:
                if (_goType == 1)
                    word = "key";
                else
                    word = "kite";
                break;
            case 12:
                if (_goType == 1)
                    word = "leaf";
                else
                    word = "lion";
                break;
            case 13:
                if (_goType == 1)
                    word = "monkey";
                else
                    word = "mouse";
                break;
            case 14:
                if (_goType == 1)
                    word = "nose";
                else
                    word = "nut";
                break;
            case 15:
                if (_goType == 1)
                    word = "orange";
                else
                    word = "ox";
                break;
            case 16:
                if (_goType == 1)
                    word = "panda";
                else
                    word = "pig";
                break;
            case 17:
                if (_goType == 1)
                    word = "queen";
                else
                    word = "quilt";
                break;
            case 18:
                if (_goType == 1)
                    word = "rabbit";
                else
                    word = "robot";
                break;
            case 19:
                if (_goType == 1)
                    word = "snake";
                else
                    word = "sun";
                break;
            case 20:
                if (_goType == 1)
                    word = "table";
                else
                    word = "tiger";
                break;
            case 21:
                if (_goType == 1)
                    word = "umbrella";
                else
                    word = "underwear";
                break;
            case 22:
                if (_goType == 1)
                    word = "vegetable";
                else
                    word = "violin";
                break;
            case 23:
                if (_goType == 1)
                    word = "watch";
                else
                    word = "wolf";
                break;
            // Letter 24 pairs box and fox, which contain the letter rather than start with it,
            // unlike the other cases.
            case 24:
                if (_goType == 1)
                    word = "box";
                else
                    word = "fox";
                break;
            case 25:
                if (_goType == 1)
                    word = "yarn";
                else
                    word = "yellow";
                break;
            case 26:
                if (_goType == 1)
                    word = "zebra";
                else
                    word = "zoo";
                break;
            // Out-of-range letters repeat case 1, so they return apple or ant.
            default:
                if (_goType == 1)
                    word = "apple";
                else
                    word = "ant";
                break;
        }
        return word;
    }

    /// <summary>
    /// Returns a card color name for the letter and second argument, using the same rule as
    /// getWord: exactly 1 picks the first color, and anything else picks the second. Names come
    /// from yellow, green, blue, purple and pink. For example, (16, 1) gives green and (16, 0)
    /// gives purple.
    /// </summary>
    public static string getCardColor(int _letterType, int _goType)
    {
        // Overwritten on every path, so this initial value is never returned.
        string color = "";
        switch (_letterType)
        {
            case 1:
                if (_goType == 1)
                    color = "yellow";
                else
                    color = "green";
                break;
            case 2:
                if (_goType == 1)
                    color = "blue";
                else
                    color = "green";
                break;
            case 3:
                if (_goType == 1)
                    color = "purple";
                else
                    color = "green";
                break;
            case 4:
                // Both branches assign the same value here, so letter 4 gets purple whatever the
                // second argument is. Letters 5, 10, 13, 18 and 26 behave the same way.
                if (_goType == 1)
                    color = "purple";
                else
                    color = "purple";
                break;
            case 5:
                if (_goType == 1)
                    color = "pink";
                else
                    color = "pink";
                break;
            case 6:
                if (_goType == 1)
                    color = "pink";
                else
                    color = "purple";
                break;
            case 7:
                if (_goType == 1)
                    color = "yellow";
                else
                    color = "blue";
                break;
            case 8:
                if (_goType == 1)
                    color = "purple";
                else
                    color = "yellow";
                break;
            case 9:
                if (_goType == 1)
                    color = "blue";
                else
                    color = "pink";
                break;
            case 10:
                if (_goType == 1)
                    color = "blue";
                else
                    color = "blue";
                break;
            case 11:
                if (_goType == 1)
                    color = "pink";
                else
                    color = "blue";
                break;
            case 12:
                if (_goType == 1)
                    color = "yellow";
                else
                    color = "purple";
                break;
            case 13:
                if (_goType == 1)
                    color = "yellow";
                else
                    color = "yellow";
                break;
            case 14:
                if (_goType == 1)
                    color = "yellow";
                else
                    color = "blue";
                break;
            case 15:
                if (_goType == 1)
                    color = "yellow";
                else
                    color = "blue";
                break;
            case 16:
                if (_goType == 1)
                    color = "green";
                else
                    color = "purple";
                break;
            case 17:
                if (_goType == 1)
                    color = "purple";
                else
                    color = "pink";
                break;
            case 18:
                if (_goType == 1)
                    color = "purple";
                else
                    color = "purple";
                break;
            case 19:
                if (_goType == 1)
                    color = "blue";
                else
                    color = "purple";
                break;
            case 20:
                if (_goType == 1)
                    color = "yellow";
                else
                    color = "blue";
                break;
            case 21:
                if (_goType == 1)
                    color = "purple";
                else
                    color = "pink";
                break;
            case 22:
                if (_goType == 1)
                    color = "yellow";
                else
                    color = "pink";
                break;
            case 23:
                if (_goType == 1)
                    color = "yellow";
                else
                    color = "blue";
                break;
            case 24:
                if (_goType == 1)
                    color = "blue";
                else
                    color = "green";
                break;
            case 25:
                if (_goType == 1)
                    color = "blue";
                else
                    color = "purple";
                break;
            case 26:
                if (_goType == 1)
                    color = "blue";
                else
                    color = "blue";
                break;
            // Same pair as letter 1: yellow or green.
            default:
                if (_goType == 1)
                    color = "yellow";
                else
                    color = "green";
                break;
        }
        return color;
    }

    /// <summary>
    /// Returns a scene number for the letter. When Util.CurSelectType equals YY2, letters are
    /// grouped into six scenes. In any other mode, each letter is its own scene and the number is
    /// returned unchanged, out-of-range values included.
    /// </summary>
    public static int getLetterSceneIndex(int _letterType)
    {
        // Stays 0 when the mode is YY2 and the letter is outside 1 to 26, since that switch has no
        // default case.
        int resType = 0;
        // This is an ordinary string equality test, so the mode must match YY2 exactly, case
        // included.
        if(Util.CurSelectType == "YY2")
        {
            // Groups hold four letters each, except the last two, which hold five: 1-4 give 1, 5-8
            // give 2, 9-12 give 3, 13-16 give 4, 17-21 give 5 and 22-26 give 6. For example,
            // letter 18 falls through cases 17 to 21 and yields 5.
            switch (_letterType)
            {
                // Stacked labels with no statements between them all reach the one shared
                // assignment below them.
                case 1:
                case 2:
                case 3:
                case 4:
                    resType = 1;break;
                case 5:
                case 6:
                case 7:
                case 8:
                    resType = 2; break;
                case 9:
                case 10:
                case 11:
                case 12:
                    resType = 3; break;
                case 13:
                case 14:
                case 15:
                case 16:
                    resType = 4; break;
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                    resType = 5; break;
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                    resType = 6; break;
            }
        }
        else
        {
            // For example, letter 18 comes back as 18 here, and 40 comes back as 40.
            resType = _letterType;
        }
        return resType;
    }
}
