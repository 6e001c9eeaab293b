/*
 * Holds the word decks for the card game. InitInfo selects a deck by number, sets typePath and
 * fills two collections. cardInfoList keeps the words in a fixed order so that a random index can
 * pick one, and cardInfoDic maps each word to a color name that keeps the cards shown together
 * apart. Each fill method clears both collections first, so InitInfo can be called again for
 * another deck.
 */
using System.Collections.Generic;
using UnityEngine;

public class SightWordsCardInfo : MonoBehaviour
{
    /// <summary>
    /// Word to color name. Keys must match the list entries, because callers look colors up through
    /// cardInfoList[index]; Dictionary.Add throws on a repeated key.
    /// </summary>
    public Dictionary<string, string> cardInfoDic = new Dictionary<string, string>();

    /// <summary>
    /// Word order here is what random indices refer to; the Count sets the range for Random.Range.
    /// </summary>
    public List<string> cardInfoList = new List<string>();

    public string typePath;

    /// <summary>
    /// 1 Number, 2 Fruit, 3 Animal, 4 Family, 5 Color, 6 Body, 7 Cloth; any other value, 0
    /// included, falls through to Profession. The fewest distinct colors in any deck is five, which
    /// caps how many cards one round can show with different colors.
    /// </summary>
    public void InitInfo(int type)
    {
        if (type == 1)
        {
            typePath = "Number/";
            InitNumbersCardInfo();
        }
        else if (type == 2)
        {
            typePath = "Fruit/";
            InitFruitsCardInfo();
        }
        else if (type == 3)
        {

            typePath = "Animal/";
            InitAnimalsCardInfo();
        }
        else if (type == 4)
        {

            typePath = "Family/";
            InitFamilyCardInfo();
        }
        else if (type == 5)
        {

            typePath = "Color/";
            InitColorCardInfo();
        }
        else if (type == 6)
        {

            typePath = "Body/";
            InitBodyCardInfo();
        }
        else if (type == 7)
        {

            typePath = "Cloth/";
            InitColorClothInfo();
        }
        else 
        {
            typePath = "Profession/";
            InitColorProfessionInfo();
        }
    }

    /// <summary>
    /// 16 words over five colors (green, purple, pink, blue, yellow). Purple and blue each cover
    /// five words, so at most one of those five can appear in a round.
    /// </summary>
    private void InitAnimalsCardInfo()
    {
        // Clearing first keeps Dictionary.Add from throwing when a deck is loaded a second time.
        cardInfoList.Clear();
        cardInfoDic.Clear();

        cardInfoList.Add( "bird");
        cardInfoList.Add( "cat");
        cardInfoList.Add( "dog");
        cardInfoList.Add( "duck");
        cardInfoList.Add( "elephant");
        cardInfoList.Add( "fish");
        cardInfoList.Add( "fox");
        cardInfoList.Add( "goose");
        cardInfoList.Add( "horse");
        cardInfoList.Add( "monkey");
        cardInfoList.Add( "pig");
        cardInfoList.Add( "rabbit");
        cardInfoList.Add( "snake");
        cardInfoList.Add( "tiger");
        cardInfoList.Add( "wolf");
        cardInfoList.Add( "zebra");

        cardInfoDic.Add( "bird", "green");
        cardInfoDic.Add( "cat", "purple");
        cardInfoDic.Add( "dog", "purple");
        cardInfoDic.Add( "duck", "purple");
        cardInfoDic.Add( "elephant", "pink");
        cardInfoDic.Add( "fish", "pink");
        cardInfoDic.Add( "fox", "green");
        cardInfoDic.Add( "goose", "blue");
        cardInfoDic.Add( "horse", "yellow");
        cardInfoDic.Add( "monkey", "yellow");
        cardInfoDic.Add( "pig", "purple");
        cardInfoDic.Add( "rabbit", "purple");
        cardInfoDic.Add( "snake", "blue");
        cardInfoDic.Add( "tiger", "blue");
        cardInfoDic.Add( "wolf", "blue");
        cardInfoDic.Add( "zebra", "blue");


    }

    /// <summary>
    /// 9 words over five colors: yellow, purple and pink each cover two, while blue covers grape
    /// and watermelon, and green only peach.
    /// </summary>
    private void InitFruitsCardInfo()
    {
        cardInfoList.Clear();
        cardInfoDic.Clear();

        cardInfoList.Add("apple");
        cardInfoList.Add("banana");
        cardInfoList.Add("grape");
        cardInfoList.Add("lemon");
        cardInfoList.Add("mango");
        cardInfoList.Add("orange");
        cardInfoList.Add("peach");
        cardInfoList.Add("pear");
        cardInfoList.Add("watermelon");

        cardInfoDic.Add("apple", "yellow");
        cardInfoDic.Add("banana", "purple");
        cardInfoDic.Add("grape", "blue");
        cardInfoDic.Add("lemon", "pink");
        cardInfoDic.Add("mango", "pink");
        cardInfoDic.Add("orange", "yellow");
        cardInfoDic.Add("peach", "green");
        cardInfoDic.Add("pear", "purple");
        cardInfoDic.Add("watermelon", "blue");
    }

    /// <summary>
    /// 10 words whose colors cycle purple, pink, blue, yellow, green. Each color is on exactly two
    /// words, for example one and six, so those two never appear together.
    /// </summary>
    private void InitNumbersCardInfo()
    {
        cardInfoList.Clear();
        cardInfoDic.Clear();

        cardInfoList.Add("one");
        cardInfoList.Add("two");
        cardInfoList.Add("three");
        cardInfoList.Add("four");
        cardInfoList.Add("five");
        cardInfoList.Add("six");
        cardInfoList.Add("seven");
        cardInfoList.Add("eight");
        cardInfoList.Add("nine");
        cardInfoList.Add("ten");

        cardInfoDic.Add("one", "purple");
        cardInfoDic.Add("two", "pink");
        cardInfoDic.Add("three", "blue");
        cardInfoDic.Add("four", "yellow");
        cardInfoDic.Add("five", "green");
        cardInfoDic.Add("six", "purple");
        cardInfoDic.Add("seven", "pink");
        cardInfoDic.Add("eight", "blue");
        cardInfoDic.Add("nine", "yellow");
        cardInfoDic.Add("ten", "green");
    }

    /// <summary>
    /// 10 words over five colors: purple on three words, blue, pink and yellow on two each, and
    /// green only on grandpa.
    /// </summary>
    private void InitFamilyCardInfo()
    {
        cardInfoList.Clear();
        cardInfoDic.Clear();

        cardInfoList.Add("aunt");
        cardInfoList.Add("brother");
        cardInfoList.Add("daughter");
        cardInfoList.Add("father");
        cardInfoList.Add("grandma");
        cardInfoList.Add("grandpa");
        cardInfoList.Add("mother");
        cardInfoList.Add("sister");
        cardInfoList.Add("son");
        cardInfoList.Add("uncle");

        cardInfoDic.Add("aunt", "blue");
        cardInfoDic.Add("brother", "purple");
        cardInfoDic.Add("daughter", "pink");
        cardInfoDic.Add("father", "yellow");
        cardInfoDic.Add("grandma", "purple");
        cardInfoDic.Add("grandpa", "green");
        cardInfoDic.Add("mother", "blue");
        cardInfoDic.Add("sister", "pink");
        cardInfoDic.Add("son", "purple");
        cardInfoDic.Add("uncle", "yellow");
    }


    /// <summary>
    /// Each word maps to itself, so all 8 colors are distinct and any 8 cards could share a round.
    /// </summary>
    private void InitColorCardInfo()
    {
        cardInfoList.Clear();
        cardInfoDic.Clear();

        cardInfoList.Add("black");
        cardInfoList.Add("blue");
        cardInfoList.Add("green");
        cardInfoList.Add("pink");
        cardInfoList.Add("purple");
        cardInfoList.Add("red");
        cardInfoList.Add("white");
        cardInfoList.Add("yellow");

        cardInfoDic.Add("black", "black");
        cardInfoDic.Add("blue", "blue");
        cardInfoDic.Add("green", "green");
        cardInfoDic.Add("pink", "pink");
        cardInfoDic.Add("purple", "purple");
        cardInfoDic.Add("red", "red");
        cardInfoDic.Add("white", "white");
        cardInfoDic.Add("yellow", "yellow");
    }


    /// <summary>
    /// 12 words over eight colors: black, blue, green and pink cover one word each, while purple,
    /// red, white and yellow cover two each.
    /// </summary>
    private void InitBodyCardInfo()
    {
        cardInfoList.Clear();
        cardInfoDic.Clear();

        cardInfoList.Add("arm");
        cardInfoList.Add("belly");
        cardInfoList.Add("ear");
        cardInfoList.Add("eye");
        cardInfoList.Add("foot");
        cardInfoList.Add("hair");
        cardInfoList.Add("hand");
        cardInfoList.Add("head");
        cardInfoList.Add("leg");
        cardInfoList.Add("mouth");
        cardInfoList.Add("neck");
        cardInfoList.Add("nose");

        cardInfoDic.Add("arm", "black");
        cardInfoDic.Add("belly", "blue");
        cardInfoDic.Add("ear", "green");
        cardInfoDic.Add("eye", "pink");
        cardInfoDic.Add("foot", "purple");
        cardInfoDic.Add("hair", "red");
        cardInfoDic.Add("hand", "white");
        cardInfoDic.Add("head", "yellow");
        cardInfoDic.Add("leg", "purple");
        cardInfoDic.Add("mouth", "red");
        cardInfoDic.Add("neck", "white");
        cardInfoDic.Add("nose", "yellow");
    }

    /// <summary>
    /// 8 words over five colors: pink, yellow and purple cover two words each, and green and blue
    /// cover one each.
    /// </summary>
    private void InitColorClothInfo()
    {
        cardInfoList.Clear();
        cardInfoDic.Clear();

        cardInfoList.Add("bag");
        cardInfoList.Add("coat");
        cardInfoList.Add("dress");
        cardInfoList.Add("gloves");
        cardInfoList.Add("hat");
        cardInfoList.Add("shoes");
        cardInfoList.Add("trousers");
        cardInfoList.Add("underwear");

        cardInfoDic.Add("bag", "green");
        cardInfoDic.Add("coat", "blue");
        cardInfoDic.Add("dress", "pink");
        cardInfoDic.Add("gloves", "yellow");
        cardInfoDic.Add("hat", "pink");
        cardInfoDic.Add("shoes", "purple");
        cardInfoDic.Add("trousers", "purple");
        cardInfoDic.Add("underwear", "yellow");
    }

    /// <summary>
    /// 7 words, each a different color. This is the smallest deck, and still larger than the five
    /// words a full game uses.
    /// </summary>
    private void InitColorProfessionInfo()
    {
        cardInfoList.Clear();
        cardInfoDic.Clear();

        cardInfoList.Add("cook");
        cardInfoList.Add("doctor");
        cardInfoList.Add("farmer");
        cardInfoList.Add("fireman");
        cardInfoList.Add("policeman");
        cardInfoList.Add("postman");
        cardInfoList.Add("teacher");

        cardInfoDic.Add("cook", "black");
        cardInfoDic.Add("doctor", "blue");
        cardInfoDic.Add("farmer", "green");
        cardInfoDic.Add("fireman", "pink");
        cardInfoDic.Add("policeman", "purple");
        cardInfoDic.Add("postman", "red");
        cardInfoDic.Add("teacher", "white");
    }
}
