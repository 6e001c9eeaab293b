/*
 * Drives the character lessons end to end through their panels. The constructor registers stub
 * prefabs carrying the children and components the panels read. Each test enters the list with
 * EnterList, clicks, steps frames and answers the messages sent to the phone app, then asserts
 * which panels are open and what was sent. SZ_Util.SelectWords is static state shared by the list,
 * the lesson stages and PlayPractice, which all use it to know the current character. Practice,
 * review and copybook prefabs are registered before the click or route that opens them, and Until
 * waits by stepping frames against a time budget.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Chinese characters: the list, a lesson, the practices, the reviews and the
/// copybook, entered as the phone app does (cate 3) with the panels' prefabs registered.</summary>
public class SZTests : TestKit
{
    // The first item of the word table (src/Data/SZ_Words.csv), characters 1 to 10.
    const string Item0 = "人口手大小日月水火山";

    /// <summary>
    /// The list panel reads its word table from this asset; it is set on the registered prefab
    /// before any test enters the list.
    /// </summary>
    readonly TextAsset words = StartScene.Words();

    public SZTests()
    {
        // Each child added below sits at a fixed index that later helpers read with GetChild, so
        // reordering these calls shifts what those helpers find.
        SZ_ListPanel list = Prefab<SZ_ListPanel>("SZ_ListPanel", 10);
        list.textAsset = words;
        Child(list.gameObject, "Scroll View").AddComponent<ScrollRect>();
        // An eleventh item at index 10 stands for a bought section; the first test clicks it and
        // expects the selected word 101.
        list.itemList.Add(Child(list.gameObject, "item10"));
        foreach (GameObject item in list.itemList)
        {
            // Per item: the Image child at index 0 carries the sprite compared with
            // haveLearnSprList, and Lock at index 1 is the mark that hides once the section's
            // status is success.
            item.AddComponent<Button>();
            Child(With<Image>(Child(item, "Image")), "Words");
            Child(item, "Lock");
        }
        foreach (GameObject w in list.wordsList)
        {
            // Per word: the Text child at index 0 is read by LabelOf, and Learned at index 1 is
            // read by the Learned helper.
            w.AddComponent<Button>();
            Label(w);
            Child(w, "Learned");
        }
        Child(list.frameObj, "Frame");
        Label(list.tipsObj);
        Prefab<SZ_HUDPanel>("SZ_HUDPanel", 3);
        Prefab<SZ_AnimPanel>("SZ_AnimPanel");
        SZ_EndPanel end = Prefab<SZ_EndPanel>("SZ_EndPanel");
        Label(end.wordsObj);
        // The end panel's home button starts hidden so tests can wait for the panel to reveal it.
        end.homeBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// One-based: Word(7) is the seventh character of Item0, and n of 0 or above 10 throws from
    /// Substring.
    /// </summary>
    static string Word(int n) => Item0.Substring(n - 1, 1);

    static GameObject With<T>(GameObject go) where T : Component
    {
        go.AddComponent<T>();
        return go;
    }

    static Text Label(GameObject go) => Child(go, "Text").AddComponent<Text>();

    /// <summary>
    /// Assumes the Text is the object's first child, which holds when Label is the first Child call
    /// made on it.
    /// </summary>
    static string LabelOf(Component c) => c.transform.GetChild(0).GetComponent<Text>().text;

    /// <summary>
    /// GetField(string) finds public instance fields only; a missing or non-public name returns
    /// null and GetValue then throws, and a wrong T throws on the cast.
    /// </summary>
    static T Field<T>(object o, string name) => (T)o.GetType().GetField(name).GetValue(o);

    void Until(Func<bool> done, float seconds = 30)
    {
        // Checks done before each frame and stops at seconds × 60 steps, so the default budget is
        // 1800 steps; the final assert fails the test if the condition never held.
        for (int i = 0; i < seconds * 60 && !done(); i++) Frames();
        Assert.True(done());
    }

    /// <summary>Enters cate 3 up to the list; with learned, the phone app answers the learn progress
    /// with that many characters of section 1.</summary>
    SZ_ListPanel EnterList(int learned = -1)
    {
        Enter(3);
        Frames(2);
        if (learned >= 0)
        {
            // Only hz1 carries the learned count, as a string; the other sections report "0".
            Answer(Sent("get_progress").Last(), "{\"data\":{\"progress\":{\"hz1\":\"" + learned + "\",\"hz2\":\"0\",\"hz3\":\"0\",\"hz4\":\"0\",\"hz5\":\"0\"}}}");
        }
        return Panel("SZ_ListPanel").GetComponent<SZ_ListPanel>();
    }

    /// <summary>
    /// word is one-based: Learned(list, 3) reads wordsList[2] and its Learned child at index 1.
    /// </summary>
    static bool Learned(SZ_ListPanel list, int word) => list.wordsList[word - 1].transform.GetChild(1).gameObject.activeSelf;

    // ---------------------------------------------------------------- the list

    [Fact]
    public void ItemZeroAndTheFirstCharacterOfABoughtSectionOpenWithoutAsking()
    {
        SZ_ListPanel list = EnterList();
        // Item 0 opens its word frame at once, and its ten labels read back as Item0 in order.
        Click(list.itemList[0]);
        Assert.True(list.frameObj.activeSelf);
        Assert.Equal(Item0, string.Concat(list.wordsList.Select(w => LabelOf(w.transform))));

        // Item 1 instead asks the phone app for that one lock status, exactly once.
        Click(list.itemList[1]);
        Assert.Single(Sent("get_one_lock_status"));

        // After the all-sections answer, item 10's lock mark is hidden and its first character
        // opens without a second lock request.
        Answer(Sent("get_all_lock_status").Last(), "{\"data\":{\"sec_list\":[{\"status\":\"success\"},{\"status\":\"success\"}]}}");
        Assert.False(list.itemList[10].transform.GetChild(1).gameObject.activeSelf);
        Click(list.itemList[10]);
        Click(list.wordsList[0]);
        Run(1);
        Assert.Single(Sent("get_one_lock_status"));
        // 101 matches item index 10 × 10 plus the first character, the same numbering that gives 4
        // for item 0's fourth character.
        Assert.Equal(101, SZ_Util.SelectWords);
        Assert.NotNull(Panel("SZ_ZIPanel"));
        Assert.Null(Panel("SZ_ListPanel"));
    }

    [Fact]
    public void ACharacterOpensOnlyAfterTheOneBeforeItWasLearned()
    {
        // With three learned, characters 1 to 3 show their mark and character 4 is the next one
        // open.
        SZ_ListPanel list = EnterList(3);
        Click(list.itemList[0]);
        Assert.True(Learned(list, 3));
        Assert.False(Learned(list, 4));

        // Character 5 is two past the learned count: the tips object shows and no lesson opens.
        Click(list.wordsList[4]);
        Run(1);
        Assert.True(list.tipsObj.activeSelf);
        Assert.Null(Panel("SZ_ZIPanel"));

        // Character 4 opens straight from the progress, without asking the phone app.
        Click(list.wordsList[3]);
        Run(1);
        Assert.Empty(Sent("get_one_lock_status"));
        Assert.Equal(4, SZ_Util.SelectWords);
        Assert.NotNull(Panel("SZ_ZIPanel"));
    }

    [Fact]
    public void ALaterCharacterOpensOnlyWhenThePhoneAppAnswersSuccessOrTrial()
    {
        // Ten learned gives item 0 the first learned sprite while item 1 keeps another one.
        SZ_ListPanel list = EnterList(10);
        Assert.Same(list.haveLearnSprList[0], list.itemList[0].transform.GetChild(0).GetComponent<Image>().sprite);
        Assert.NotSame(list.haveLearnSprList[0], list.itemList[1].transform.GetChild(0).GetComponent<Image>().sprite);
        Click(list.itemList[0]);
        Click(list.wordsList[5]);
        JsonData ask = Assert.Single(Sent("get_one_lock_status"));
        // A second passes with the lock request unanswered and no lesson opens; the "trial" answer
        // then opens it and sets SZ_Util.Trial.
        Run(1);
        Assert.Null(Panel("SZ_ZIPanel"));

        Answer(ask, "{\"data\":{\"status\":\"trial\"}}");
        Run(1);
        Assert.True(SZ_Util.Trial);
        Assert.NotNull(Panel("SZ_ZIPanel"));
    }

    [Fact]
    public void ADeepLinkOpensTheCharacterWithLaunchsWordTable()
    {
        Prefab<SZ_ZIPanel>("SZ_ZIPanel");
        // The route's 7 resolves to a selected word whose table entry is the seventh character.
        EnterRoute(3, 7);
        Run(1);
        Assert.NotNull(Panel("SZ_ZIPanel"));
        Assert.Equal(Word(7), UnitySingleton<CSVManager>.Instance.GetWordsInfo(SZ_Util.SelectWords));
    }

    // ---------------------------------------------------------------- a lesson

    [Theory]
    [InlineData(1, 0, null)]
    [InlineData(6, 5, "trial")]
    public void ALessonGoesFromCharacterThroughSentenceAndPracticeToTheEnd(int word, int learned, string status)
    {
        Prefab<SZ_ZIPanel>("SZ_ZIPanel");
        Prefab<SZ_JUPanel>("SZ_JUPanel");
        Practice(1);
        SZ_ListPanel list = EnterList(learned);
        Click(list.itemList[0]);
        Click(list.wordsList[word - 1]);
        // Only the trial row answers a lock request; the first row's character 1 opens from
        // progress 0.
        if (status != null) Answer(Sent("get_one_lock_status").Last(), "{\"data\":{\"status\":\"" + status + "\"}}");

        // Each stage must close its own panel when the next opens, which the paired null asserts
        // check.
        Until(() => Panel("SZ_CIPanel") != null);
        Assert.Null(Panel("SZ_ZIPanel"));
        // The word stage's panel is not written; at its end it moves on as the character stage does.
        UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_Anim", go => go.GetComponent<SZ_AnimPanel>().StartSkeleton("SZ_JU", "SZ_CI"));
        Until(() => Panel("SZ_JUPanel") != null);
        Assert.Null(Panel("SZ_CIPanel"));
        Until(() => Panel("SZ_Practice1Panel") != null);
        Assert.Null(Panel("SZ_JUPanel"));

        // Mode 1 was registered by Practice(1) above; no wrong answers are given here.
        PlayPractice(1, 0);
        Assert.False(Panel("SZ_AnimPanel").activeSelf);
        Until(() => Panel("SZ_EndPanel") != null, 10);
        List<JsonData> saves = Sent("save_progress");
        // The first row saves hz1 as "1", one past the learned count of 0; a trial lesson saves
        // nothing.
        if (status == null)
        {
            JsonData save = Assert.Single(saves);
            Assert.Equal("hz1", (string)save["data"]["key"]);
            Assert.Equal("1", (string)save["data"]["value"]);
        }
        else Assert.Empty(saves);

        SZ_EndPanel end = Panel("SZ_EndPanel").GetComponent<SZ_EndPanel>();
        Until(() => end.homeBtn.gameObject.activeSelf, 10);
        Click(end.homeBtn);
        // Home from the end panel closes both the practice and the end panel and returns to the
        // list.
        Frames(3);
        Assert.NotNull(Panel("SZ_ListPanel"));
        Assert.Null(Panel("SZ_Practice1Panel"));
        Assert.Null(Panel("SZ_EndPanel"));
    }

    /// <summary>Opens the first character from the list and returns its stage bar.</summary>
    SZ_HUDPanel FirstCharactersBar()
    {
        Prefab<SZ_ZIPanel>("SZ_ZIPanel");
        SZ_ListPanel list = EnterList();
        Click(list.itemList[0]);
        Click(list.wordsList[0]);
        // Three seconds is 180 frame steps for the stage bar to appear.
        Until(() => Panel("SZ_HUDPanel") != null, 3);
        Frames();
        return Panel("SZ_HUDPanel").GetComponent<SZ_HUDPanel>();
    }

    [Fact]
    public void TheStageBarsHomeButtonLeadsBackToTheList()
    {
        Click(FirstCharactersBar().homeBtn);
        Frames(3);
        Assert.NotNull(Panel("SZ_ListPanel"));
        Assert.Null(Panel("SZ_ZIPanel"));
        Assert.Null(Panel("SZ_HUDPanel"));
        // Three seconds after going home the word stage panel still has not opened.
        Run(3);
        Assert.Null(Panel("SZ_CIPanel"));
    }

    [Fact]
    public void TheStageBarsNextButtonSkipsToTheWordStageAndTellsTheAppTheSkip()
    {
        Click(FirstCharactersBar().nextBtn);
        // The skip is reported through ta_statistics with the key bplay_skip1 before the word
        // stage opens.
        Assert.Equal("bplay_skip1", (string)Sent("ta_statistics").Last()["data"]["ta_key"]);
        Until(() => Panel("SZ_CIPanel") != null, 3);
        Assert.Null(Panel("SZ_ZIPanel"));
    }

    [Fact]
    public void AnAlreadyLearnedCharacterEndsWithTheSealAndIsNotSavedAgain()
    {
        SZ_ListPanel list = EnterList(3);
        Click(list.itemList[0]);
        Click(list.wordsList[1]);
        Run(1);
        // Character 2 is already learned with progress 3, so the end panel opened here hides the
        // word, shows home within 1.5 seconds and sends no save.
        UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_End", go => go.GetComponent<SZ_EndPanel>().SetInfo("SZ_Practice2Panel"));
        Frames(2);
        SZ_EndPanel end = Panel("SZ_EndPanel").GetComponent<SZ_EndPanel>();
        Assert.False(end.wordsObj.activeSelf);
        Until(() => end.homeBtn.gameObject.activeSelf, 1.5f);
        Assert.Empty(Sent("save_progress"));
    }

    // ---------------------------------------------------------------- the practices

    void Practice(int mode)
    {
        switch (mode)
        {
            case 1:
                SZ_Practice1Panel p1 = Prefab<SZ_Practice1Panel>("SZ_Practice1Panel", 4);
                // Each sprite list gets its first sprite appended, which throws if the prefab gave
                // the list none.
                foreach (List<Sprite> l in new[] { p1.sprite1List, p1.sprite2List, p1.sprite3List }) l.Add(l[0]);
                foreach (Button b in p1.btnList) Label(With<Image>(b.gameObject));
                break;
            case 2:
                foreach (Button b in Prefab<SZ_Practice2Panel>("SZ_Practice2Panel", 4).btnList) Label(With<SkeletonGraphic>(b.gameObject));
                break;
            case 3:
            case 4:
                SZ_Practice p = mode == 3 ? Prefab<SZ_Practice3Panel>("SZ_Practice3Panel", 4) : Prefab<SZ_Practice4Panel>("SZ_Practice4Panel", 4);
                // Modes 3 and 4 keep their choices in differently named lists; each gets a label
                // at index 0 and a Button child at index 1, which Choices reads.
                foreach (GameObject g in Field<List<GameObject>>(p, mode == 3 ? "ballList" : "matchList"))
                {
                    Label(With<SkeletonGraphic>(g));
                    Child(g, "Button").AddComponent<Button>();
                }
                break;
            case 5:
                SZ_Practice5Panel p5 = Prefab<SZ_Practice5Panel>("SZ_Practice5Panel", 4);
                foreach (Button b in p5.btnList) Label(With<Image>(b.gameObject));
                foreach (GameObject g in p5.tragetList) Label(With<Image>(g));
                break;
        }
    }

    // The player's choices in a practice: each shows a word and has a button.
    static IEnumerable<(Text label, Button button)> Choices(int mode)
    {
        // The result is lazy, so each call to First re-reads the panel's current labels.
        SZ_Practice p = Panel("SZ_Practice" + mode + "Panel").GetComponent<SZ_Practice>();
        List<GameObject> roots = mode == 3 || mode == 4
            ? Field<List<GameObject>>(p, mode == 3 ? "ballList" : "matchList")
            : Field<List<Button>>(p, "btnList").ConvertAll(b => b.gameObject);
        // Roots without their own Button (modes 3 and 4) fall back to the Button at child index 1;
        // hidden or empty labels are not offered.
        return roots.Select(g => (g.transform.GetChild(0).GetComponent<Text>(), g.GetComponent<Button>() ?? g.transform.GetChild(1).GetComponent<Button>()))
            .Where(c => c.Item1.gameObject.activeInHierarchy && c.Item1.text != "");
    }

    /// <summary>Answers a practice as the player: wrong answers first, then three right ones; the
    /// end panel must not open before the third.</summary>
    void PlayPractice(int mode, int wrong)
    {
        // The right answer is the selected word's character, so SelectWords must already point
        // into Item0.
        string word = Word(SZ_Util.SelectWords);
        Run(3);
        for (int i = 0; i < wrong; i++)
        {
            // Each wrong answer is the first choice not showing the word, followed by four seconds
            // for the panel to recover.
            Click(Choices(mode).First(c => c.label.text != word).button);
            Run(4);
        }
        for (int i = 0; i < 3; i++)
        {
            Click(Choices(mode).First(c => c.label.text == word).button);
            // The loop stops right after the third right answer, so no wait or null check follows
            // it; callers wait for the end panel themselves.
            if (i == 2) break;
            Run(8);
            Assert.Null(Panel("SZ_EndPanel"));
        }
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    public void APracticeEndsAfterThreeRightAnswersAndAWrongOneDoesNotCount(int mode)
    {
        Practice(mode);
        EnterList();
        // Characters 1 to 5 of the word table practise in modes 1 to 5; the lesson opens the
        // practice its Mode column names.
        SZ_Util.SelectWords = mode;
        // The Mode column gives the number in the panel's name, such as SZ_Practice2 for character
        // 2.
        UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_Practice" + UnitySingleton<CSVManager>.Instance.GetWordsInfo(mode, "Mode"), go => { });
        PlayPractice(mode, 1);
        Until(() => Panel("SZ_EndPanel") != null, 15);
        // The end panel's word label is the practised character.
        Assert.Equal(Word(mode), LabelOf(Panel("SZ_EndPanel").GetComponent<SZ_EndPanel>().wordsObj.transform));
    }

    // ---------------------------------------------------------------- the reviews

    GameObject OpenReview(int n)
    {
        SZ_ReviewListPanel menu = Prefab<SZ_ReviewListPanel>("SZ_ReviewListPanel", 6);
        // Names Review1 to Review6; n is one-based, so review n is btnList[n - 1].
        for (int i = 0; i < 6; i++) menu.btnList[i].gameObject.name = "Review" + (i + 1);
        SZ_ReviewEndPanel end = Prefab<SZ_ReviewEndPanel>("SZ_ReviewEndPanel", 10);
        foreach (GameObject w in end.wordsList)
        {
            Label(w);
            Child(w, "Mark").AddComponent<SkeletonGraphic>();
        }
        Click(EnterList().reviewBtn);
        Frames(3);
        Click(Panel("SZ_ReviewListPanel").GetComponent<SZ_ReviewListPanel>().btnList[n - 1]);
        Frames(3);
        return Panel("SZ_Review" + n + "Panel");
    }

    // Nine right answers of ten: the end panel shows 90 percent.
    void UntilNinetyPercent()
    {
        // The null-conditional keeps the check false until the end panel exists.
        Until(() => Panel("SZ_ReviewEndPanel")?.GetComponent<SZ_ReviewEndPanel>().rateText.text == "90%", 20);
    }

    /// <summary>Opens the rat review and plays its rat round (the first shot a miss, then eight
    /// hits) up to the boss, whose word is then the cannon's.</summary>
    SZ_Review1Panel RatRoundToTheBoss()
    {
        SZ_Review1Panel r = Prefab<SZ_Review1Panel>("SZ_Review1Panel", 3);
        GameObject rat = With<Button>(r.ratObj);
        rat.AddComponent<RatInfo>().wordsTxt = Label(rat);
        Child(rat, "Fruits_Image").AddComponent<Image>();
        Child(rat, "Skeleton_Rat").AddComponent<SkeletonGraphic>();
        Child(rat, "Skeleton_Protect").AddComponent<SkeletonGraphic>();
        rat.SetActive(false);
        Label(r.cannonSG.gameObject);
        Child(r.bossRatObj, "Rat").AddComponent<SkeletonGraphic>();
        Child(r.bossRatObj, "Protect").AddComponent<SkeletonGraphic>();
        r.bossRatObj.SetActive(false);
        GameObject frame = Child(r.frameObj, "Words");
        for (int i = 0; i < 4; i++) Label(With<Button>(Child(frame, "Word" + i)));
        r.frameObj.SetActive(false);

        r = OpenReview(1).GetComponent<SZ_Review1Panel>();
        // Fourteen seconds lets the nine rats appear before any shot.
        Run(14);
        Text target = r.cannonSG.transform.GetChild(0).GetComponent<Text>();
        RatInfo[] rats = r.GetComponentsInChildren<RatInfo>();
        Assert.Equal(9, rats.Length);
        Assert.Equal(Item0.Substring(0, 9), string.Concat(rats.Select(x => x.wordsTxt.text)));
        for (int i = 0; i < 9; i++)
        {
            // The comparison with i > 0 picks a rat that does not match the cannon on the first
            // shot and one that does afterwards.
            Click(rats.First(x => x.gameObject.activeSelf && (x.wordsTxt.text == target.text) == (i > 0)).gameObject);
            // The score counts every shot, so after nine shots it reads 9/10 though only eight
            // hit.
            Assert.Equal(i + 1 + "/10", r.score.text);
            Run(2.5f);
        }
        Assert.True(r.bossRatObj.activeSelf);
        // The boss carries the tenth character.
        Assert.Equal(Word(10), target.text);
        return r;
    }

    static Button BossWord(SZ_Review1Panel r)
    {
        string word = r.cannonSG.transform.GetChild(0).GetComponent<Text>().text;
        // Looks among the four frame words for the button labelled like the cannon.
        return r.frameObj.transform.GetChild(0).GetComponentsInChildren<Button>().First(b => LabelOf(b) == word);
    }

    [Fact]
    public void TheRatReviewEndsWithItsRightAndWrongCount()
    {
        SZ_Review1Panel r = RatRoundToTheBoss();
        for (int i = 0; i < 3; i++)
        {
            Click(BossWord(r));
            Run(2.5f);
        }
        UntilNinetyPercent();
    }

    // A second tap while the cannon fires is not a fourth boss answer: the round still ends after three.
    [Fact]
    public void TheRatReviewsBossRoundEndsAfterThreeAnswersThoughOneIsTappedTwice()
    {
        SZ_Review1Panel r = RatRoundToTheBoss();
        for (int i = 0; i < 2; i++)
        {
            Click(BossWord(r));
            Run(2.5f);
        }
        Click(BossWord(r));
        Click(BossWord(r));
        UntilNinetyPercent();
    }

    [Fact]
    public void TheTagReviewEndsWithItsRightAndWrongCount()
    {
        SZ_Review2Panel r = Prefab<SZ_Review2Panel>("SZ_Review2Panel");
        // Ten positions along y = 200, x from -700 for i = 0 to 650 for i = 9 in steps of 150.
        r.posList = Enumerable.Range(0, 10).Select(i => new Vector3(i * 150 - 700, 200, 0)).ToList();
        Fill(r.wordsObj);
        r.wordsObj.shadow.SetActive(false);
        r.wordsObj.gameObject.SetActive(false);
        Label(With<Button>(r.moveObj));
        r.moveObj.SetActive(false);
        Text score = Label(Child(r.gameObject, "Score"));

        r = OpenReview(2).GetComponent<SZ_Review2Panel>();
        // The earlier Text belonged to the prefab; the opened instance has its own Score label.
        score = r.transform.Find("Score").GetChild(0).GetComponent<Text>();
        // Tags are the instantiated copies of moveObj, which Unity names with a "(Clone)" suffix.
        Func<IEnumerable<Button>> tags = () => r.GetComponentsInChildren<Button>().Where(b => b.name == "moveObj(Clone)");
        for (int k = 0; k < 10; k++)
        {
            string need = null;
            // The wanted word is the one on the WordsInfo whose shadow is showing.
            Until(() => (need = r.GetComponentsInChildren<WordsInfo>().FirstOrDefault(w => w.shadow.activeSelf)?.txt.text) != null);
            if (k == 0)
            {
                // Only the first round drops a wrong tag, giving one miss in ten.
                Click(tags().First(t => LabelOf(t) != need));
                Run(1);
            }
            Button tag = null;
            // Waits up to twelve seconds for a tag with the wanted word to appear.
            Until(() => (tag = tags().FirstOrDefault(t => LabelOf(t) == need)) != null, 12);
            Click(tag);
            // The score advances only on the right tag: round k ends at k + 1 of 10.
            Until(() => score.text == k + 1 + "/10");
        }
        UntilNinetyPercent();
    }

    /// <summary>Opens review n (3 to 6) of four choices, its buttons labelled.</summary>
    SZ_Review FourChoiceReview(int n)
    {
        SZ_Review r = n == 3 ? Prefab<SZ_Review3Panel>("SZ_Review3Panel", 4)
            : n == 4 ? Prefab<SZ_Review4Panel>("SZ_Review4Panel", 4)
            : n == 5 ? Prefab<SZ_Review5Panel>("SZ_Review5Panel", 4)
            : (SZ_Review)Prefab<SZ_Review6Panel>("SZ_Review6Panel", 4);
        foreach (Button b in Field<List<Button>>(r, "btnList")) Label(b.gameObject);
        Field<GameObject>(r, "frameObj").transform.localPosition = new Vector3(2000, -450, 0);
        // The voice button starts hidden so each round can wait for it to show.
        Field<Button>(r, "voiceBtn").gameObject.SetActive(false);
        if (r is SZ_Review5Panel r5)
        {
            // Review 5 gets skeletons sun4 to sun9 appended, six more than the prefab's list held.
            for (int i = 4; i < 10; i++) r5.sunSGList.Add(Child(r5.gameObject, "sun" + i).AddComponent<SkeletonGraphic>());
        }

        return OpenReview(n).GetComponent<SZ_Review>();
    }

    [Theory]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    public void AReviewOfFourChoicesEndsWithItsRightAndWrongCount(int n)
    {
        SZ_Review r = FourChoiceReview(n);
        List<Button> buttons = Field<List<Button>>(r, "btnList");
        Button voice = Field<Button>(r, "voiceBtn");
        Text score = Field<Text>(r, "scoreTxt");
        // With nothing learned the review asks characters 1 to 10 in order.
        for (int k = 0; k < 10; k++)
        {
            // A question is ready once the voice button shows, allowing up to forty seconds.
            Until(() => voice.gameObject.activeSelf, 40);
            if (k == 0)
            {
                // One wrong choice on the first question; the score stays unchanged until the
                // right one.
                Click(buttons.First(b => b.gameObject.activeSelf && LabelOf(b) != Word(1)));
                Run(4.5f);
            }
            Click(buttons.First(b => b.gameObject.activeSelf && LabelOf(b) == Word(k + 1)));
            Assert.Equal(k + 1 + "/10", score.text);
        }
        UntilNinetyPercent();
    }

    // A right choice tapped twice counts once, so the ten words still end the review.
    [Theory]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    public void ARightChoiceTappedTwiceCountsOnce(int n)
    {
        SZ_Review r = FourChoiceReview(n);
        List<Button> buttons = Field<List<Button>>(r, "btnList");
        Button voice = Field<Button>(r, "voiceBtn");
        Text score = Field<Text>(r, "scoreTxt");
        for (int k = 0; k < 10; k++)
        {
            Until(() => voice.gameObject.activeSelf, 40);
            // The right button is found by label whether or not it is active, then tapped twice.
            Button right = buttons.First(b => LabelOf(b) == Word(k + 1));
            Click(right);
            Click(right);
            Assert.Equal(k + 1 + "/10", score.text);
        }
        // Ten right answers without a wrong one end at 100%.
        Until(() => Panel("SZ_ReviewEndPanel")?.GetComponent<SZ_ReviewEndPanel>().rateText.text == "100%", 20);
    }

    // ---------------------------------------------------------------- the copybook

    static void Stroke(Painting paint)
    {
        // One stroke along y = 0: down at x = -60, then six drags from -40 to 60 in steps of 20.
        paint.OnPointerDown(new PointerEventData { position = new Vector2(-60, 0) });
        for (int x = -40; x <= 60; x += 20) paint.OnDrag(new PointerEventData { position = new Vector2(x, 0) });
    }

    [Fact]
    public void TheCopybookKeepsADrawnCharacterAndSavesTheWrittenName()
    {
        SZ_WritePanel book = Prefab<SZ_WritePanel>("SZ_CopybookPanel", 4);
        Child(book.nameBtn.gameObject, "Image").AddComponent<Image>();
        // Twenty grid cells, each with an Image child that shows a saved character.
        for (int i = 0; i < 20; i++) Child(Child(book.gridObj, "Cell" + i), "Image").AddComponent<Image>();
        foreach (Painting p in new[] { book.writeWordsPaint, book.writeNamePaint })
        {
            p.gameObject.AddComponent<RawImage>();
            // Both canvases are 512 by 512.
            p.GetComponent<RectTransform>().sizeDelta = new Vector2(512, 512);
        }
        book.gridObj.SetActive(false);
        book.writeNameObj.SetActive(false);

        Click(EnterList().copybookBtn);
        Frames(3);
        book = Panel("SZ_CopybookPanel").GetComponent<SZ_WritePanel>();
        Click(book.paintList[1]);
        Stroke(book.writeWordsPaint);
        // Confirming shows the grid, which hides after 2.5 seconds, and the writing canvas comes
        // back transparent.
        Click(book.rightBtn);
        Assert.True(book.gridObj.activeSelf);
        Run(2.5f);
        Assert.False(book.gridObj.activeSelf);
        Assert.Equal(0f, ((Texture2D)book.writeWordsPaint.GetComponent<RawImage>().texture).GetPixel(128, 128).a);
        Click(book.listBtn);
        Image cell = book.gridObj.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        Assert.True(cell.gameObject.activeInHierarchy);
        // The saved cell is red where the stroke crossed at (128, 128) and transparent at (128,
        // 200), off the stroke.
        Assert.Equal(Color.red, cell.sprite.texture.GetPixel(128, 128));
        Assert.Equal(0f, cell.sprite.texture.GetPixel(128, 200).a);

        Click(book.nameBtn);
        Stroke(book.writeNamePaint);
        Click(book.completeBtn);
        Frames(2);
        Image name = book.nameBtn.transform.GetChild(0).GetComponent<Image>();
        Assert.Equal(Color.black, name.sprite.texture.GetPixel(128, 128));
        // The name is written as a file whose first four bytes are the PNG signature.
        byte[] png = File.ReadAllBytes(Application.persistentDataPath + "/Name/name.png");
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));

        // Two clicks on home close the copybook.
        Click(book.homeBtn);
        Click(book.homeBtn);
        Frames(2);
        Assert.Null(Panel("SZ_CopybookPanel"));
        UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_Copybook", go => { });
        Frames(3);
        name = Panel("SZ_CopybookPanel").GetComponent<SZ_WritePanel>().nameBtn.transform.GetChild(0).GetComponent<Image>();
        // A reopened copybook shows a name sprite 256 pixels wide.
        Assert.Equal(256, name.sprite.texture.width);
    }
}
