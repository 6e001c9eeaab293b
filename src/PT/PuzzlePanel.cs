/*
 * Runs one picture puzzle: the player picks a piece count of 4, 6, 9 or 16, sees the finished
 * picture in the matching frame, then presses go to scatter drag pieces that must be dropped onto
 * their slots. Init pairs every frame image with the PuzzleDrop slot at the same position and
 * fills dicImage, and InitPuzzleSprite then requests the background and the piece sprites for
 * every count, writing each one into dicImage when its load callback runs. OnClickGo starts
 * CreateDrag, which copies puzzleDrag once per piece using the frame's sprites. Each slot calls
 * OnDropComplete, and when completeNum reaches defaultNum the End panel opens with OnNext, which
 * loads the next puzzle or returns to the Scene panel. While isGo is set, choosing another count
 * is held in temp until changePanel is confirmed. Frames, drop groups and tag buttons are matched
 * by the text after the first six characters of their names, so those names must end in the piece
 * count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;
using UnityEngine.U2D;

namespace PT
{
    public class PuzzlePanel : MonoBehaviour
    {
        public Button homeBtn;
        public ToggleGroup toggleGroup;
        public PuzzleDrag puzzleDrag;
        //四宫格、六宫格、九宫格、十六宫格
        public List<Toggle> toggleList;
        /// <summary>
        /// Frames whose children show the pieces in order; piece i of a count uses the sprite
        /// numbered i + 1.
        /// </summary>
        public List<GameObject> puzzleList;
        /// <summary>
        /// Indexed in step with puzzleList, since Init pairs child j of dropList[i] with child j of
        /// puzzleList[i], so both lists need the same order and child counts.
        /// </summary>
        public List<GameObject> dropList;
        public Button goBtn;
        public Image tagImg;
        public List<Button> tagBtnList;
        public Toggle promptToggle;
        //默认数字 默认打开面板显示图片
        public int defaultNum;
        /// <summary>
        /// Set by ShowPuzzle; OnClickPrompt and CreateDrag read it, so it is null until a frame has
        /// been shown.
        /// </summary>
        GameObject dropFrame;
        List<GameObject> dragList = new List<GameObject>();
        //拼图模板图
        public Image puzzle;
        public TextAsset textAsset;
        public CanvasGroup canvasGroup;
        public GameObject changePanel;
        public Button cancelBtn;
        public Button yesBtn;
        /// <summary>
        /// Keyed by a frame's child count, so a frame with 9 children supplies the list at key 9.
        /// </summary>
        Dictionary<int, List<Image>> dicImage = new Dictionary<int, List<Image>>();
        //是否点击了go按钮
        bool isGo;
        int completeNum;
        private int selectTag;

        private int selectSceneIndex { get; set; }

        private int selectPuzzleIndex { get; set; }

        private int selectThemeId { get; set; }

        Toggle defaultToggle;
        Toggle curToggle;

        /// <summary>
        /// Count chosen during play, applied only when OnClickYes confirms the change.
        /// </summary>
        int temp;
        bool isBuy;

        /// <summary>
        /// Landing points for the first four scattered pieces; later pieces reuse a random one of
        /// them.
        /// </summary>
        List<Vector3> randList = new List<Vector3>
        {
            new Vector3(-85,280,0),
            new Vector3(-100,40,0),
            new Vector3(143,90,0),
            new Vector3(-41,-200,0)
        };

        Dictionary<int, bool> loadDic = new Dictionary<int, bool>();
        private float progess;
        private int loadIndex;
        List<Sprite> puzzleSpriteList = new List<Sprite>();

        void Start()
        {
            cancelBtn.onClick.AddListener(OnClickCancel);
            yesBtn.onClick.AddListener(OnClickYes);
            homeBtn.onClick.AddListener(OnClickHome);
            goBtn.onClick.AddListener(OnClickGo);
            promptToggle.onValueChanged.AddListener(OnClickPrompt);

            // The loop variable is copied so each listener keeps its own button index.
            for (int i = 0; i < tagBtnList.Count; i++)
            {
                var index = i;
                tagBtnList[i].onClick.AddListener(() => { OnClickTag(tagBtnList[index].gameObject); });
            }

            // Every slot in every drop group reports to the same completion counter.
            for (int i = 0; i < dropList.Count; i++)
            {
                for (int j = 0; j < dropList[i].transform.childCount; j++)
                {
                    var c = dropList[i].transform.GetChild(j).gameObject;
                    c.GetComponent<PuzzleDrop>().OnDropComplete = OnDropComplete;
                }
            }
        }

        void Update()
        {

        }

        void OnClickTag(GameObject go)
        {
            // A name with no number after its sixth character makes int.Parse throw a
            // FormatException.
            var value = int.Parse(go.name.Substring(6));
            if (value == defaultNum) { return; }

            UnitySingleton<SoundManager>.Instance.PlaySound("PTSounds", new string[] { "select_level" }, SoundType.Operate, false, null);

            // During play the new count is only stored and the confirmation panel is shown, so a
            // game in progress is not dropped by a single click.
            if (isGo)
            {
                temp = value;
                changePanel.SetActive(true);
            }
            else
            {
                defaultNum = value;
                ShowPuzzle(defaultNum);
            }
        }

        void OnClickCancel()
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PTSounds", new string[] { "btn" }, SoundType.Operate, false, null);

            changePanel.SetActive(false);
        }

        void OnClickYes()
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PTSounds", new string[] { "btn" }, SoundType.Operate, false, null);

            // The abandoned layout's slots were made transparent by CreateDrag, so they are made
            // opaque again before defaultNum takes the pending value.
            SetPuzzleAplha(defaultNum, 255);
            changePanel.SetActive(false);
            defaultNum = temp;
            ShowPuzzle(defaultNum);
        }

        void OnClickHome()
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PTSounds", new string[] { "btn" }, SoundType.Operate, false, null);

            // The panel is hidden at once and destroyed only once the Scene panel has been opened
            // and given the scene index.
            canvasGroup.alpha = 0;
            UnitySingleton<PanelManager>.Instance.OpenPanel("Scene", (GameObject goPanel) =>
            {
                goPanel.GetComponent<ScenePanel>().SetSceneId(selectSceneIndex);
                Destroy(gameObject);
            });
        }

        /// <summary>
        /// Resets the game state for a new picture; dicImage must already be filled by Init,
        /// because every load callback writes into it.
        /// </summary>
        public void InitPuzzleSprite(int sceneIndex, int puzzleIndex, int selectTag, bool buy)
        {
            isBuy = buy;
            promptToggle.isOn = false;
            completeNum = 0;
            defaultNum = selectTag;

            canvasGroup.DOFade(1, 1);
            selectSceneIndex = sceneIndex;
            selectPuzzleIndex = puzzleIndex;

            UnitySingleton<ResourceManager>.Instance.LoadSprite("pic" + sceneIndex, new string[] { "pic" + puzzleIndex }, (UnityEngine.Object[] sprites) =>
            {
                puzzle.sprite = sprites[0] as Sprite;
            });

            // The chosen count is requested first and shown right away; its frame images fill in
            // whenever their callbacks run.
            LoadPuzzle(selectTag, puzzleIndex);
            ShowPuzzle(defaultNum);

            // The other layouts are loaded as well, so switching needs no new request. The
            // 4-piece set is requested here when it is not the chosen count.
            if (selectTag != 4) LoadPuzzle(4, puzzleIndex);
            LoadPuzzle(6, puzzleIndex);
            LoadPuzzle(9, puzzleIndex);
            LoadPuzzle(16, puzzleIndex);
        }

        private void LoadPuzzle(int count, int puzzleIndex)
        {
            // One request per piece. For scene 1, puzzle 3 and count 9, piece 0 asks bundle
            // "Puzzle1_3_9" for "3-9-1" and stores it in dicImage[9][0].
            for (int i = 0; i < count; i++)
            {
                // The copied index keeps each callback writing to its own image instead of the
                // final loop value.
                var index = i;
                UnitySingleton<ResourceManager>.Instance.LoadSprite("Puzzle" + selectSceneIndex + "_" + puzzleIndex + "_" + count, new string[] { puzzleIndex + "-" + count + "-" + (i + 1) }, (UnityEngine.Object[] objs) =>
                {
                    dicImage[count][index].sprite = objs[0] as Sprite;
                });
            }
        }

        /// <summary>
        /// Fills all four layouts from a single atlas using names for puzzle 1, then shows the
        /// 4-piece frame.
        /// </summary>
        private void Test(UnityEngine.Object[] objs)
        {
            var sa = objs[0] as SpriteAtlas;
            for (int i = 0; i < 4; i++)
            {
                var spr = sa.GetSprite("1-4-" + (i + 1));
                dicImage[4][i].sprite = spr;
            }
            for (int i = 0; i < 6; i++)
            {
                var spr = sa.GetSprite("1-6-" + (i + 1));
                dicImage[6][i].sprite = spr;
            }
            for (int i = 0; i < 9; i++)
            {
                var spr = sa.GetSprite("1-9-" + (i + 1));
                dicImage[9][i].sprite = spr;
            }
            for (int i = 0; i < 16; i++)
            {
                var spr = sa.GetSprite("1-16-" + (i + 1));
                dicImage[16][i].sprite = spr;
            }
            ShowPuzzle(4);
        }

        private string[] GetPuzzleArray(int count, int puzzleIndex)
        {
            // Builds the same names LoadPuzzle requests; count 4 and puzzle 1 give "1-4-1" through
            // "1-4-4".
            string[] array = new string[count];
            for (int i = 0; i < count; i++)
            {
                //1-4-3
                array[i] = puzzleIndex.ToString() + "-" + count + "-" + (i + 1);
            }
            return array;
        }

        private void CreateSprite(UnityEngine.Object[] obj)
        {
            // Selects the frame whose name ends in the number of loaded objects, so 6 sprites go
            // to the 6-piece frame, and fills its children in order.
            for (int i = 0; i < puzzleList.Count; i++)
            {
                if (puzzleList[i].name.Substring(6) == obj.Length.ToString())
                {
                    for (int j = 0; j < puzzleList[i].transform.childCount; j++)
                    {
                        var c = puzzleList[i].transform.GetChild(j).gameObject;
               
                        c.GetComponent<Image>().sprite = (obj[j] as Sprite);

                    }
                }
            }
            goBtn.gameObject.SetActive(true);
            gameObject.SetActive(true);
        }

        public void Init(int sceneIndex, int puzzleIndex, int selectTag, bool buy)
        {
            // Every call clears and refills both dictionaries, so images from an earlier setup are
            // not kept.
            loadDic.Clear();
            loadDic.Add(4, false);
            loadDic.Add(6, false);
            loadDic.Add(9, false);
            loadDic.Add(16, false);

            dicImage.Clear();
            for (int i = 0; i < puzzleList.Count; i++)
            {
                for (int j = 0; j < puzzleList[i].transform.childCount; j++)
                {
                    var c = puzzleList[i].transform.GetChild(j).gameObject;
                    var img = c.GetComponent<Image>();

                    // The first image seen for a child count creates its list; later ones are
                    // appended in child order, matching the sprite numbering.
                    if (!dicImage.ContainsKey(puzzleList[i].transform.childCount))
                    {
                        List<Image> images = new List<Image>();
                        images.Add(img);
                        dicImage.Add(puzzleList[i].transform.childCount, images);
                    }
                    else
                    {
                        dicImage[puzzleList[i].transform.childCount].Add(img);
                    }

                    // The slot at the same index in the drop group gets this image and its
                    // position number.
                    var pd = dropList[i].transform.GetChild(j).gameObject.GetComponent<PuzzleDrop>();
                    pd.SetImage(img, j);
                }
            }
            InitPuzzleSprite(sceneIndex, puzzleIndex, selectTag, buy);
        }

        /// <summary>
        /// This overload takes sprites directly. It keeps the current selectPuzzleIndex and starts
        /// a 4-piece load from resources only when dic supplies no 4-piece sprites.
        /// </summary>
        public void InitPuzzleSprite(int themeId, Sprite bg, Dictionary<int, List<Sprite>> dic)
        {
            // Only counts present in both dic and dicImage are copied, and each list in dic needs
            // at least as many sprites as the images it fills.
            selectThemeId = themeId;
            defaultNum = 4;
            canvasGroup.DOFade(1, 1);
            puzzle.sprite = bg;
            foreach (var key in dic.Keys)
            {
                if (dicImage.ContainsKey(key))
                {
                    for (int i = 0; i < dicImage[key].Count; i++)
                    {
                        dicImage[key][i].sprite = dic[key][i];
                    }
                }
            }
            if (!dic.ContainsKey(defaultNum)) LoadPuzzle(defaultNum, selectPuzzleIndex);
        }

        private void OnClickToggle(Toggle toggle, bool actvie)
        {
            // Only a toggle being switched off is handled; the toggle being switched on fires its
            // own call.
            if (actvie) return;

            if (isGo)
            {
                // During play the previous toggle is turned back on, the clicked toggle is kept in
                // curToggle, and the change waits for confirmation.
                defaultToggle.isOn = true;
                curToggle = toggle;
                toggle.isOn = false;
                changePanel.SetActive(true);
            }
            else
            {
                // Outside play the count is read from the name of whichever toggle in the group is
                // now on.
                foreach (var item in toggleGroup.ActiveToggles())
                {
                    if (item.isOn)
                    {
                        defaultNum = int.Parse(item.name.Substring(6));
                        ShowPuzzle(defaultNum);
                    }
                }
            }
        }

        void ShowPuzzle(int index)
        {
            // Pieces from an earlier round are destroyed so that switching counts starts a clean
            // board.
            for (int i = 0; i < dragList.Count; i++)
            {
                Destroy(dragList[i]);
            }
            promptToggle.gameObject.SetActive(false);
            goBtn.gameObject.SetActive(true);

            for (int i = 0; i < puzzleList.Count; i++)
            {
                if (puzzleList[i].name.Substring(6) == index.ToString())
                {
                    dropFrame = puzzleList[i];
                    // The frame keeps the prompt's transparency, at 0.6, when the prompt toggle is
                    // still on.
                    if (promptToggle.isOn)
                    {
                        dropFrame.GetComponent<Image>().color = new Color(1, 1, 1, 0.6f);
                    }
                    else
                    {
                        dropFrame.GetComponent<Image>().color = new Color(1, 1, 1, 1f);
                    }
                    puzzleList[i].SetActive(true);
                }
                else
                {
                    puzzleList[i].SetActive(false);
                }
            }

            // Clearing isGo lets later tag clicks switch the count directly, without confirmation.
            isGo = false;

            ShowTagBtn(index);
            // Shows only the drop group for this count, with opaque slots, and hides the others.
            SetPuzzleAplha(index, 255);
        }

        void OnClickGo()
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PTSounds", new string[] { "go" }, SoundType.Operate, false, null);

            // Completion counting restarts here, so drops from an earlier round are not counted.
            isGo = true;
            completeNum = 0;
            promptToggle.gameObject.SetActive(true);
            goBtn.gameObject.SetActive(false);
            StartCoroutine(CreateDrag(defaultNum));


            // Sends {"type":"statistic","goName":...,"data":{"s1":"Playpuzzle","s2":themeId}} to
            // native code.
            JsonData jd = new JsonData();
            jd["type"] = "statistic";
            jd["goName"] = gameObject.name;
            jd["data"] = new JsonData();
            jd["data"]["s1"] = "Playpuzzle";
            jd["data"]["s2"] = selectThemeId.ToString();
            var json = jd.ToJson();

            Debug.Log("statistic--------" + json);
            NativeManager.callNativeFunc(json);
        }

        void OnClickPrompt(bool active)
        {
            if (active)
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("PTSounds", new string[] { "tip_on" }, SoundType.Operate, false, null);

                dropFrame.GetComponent<Image>().color = new Color(1, 1, 1, 0.6f);
            }
            else
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("PTSounds", new string[] { "tip_off" }, SoundType.Operate, false, null);

                dropFrame.GetComponent<Image>().color = new Color(1, 1, 1, 1f);
            }
        }

        IEnumerator CreateDrag(int count)
        {
            // Spawns one piece every 0.1 seconds; each starts at (230, -330) with zero scale and
            // grows and moves to its landing point over 0.5 seconds.
            for (int i = 0; i < count; i++)
            {
                UnityEngine.Random.Range(-100, 70);
                UnityEngine.Random.Range(-166, 305);
                int angle = UnityEngine.Random.Range(0, 60);

                var go = Instantiate(puzzleDrag.gameObject);
                dragList.Add(go);
                go.SetActive(true);
                var img = go.GetComponent<Image>();
                // Piece i takes the sprite of frame child i, which keeps its index matched to slot
                // i.
                img.sprite = dropFrame.transform.GetChild(i).gameObject.GetComponent<Image>().sprite;
                img.SetNativeSize();
                go.transform.SetParent(puzzleDrag.gameObject.transform.parent);
                go.transform.localPosition = new Vector3(230, -330, 0);
                go.transform.localEulerAngles = new Vector3(0, 0, angle);
                go.transform.localScale = new Vector3(0, 0, 0);

                var pd = go.GetComponent<PuzzleDrag>();

                Vector3 v3 = new Vector3();
                // Pieces 0 to 3 use fixed points; for piece 5 Random.Range(0, 4) returns 0 to 3
                // and picks one of them, and a random offset of up to 50 units is added to either.
                if (i < randList.Count)
                    v3 = randList[i];
                else
                {
                    int num = UnityEngine.Random.Range(0, 4);
                    v3 = randList[num];
                }
                var rand = UnityEngine.Random.insideUnitCircle * 50f;
                v3.x += rand.x;
                v3.y += rand.y;
                // The piece gets its index, landing point, scale and tilt of 0 to 59 degrees.
                pd.SetInfo(i, v3, GetPuzzleScale(count), new Vector3(0, 0, angle));
                go.transform.DOLocalMove(v3, 0.5f, false).SetEase(Ease.Linear);
                go.transform.DOScale(GetPuzzleScale(count), 0.5f).SetEase(Ease.Linear);
                yield return new WaitForSeconds(0.1f);

                UnitySingleton<SoundManager>.Instance.PlaySound("PTSounds", new string[] { "shuffle" }, SoundType.Operate, false, null);
            }
            // Slots go transparent only after all pieces are spawned, so the player must place
            // them from memory unless the prompt is on.
            SetPuzzleAplha(count, 0);
        }

        private Vector3 GetPuzzleScale(int num)
        {
            Vector3 scale = Vector3.zero;
            // Larger counts give larger pieces; any other count leaves the scale at zero.
            switch (num)
            {
                case 4:
                    scale = new Vector3(0.3f, 0.3f, 0.3f);
                    break;
                case 6:
                    scale = new Vector3(0.4f, 0.4f, 0.4f);
                    break;
                case 9:
                    scale = new Vector3(0.5f, 0.5f, 0.5f);
                    break;
                case 16:
                    scale = new Vector3(0.6f, 0.6f, 0.6f);
                    break;
            }
            return scale;

        }

        void SetPuzzleAplha(int puzzleCount, int alpha)
        {
            // Only the drop group whose name ends in the count stays active, and every slot in it
            // is set to the given alpha.
            for (int i = 0; i < dropList.Count; i++)
            {
                if (dropList[i].name.Substring(6) == puzzleCount.ToString())
                {
                    dropList[i].SetActive(true);
                    for (int j = 0; j < dropList[i].transform.childCount; j++)
                    {
                        var go = dropList[i].transform.GetChild(j).gameObject;
                        go.GetComponent<PuzzleDrop>().SetImageAlpha(alpha);
                    }
                }
                else
                {
                    dropList[i].SetActive(false);
                }
            }
        }

        void OnDropComplete()
        {
            // With 9 pieces the ninth call finishes the puzzle, restores the frame to opaque and
            // resets the counter.
            completeNum++;
            if (completeNum == defaultNum)
            {
                dropFrame.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                completeNum = 0;

                UnitySingleton<SoundManager>.Instance.PlaySound("PTSounds", new string[] { "pass" }, SoundType.Operate, false, null);

                UnitySingleton<PanelManager>.Instance.OpenPanel("End", (GameObject endObj) =>
                {
                    endObj.GetComponent<EndPanel>().OnNext = OnNext;
                });

                // Sends the same statistic message as OnClickGo, with "Endpuzzle" as s1.
                JsonData jd = new JsonData();
                jd["type"] = "statistic";
                jd["goName"] = gameObject.name;
                jd["data"] = new JsonData();
                jd["data"]["s1"] = "Endpuzzle";
                jd["data"]["s2"] = selectThemeId.ToString();
                var json = jd.ToJson();

                Debug.Log("statistic--------" + json);
                NativeManager.callNativeFunc(json);
            }
        }

        void ShowTagBtn(int index)
        {
            for (int i = 0; i < tagBtnList.Count; i++)
            {
                // The second child of each tag button is turned on only for the button whose name
                // ends in the shown count.
                if (tagBtnList[i].name.Substring(6) == index.ToString())
                {
                    tagBtnList[i].transform.GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    tagBtnList[i].transform.GetChild(1).gameObject.SetActive(false);
                }
            }
        }

        void OnNext()
        {
            // Leaves for the Scene panel when puzzle 2 is finished and isBuy is false.
            if(selectPuzzleIndex==2 && !isBuy)
            {
                UnitySingleton<PanelManager>.Instance.OpenPanel("Scene", (GameObject goPanel) =>
                {
                    goPanel.GetComponent<ScenePanel>().SetSceneId(selectSceneIndex);
                    Destroy(gameObject);
                });

            }
            else if ((selectSceneIndex == 1&& selectPuzzleIndex == 12)|| (selectSceneIndex == 4 && selectPuzzleIndex == 12)
                || (selectSceneIndex == 2 && selectPuzzleIndex == 10) || (selectSceneIndex == 3 && selectPuzzleIndex == 10))
            {
                UnitySingleton<PanelManager>.Instance.OpenPanel("Scene", (GameObject goPanel) =>
                {
                    goPanel.GetComponent<ScenePanel>().SetSceneId(selectSceneIndex);
                    Destroy(gameObject);
                });
            }
            else
            {
                // Otherwise the next puzzle is loaded with the same piece count and purchase flag.
                selectPuzzleIndex += 1;
                InitPuzzleSprite(selectSceneIndex, selectPuzzleIndex, defaultNum, isBuy);
            }
        }
    }
}
