/*
 * Serves fixed English word groups by index. Each call builds 17 new lists, so a caller can remove
 * words from its result without affecting other callers.
 */
using UnityEngine;
using System.Collections.Generic;

public class WordInfo : MonoBehaviour {
    /// <summary>
    /// Index order: 0–2 animals with six words each; 3–4 fruit; 5–6 colors; 7–8 body parts; 9–10
    /// family; 11–12 clothing; 13–14 numbers; 15–16 professions, each with five words.
    /// GetWordList(1) returns fox, zebra, tiger, wolf, lion and elephant. An index outside 0–16
    /// throws ArgumentOutOfRangeException. "orange" appears in both index 3 and index 6.
    /// </summary>
    public static List<string> GetWordList(int index) {
        List<string> animalList = new List<string> { "cat", "dog", "pig", "duck", "fish", "bird" };
        List<string> animalList1 = new List<string> { "fox", "zebra", "tiger", "wolf", "lion", "elephant" };
        List<string> animalList2 = new List<string> { "frog", "horse", "monkey", "rabbit", "snake", "goose" };
        List<string> fruitList = new List<string> { "apple", "pear", "banana", "grape", "orange" };
        List<string> fruitList1 = new List<string> { "peach", "mango", "lemon", "watermelon", "pineapple" };
        List<string> colorList = new List<string> { "red", "blue", "white", "yellow", "black" };
        List<string> colorList1 = new List<string> { "purple", "green", "pink", "brown", "orange" };
        List<string> bodyList = new List<string> { "eyes", "mouth", "nose", "ears", "neck" };
        List<string> bodyList1 = new List<string> { "head", "leg", "arm", "hand", "foot" };
        List<string> familyList = new List<string> { "mother", "father", "sister", "brother", "son" };
        List<string> familyList1 = new List<string> { "aunt", "uncle", "grandfather", "grandmother", "daughter" };
        List<string> clothList = new List<string> { "coat", "dress", "hat", "shoes", "trousers" };
        List<string> clothList1 = new List<string> { "bag", "socks", "sweater", "gloves", "T-shirt" };
        List<string> digitList = new List<string> { "one", "two", "three", "four", "five" };
        List<string> digitList1 = new List<string> { "six", "seven", "eight", "nine", "ten" };
        List<string> professionList = new List<string> { "teacher", "doctor", "policeman", "farmer", "cook" };
        List<string> professionGroup4 = new List<string> { "driver", "dancer", "nurse", "fireman", "postman" };
        List<List<string>> list = new List<List<string>> {
            animalList, animalList1, animalList2,
            fruitList, fruitList1,
            colorList, colorList1, bodyList, bodyList1,
            familyList, familyList1,
            clothList, clothList1,
            digitList, digitList1,
            professionList, professionGroup4
        };
        return list[index];
    }
}
