/*
 * A single-screen word-guessing game in which the player types the answer to a picture puzzle
 * letter by letter into a row of boxes, with hints, rewarded ads and progress saving around it.
 * StartGame builds a shuffled puzzle order. ResetGame then closes the popups and calls LoadPuzzle,
 * which picks the puzzle, lays out the answer boxes in GenerateInputBox and reveals one letter
 * through UseHint. Typing goes through AddText and DeleteText, which move a shared cursor over
 * _indexKeys and _answerSlot, and each change ends in CheckAnswer. CheckAnswer awards points and
 * saves progress on a match, or plays the wrong-answer feedback once every box is filled. Ad
 * callbacks and EventManager events feed hint rewards back into the same state.
 */
using DG.Tweening;
using LitJson;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// Fills the static Instance in Awake, so other code reaches the most recently awakened copy of
/// this component.
/// </summary>
public class UI_GAME : MonoBehaviour
{
    public SkeletonAnimator _lontongSpine;
    public Text _tAnswer;
    public Text _tHint;
    public Text _tJumlahHint;
    public Text _tPertanyaan;
    public Text _tKeterangan;
    public Text _tPengirim;
    public Transform _inputContainer;
    public Transform _inputContainerHint;
    public Text _tstage;
    public GameObject _ShowAdsPopUp,_ShowUseCoinPopUp,_ShowAdsUnavailablePopUp,_ShowInsufficientCoin,_ShowExitInGamePopUp,_ShowReview,_ShowKirimTebakan;
    private const string _messageSS = "https://play.google.com/store/apps/details?id=com.sellelor.tebakgambarnggakjelas";
    public Animator _animWrong;
    public GameObject _buttons, _contentHeaders, _goRateUs, _goExitGame, _goOptionsGame;
    public Animator _hintAnimation;
    public Image _videoButton;
    public GameObject _videoHintHabisText;
    public GameObject _buttonSkip;
    public GameObject _keteranganBox;
    /// <summary>
    /// Exposed to the inspector. The coin path in UseCoinForHint checks and spends a fixed 5 hints
    /// rather than reading this value.
    /// </summary>
    public int _hintCost = 1;
    /// <summary>
    /// Countdown of skips left before ButtonSkip shows an interstitial. Awake replaces the
    /// inspector value with 3 or 4, because the integer Random.Range excludes its upper bound.
    /// </summary>
    public int _videoOnSkip = 3;
    public float _hintCoolDown = 30.0f;
    public int _keyIndex;
    /// <summary>
    /// One entry per non-space letter of the answer: 1 marks a letter revealed by a hint, 0 a
    /// letter the player must type. The typing and hint methods all index this array with the same
    /// positions as _answer after its spaces are removed.
    /// </summary>
    public int[] _indexKeys;
    public int[] _indexHintKeys;
    /// <summary>
    /// The letter currently held by each box, typed or revealed. CheckAnswer joins these entries in
    /// order and compares the result with _answer.
    /// </summary>
    public string[] _answerSlot;
    public int _keyIndexWithSpace;
    private string _answer = "KOPLAK";
    /// <summary>
    /// Counts correct answers in this session. ButtonLanjutaja opens the review popup only when the
    /// count is exactly 6.
    /// </summary>
    public int _kirimTebakan;
    public int _tebakanBener;

    /// <summary>
    /// Seconds left before the next idle gag animation. UpdateAksiLucu counts it down, so the first
    /// gag plays after about 60 seconds.
    /// </summary>
    public float _animRnd = 60;

    public Animator _lontongAnim;
    public Animator _videoAnim;
    public Animator _hintAnim;

    public TebakIconItem _iconItemPrefab;
    public InputTextClass _inputBoxPrefab;
    public List<InputTextClass> _inputBoxList;

    public InputTextClass _inputHintBoxPrefab;
    public List<InputTextClass> _inputHintBoxList;
    public Image _gambarTebakan;

    bool _isVideoReady = false;

    [HideInInspector] public int[] _keys;
    public int _useHint;
    public int _cursor;
    private bool _isCorrect =false;
    /// <summary>
    /// A permutation of puzzle indexes built by PopulatePuzzle. The saved position _pz selects an
    /// entry, so the saved position persists between sessions while the order is shuffled again on
    /// each StartGame.
    /// </summary>
    public int[] _puzzleSequence;

    private Color color;

    public static UI_GAME Instance;
    /// <summary>
    /// Creates both object pools before anything spawns boxes from them, since GenerateInputBox
    /// depends on these pools.
    /// </summary>
    private void Awake()
    {
        _videoHintHabisText.SetActive(false);
        _tAnswer.text = string.Empty;

        ObjectPoolExtensions.CreatePool(_inputBoxPrefab);
        ObjectPoolExtensions.CreatePool(_inputHintBoxPrefab);

        Instance = this;

        _videoOnSkip = UnityEngine.Random.Range(3, 5);
    }

    /// <summary>
    /// Reloads the saved hint count before showing it, so the labels follow the stored value rather
    /// than only in-memory changes. A count of zero or below is shown as 0.
    /// </summary>
    private void UpdateHintText()
    {
        SaveDataManager.LoadHint();
        if (GameController._hint > 0)
        {
            _tHint.text = GameController._hint + "";
            _tJumlahHint.text = "Bantuan : " + GameController._hint;
        }
        else
        {
            _tHint.text = "0";
            _tJumlahHint.text = "Bantuan : 0";
        }
    }

    /// <summary>
    /// Each subscription here has a matching removal in OnDisable, which keeps a disabled screen
    /// from reacting to scene, ad or currency events.
    /// </summary>
    private void OnEnable()
    {
        EventManager.onChangeGameSceneEvent += EventManager_onChangeGameSceneEvent;
        EventManager.onRewardCompleteEvent += EventManager_OnRewardCompleteEvent;
        EventManager.onAdmobVideoAdsFailed += EventManager_OnAdmobVideoAdsFailed;
        EventManager.onVideoAdsReadyToPlayEvent += EventManager_OnVideoAdsReadyToPlayEvent;
        EventManager.onUpdateUICurrencyEvent += UpdateHintText;

        _buttons.SetActive(true);
        _contentHeaders.SetActive(true);
        _goRateUs.SetActive(false);
        _goExitGame.SetActive(false);
    }

    private void OnDisable()
    {
        EventManager.onChangeGameSceneEvent -= EventManager_onChangeGameSceneEvent;
        EventManager.onRewardCompleteEvent -= EventManager_OnRewardCompleteEvent;
        EventManager.onAdmobVideoAdsFailed -= EventManager_OnAdmobVideoAdsFailed;
        EventManager.onVideoAdsReadyToPlayEvent -= EventManager_OnVideoAdsReadyToPlayEvent;
        EventManager.onUpdateUICurrencyEvent -= UpdateHintText;
    }

    void Start()
    {
        RandomCostume();
    }

    /// <summary>
    /// Must run before ResetGame can load a puzzle, because LoadPuzzle indexes _puzzleSequence,
    /// which is built only here.
    /// </summary>
    public void StartGame()
    {
        List<PuzzleTebakanClass> puzzleList = GameContentManager.Instance._items;
        _puzzleSequence = PopulatePuzzle(puzzleList.Count);
        ResetGame();
    }

    /// <summary>
    /// Integer Random.Range(0, 5) yields 0 to 4. The enum member's name is used as the Spine skin
    /// name, so the skeleton needs a skin for each of those five names.
    /// </summary>
    public void RandomCostume()
    {
        KOSTUM_TIPE randomKostum = (KOSTUM_TIPE)UnityEngine.Random.Range(0, 5);
        _lontongSpine.skeleton.SetSkin(randomKostum.ToString());
    }

    /// <summary>
    /// Builds a random permutation of 0..puzzleLength-1 by rejection sampling: each slot draws
    /// random indexes until one is not yet present. Slots start at 999999 so that an unfilled slot
    /// never matches a real index below that value. For a length of 3, draws 2, then 2 (rejected)
    /// and 0, then 1 give {2, 0, 1}. A length of 0 returns an empty array. Later slots need more
    /// retries, because fewer unused values remain.
    /// </summary>
    public int[] PopulatePuzzle(int puzzleLength)
    {
        int[] puzzle = new int[puzzleLength];

        for (int i = 0; i < puzzle.Length; i++)
        {
            puzzle[i] = 999999;
        }
        for (int i = 0; i < puzzle.Length; i++)
        {
            int rand = UnityEngine.Random.Range(0, puzzle.Length);
            bool dupStep = false;
            int dup = 0;

            while (dupStep == false)
            {
                dup = 0;
                for (int j = 0; j < puzzle.Length; j++)
                {
                    if (rand == puzzle[j])
                    {
                        dup++;
                    }
                }

                if (dup == 0)
                {
                    dupStep = true;
                }
                else
                {
                    rand = UnityEngine.Random.Range(0, puzzle.Length);
                }
            }

            puzzle[i] = rand;
        }

        return puzzle;
    }

    /// <summary>
    /// Moves on to the next puzzle after a correct answer. ResetGame runs first and the review
    /// prompt is checked afterwards, because ResetGame closes _ShowReview.
    /// </summary>
    public void ButtonLanjutaja()
    {
        ResetGame();
        AudioController.Play("sfxConfirm");

        if (_kirimTebakan == 6)
        {
            Debug.Log("Rate US=================");
            ShowReview();
        }
    }

    /// <summary>
    /// Treats the current puzzle as done. The saved position and the stage counter advance, and the
    /// skipped puzzle's played counter goes up in SavePuzzleDataSave, but no points or hints are
    /// given. Every few skips an interstitial ad is shown, and the countdown restarts at 4 or 5.
    /// </summary>
    public void ButtonSkip()
    {

        _isCorrect = true;
        _pz++;
        GameController._StageSelect++;
        SavePuzzleDataSave();

        AudioController.Play("sfxConfirm");
        _videoOnSkip--;
        if (_videoOnSkip <= 0)
        {
            _videoOnSkip = UnityEngine.Random.Range(4, 6);
            ShowInterstitialAds();
        }
        ResetGame();
    }

    /// <summary>
    /// _pz is the saved position within _puzzleSequence. _lpz is the puzzle index that position
    /// resolved to, which is used as the key suffix for the per-puzzle saved counters.
    /// </summary>
    public int _pz = 0;
    public int _lpz = 0;
    public int _puzzleFinishCount = 0;

    /// <summary>
    /// Clearing _benar here is what allows CheckAnswer to award the next puzzle. DOTween.Clear
    /// stops every running tween before the new boxes are laid out. The mode is set to RANDOM
    /// before LoadPuzzle reads it, so puzzles loaded through this method take the random-mode
    /// branch.
    /// </summary>
    public void ResetGame()
    {
        _benar = false;

        _ShowAdsPopUp.SetActive(false);
        _ShowUseCoinPopUp.SetActive(false);
        _ShowInsufficientCoin.SetActive(false);
        _ShowAdsUnavailablePopUp.SetActive(false);
        _ShowExitInGamePopUp.SetActive(false);
        _ShowReview.SetActive(false);
        _ShowKirimTebakan.SetActive(false);
        GameController._curGameMode = GAME_MODE.RANDOM;

        DOTween.Clear();
        _keteranganBox.SetActive(false);

        _lontongAnim.Play("lontongIdle", 0, 0);
        _useHint = 0;
        _cursor = 0;
        LoadPuzzle();
        UpdateHintText();
        CheckVideoAvailAble();
    }

    /// <summary>
    /// Shows exactly one of the in-game, rate-us or exit layouts. Any other scene value leaves the
    /// panels as they are.
    /// </summary>
    private void EventManager_onChangeGameSceneEvent(GAME_SCENE gameScene)
    {
        switch (gameScene)
        {
            case GAME_SCENE.SCENE_RATE_US:
                _buttons.SetActive(false);
                _contentHeaders.SetActive(false);
                _goRateUs.SetActive(true);
                _goExitGame.SetActive(false);
                break;
            case GAME_SCENE.SCENE_INGAME:
                _buttons.SetActive(true);
                _contentHeaders.SetActive(true);
                _goRateUs.SetActive(false);
                _goExitGame.SetActive(false);
                break;
            case GAME_SCENE.SCENE_EXIT:
                _buttons.SetActive(false);
                _contentHeaders.SetActive(false);
                _goRateUs.SetActive(false);
                _goExitGame.SetActive(true);
                break;
        }
    }

    public int loadPuzzleDataSave()
    {
        return PlayerPrefs.GetInt("PuzzlePlayed", 0);
    }

    public int loadPuzzleDataTutorialSave()
    {
        return PlayerPrefs.GetInt("PuzzleTutorialPlayed", 0);
    }

    /// <summary>
    /// Stores the sequence position, then increments a per-puzzle counter whose key ends with the
    /// puzzle index _lpz. For example, finishing puzzle 7 a second time sets "PuzzleAlreadyPlayed7"
    /// to 2. PlayerPrefs.Save writes both values to disk at once.
    /// </summary>
    public void SavePuzzleDataSave()
    {
        PlayerPrefs.SetInt("PuzzlePlayed", _pz);
        int _puzzleAlaredyFinish = PlayerPrefs.GetInt("PuzzleAlreadyPlayed" + _lpz, 0);
        _puzzleAlaredyFinish++;
        PlayerPrefs.SetInt("PuzzleAlreadyPlayed" + _lpz, _puzzleAlaredyFinish);
        PlayerPrefs.Save();
    }

    bool isQuit = false;
    /// <summary>
    /// Once set, this flag blocks BukaShop from opening the shop. Nothing in this class sets it
    /// back to false.
    /// </summary>
    public void MauKeluarGame()
    {
        isQuit = true;
        _buttonSkip.SetActive(false);
    }

    public void BukaShop()
    {
        AudioController.Play("sfxConfirm");

        if (!isQuit)
            GameController.Instance.UpdateScene(GAME_SCENE.SCENE_SHOP);
    }

    public void KeluarGame()
    {
        Application.Quit();
    }

    public void BackToStageSelection()
    {
        GameController.Instance.UpdateScene(GAME_SCENE.SCENE_STAGE_MENU);
    }

    /// <summary>
    /// Resolves which puzzle to show, sizes the per-letter arrays, fills the question texts, builds
    /// the boxes and reveals the starting letter. The saved position wraps to 0 once it reaches the
    /// puzzle count, so a finished run starts over from the beginning of the sequence.
    /// </summary>
    void LoadPuzzle()
    {
        int puzzleId = 0;
        _isCorrect = false;

        _tAnswer.text = string.Empty;
        List<PuzzleTebakanClass> _puzzleList = GameContentManager.Instance._items;

        _pz = loadPuzzleDataSave();
        _puzzleFinishCount = PlayerPrefs.GetInt("PuzzleFinished", 0);

        if (_pz >= _puzzleList.Count)
        {
            _pz = 0;
            PlayerPrefs.SetInt("PuzzlePlayed", _pz);
            PlayerPrefs.Save();
        }

        int random = _pz;
        if (_pz >= 2)
        {
            random = UnityEngine.Random.Range(0, _puzzleList.Count);
        }

        // The puzzle shown is the one at the saved position of the shuffled sequence, and that
        // index is also what SavePuzzleDataSave uses as _lpz.
        random = _puzzleSequence[_pz];
        _lpz = random;

        _buttonSkip.SetActive(true);
        // Story mode shows the selected puzzle id and a 1-based stage label. For example, chapter
        // 0 and stage 4 display "STAGE 1-5".
        if (GameController._curGameMode == GAME_MODE.STORY)
        {
            random = GameController._puzzleSelectId;
            _tstage.text = "STAGE " + (GameController._chapterSelect + 1) + "-" + (GameController._StageSelect + 1);
        }
        else
        {
            _tstage.text = "RANDOM MODE";
        }
            
        puzzleId = random;

        // _answer keeps its spaces at this point because GenerateInputBox needs them to break the
        // answer into words and rows. The three arrays are sized by the letter count without
        // spaces.
        _answer = _puzzleList[puzzleId]._answer.ToUpper();
        _indexKeys = new int[_puzzleList[puzzleId]._answer.Replace(" ", string.Empty).Length];
        _indexHintKeys = new int[_puzzleList[puzzleId]._answer.Replace(" ", string.Empty).Length];
        _answerSlot = new string[_puzzleList[puzzleId]._answer.Replace(" ", string.Empty).Length];

        string answerLetters = _puzzleList[puzzleId]._answer.Replace(" ", string.Empty);
        int letterIndex = answerLetters.Length - 2;
        bool keyNotSet = false;

        while (!keyNotSet && letterIndex > 0)
        {
            if (answerLetters.Substring(letterIndex - 1, 1) != " ")
            {
               
                keyNotSet = true;
            }
        }

        _tPertanyaan.text = _puzzleList[puzzleId]._question;
        _tKeterangan.text = _puzzleList[puzzleId]._keterangan;

        
        // Puzzles sent by "ADMIN" show no sender name, while any other sender is shown as written.
        if (_puzzleList[puzzleId]._pengirim == "ADMIN")
            _tPengirim.text = "";
        else
            _tPengirim.text = "" + _puzzleList[puzzleId]._pengirim;

        GenerateInputBox();
        // Reveals the letter at position _type - 1, or the next unrevealed letter after it. For a
        // type of 1, the first letter starts revealed.
        UseHint(_puzzleList[puzzleId]._type - 1);
    }

    /// <summary>
    /// Returns every box under both containers to its pool, then starts new lists so that stale
    /// references cannot be reached by index.
    /// </summary>
    void ClearInputContainer()
    {
        for (int i = 0; i < _inputContainer.childCount; i++)
        {
            _inputContainer.GetChild(i).Recycle();
        }

        for (int i = 0; i < _inputContainerHint.childCount; i++)
        {
            _inputContainerHint.GetChild(i).Recycle();
        }

        _inputBoxList = new List<InputTextClass>();
        _inputHintBoxList = new List<InputTextClass>();
    }

    /// <summary>
    /// Lays out one answer box per letter, plus a matching hint box at the same position in the
    /// hint container. Words are packed into rows of roughly 15 letters, and the whole container is
    /// then scaled down for long answers. Boxes are created only for non-space characters and in
    /// reading order, so _inputBoxList[i] matches letter i of the answer with its spaces removed.
    /// </summary>
    void GenerateInputBox()
    {
        ClearInputContainer();

        Vector3 sq = _inputContainer.localScale;
        sq.x = 1f;
        sq.y = 1f;
        sq.z = 1f;
        _inputContainer.localScale = sq;

        // Row plan as a list of word indexes, where 99 marks the start of a new row and 88 marks
        // the end of the plan. For "KUCING MAKAN IKAN GORENG" the running letter totals are 6, 11,
        // 15 and 21. Only 21 passes the target of 15, so the plan is 0, 1, 2, 99, 3, 88 and the
        // target becomes 30.
        List<int> splitIndex = new List<int>();

        string[] _charSplit = { " " };
        string[] _splitWord = _answer.Split(_charSplit, StringSplitOptions.None);

        int _fullLength = _answer.Length;

        int _matchTarget = 15;
        int _matchNum = 0;


        for (int i = 0; i < _splitWord.Length; i++)
        {
            _matchNum += _splitWord[i].Length;
            if (_matchNum > _matchTarget)
            {
                _matchTarget += 15;
                splitIndex.Add(99);
                splitIndex.Add(i);
            }
            else
            {
                splitIndex.Add(i);
            }
        }
        splitIndex.Add(88);


        float _increaseBoxAnswer = -4;
        float _incrDown = -0;

        List<string> filterWord = new List<string>();
        List<float> wordLength = new List<float>();

        string pushWord = string.Empty;

        // Converts the plan into row strings, each word followed by one space. The example becomes
        // "KUCING MAKAN IKAN " and "GORENG ".
        for (int i = 0; i < splitIndex.Count; i++)
        {
            if (splitIndex[i] < 88)//88 == new row and end row 
            {
                pushWord = pushWord + _splitWord[splitIndex[i]] + " ";
            }
            else if (splitIndex[i] == 99) //99 == new row / capai maximum huruf (15)
            {
                filterWord.Add(pushWord);
                pushWord = string.Empty;
            }
            else if (splitIndex[i] == 88) //88 == new row and end row 
            {
                filterWord.Add(pushWord);
                pushWord = string.Empty;
            }

        }

        float _spacing2 = 80;


        for (int i = 0; i < filterWord.Count; i++)
        {
            // Centres each row: the first box sits half the row's width to the left of the origin.
            // For the 18-character first row, this gives -(17 × 80 / 2) + 0.225 = -679.775.
            _increaseBoxAnswer = (filterWord[i].Length - 1) * _spacing2 / 2 * -1 +0.225f;

            // Stops before the trailing space of each row. A space inside a row advances the x
            // position by one box width without creating a box, which leaves a visible gap between
            // words.
            for (int j = 0; j < filterWord[i].Length - 1; j++)
            {
                if (filterWord[i].Substring(j, 1) != " ")
                {
                    GameObject obj = _inputBoxPrefab.Spawn().gameObject;

                    obj.transform.SetParent(_inputContainer);
                    obj.transform.localPosition = new Vector3(_increaseBoxAnswer, _incrDown, -0.1f);
                    obj.transform.localScale = Vector3.one;

                    GameObject objHint = _inputHintBoxPrefab.Spawn().gameObject;

                    objHint.transform.SetParent(_inputContainerHint);
                    objHint.transform.localPosition = new Vector3(_increaseBoxAnswer, _incrDown, -0.1f);
                    objHint.transform.localScale = Vector3.one;

                    InputTextClass _input = obj.GetComponent<InputTextClass>();
                    _input.SetText(string.Empty, false);

                    InputTextClass _inputHint = objHint.GetComponent<InputTextClass>();
                    _inputHint.SetText(string.Empty, false);

                    _inputBoxList.Add(_input);
                    _inputHintBoxList.Add(_inputHint);

                    _increaseBoxAnswer += _spacing2;
                }
                else
                {
                    _increaseBoxAnswer += (_spacing2);
                }
            }
            // Each new row is placed 100.8 units below the previous one.
            _incrDown -= 100.8f;
        }

        // From here on, _answer has no spaces, so its character positions line up with _indexKeys,
        // _answerSlot and the box lists.
        _answer = _answer.Replace(" ", string.Empty);
        sq = _inputContainer.localScale;
        // The scale uses the length including spaces: more than 6 characters gives 0.53 and more
        // than 13 gives 0.4. The example answer is 24 characters long, so its boxes use 0.4.
        if (_fullLength > 6)
        {
            sq.x = 0.53f;
            sq.y = 0.53f;
            sq.z = 0.53f;
        }
        else
        {
            sq.x = 1f;
            sq.y = 1f;
            sq.z = 1f;
        }
        if (_fullLength > 13)
        {
            sq.x = 0.4f;
            sq.y = 0.4f;
            sq.z = 0.4f;
        }
        _inputContainer.localScale = _inputContainerHint.localScale = sq;
        RefreshText();
    }

    /// <summary>
    /// Rewards a correct answer with 3 hints and increments the lifetime solved count
    /// "PuzzleFinished". The achievement check runs only when the Google Play service controller
    /// exists.
    /// </summary>
    void SetCorrectAnimation()
    {
        Debug.Log("Benar");

        GameController.AddHint(3);

        UpdateHintText();
        CheckVideoAvailAble();

        _lontongAnim.Play("LontongBenar", 0, 0);
        AudioController.Play("sfxCorrect");
        AudioController.Play("sfxApplause");
        _puzzleFinishCount++;
        PlayerPrefs.SetInt("PuzzleFinished", _puzzleFinishCount);
        PlayerPrefs.Save();

        _isCorrect = true;

        _kirimTebakan++;

        if (GooglePlayServiceController.Instance != null)
        {
            GooglePlayServiceController.Instance.CheckAchievement();
        }
    }

    public void HideRateUs()
    {
    }

    #region keyboard
    public void KeyDown(string keyString)
    {
        AddText(keyString);
        AudioController.Play("sfxKeyDown");
    }

    public void KeyDownDelete()
    {
        DeleteText();
        AudioController.Play("sfxKeyDown");
    }
    #endregion

    /// <summary>
    /// Writes every hint-revealed letter into its answer box. It does nothing once the puzzle is
    /// solved.
    /// </summary>
    void RefreshText()
    {
        if (_isCorrect)
            return;


        if (_cursor < _answer.Length)
        {
            for (int i = 0; i < _indexKeys.Length; i++)
            {
                if (_indexKeys[i] == 1)
                {
                    _inputBoxList[i].SetText(_answer.Substring(i, 1), true);
                }
            }
        }
    }

    /// <summary>
    /// Places one typed letter. Revealed cells at the cursor are first filled and skipped by
    /// CheckTextForward, and the letter then goes into the first unrevealed cell. Another forward
    /// pass after it skips any revealed cells that follow. Nothing happens once the cursor has
    /// passed the last letter.
    /// </summary>
    void AddText(string text)
    {
        if (_isCorrect)
            return;

        if (_cursor < _answer.Length)
        {
            CheckTextForward();

            _tAnswer.text = _tAnswer.text + text;
            _inputBoxList[_cursor].SetText(text, false);

            _answerSlot[_cursor] = text;

            _cursor++;

            CheckVideoAvailAble();
            CheckAnswer();

            CheckTextForward();

            // Skips any revealed cells that are still at the cursor when it sits on the
            // second-to-last letter. Each forward pass that moves the cursor also runs
            // CheckAnswer.
            if (_cursor == _answer.Length - 1)
            {
                CheckTextForward();
            }
        }
    }

    /// <summary>
    /// Advances the cursor over a run of revealed cells, appending their letters to _tAnswer and
    /// _answerSlot, until it reaches an unrevealed cell or the end. It then runs CheckAnswer,
    /// because the revealed letters may complete the answer without another key press.
    /// </summary>
    void CheckTextForward()
    {
        if ((_cursor < _indexKeys.Length) && _indexKeys[_cursor] >= 1)
        {
            bool keyNotSet = false;
            while (!keyNotSet)
            {
                if (_indexKeys[_cursor] >= 1)
                {
                    _tAnswer.text = _tAnswer.text + _answer.Substring(_cursor, 1);
                    _inputBoxList[_cursor].SetText(_answer.Substring(_cursor, 1), true);
                    _answerSlot[_cursor] = _answer.Substring(_cursor, 1);
                }
                _cursor++;

                if (_cursor >= _indexKeys.Length)
                    keyNotSet = true;
                else if (_indexKeys[_cursor] == 0)
                    keyNotSet = true;

            }
            CheckAnswer();
        }
    }

    /// <summary>
    /// Called by DeleteText when the cell just cleared is a revealed one. It restores that cell and
    /// keeps walking left over revealed cells. At the first unrevealed cell it clears that cell and
    /// cuts _tAnswer to the cursor. For "BOLA" with O revealed and "BOL" entered, a second delete
    /// clears O, restores it, steps back to B and clears it, leaving the cursor at 0.
    /// </summary>
    void CheckTextBackward()
    {

        if (_indexKeys[_cursor] == 1)
        {
            bool _KeyNotSet = false;
            while (!_KeyNotSet)
            {
                if (_indexKeys[_cursor] >= 1)
                {
                    _inputBoxList[_cursor].SetText(_answer.Substring(_cursor, 1), true);
                    _answerSlot[_cursor] = _answer.Substring(_cursor, 1);
                }
                _cursor--;

                if (_cursor < 0)
                {
                    _cursor = 0;
                    _KeyNotSet = true;
                }
                else if (_indexKeys[_cursor] == 0)
                {
                    _tAnswer.text = _tAnswer.text.Substring(0, _cursor).ToUpper();
                    _inputBoxList[_cursor].SetText(string.Empty, false);
                    _answerSlot[_cursor] = string.Empty;

                    _KeyNotSet = true;

                }
            }
        }
    }

    /// <summary>
    /// Empties every box and slot and returns the cursor to the start. Revealed flags in _indexKeys
    /// are left as they are.
    /// </summary>
    void ClearText()
    {
        _cursor = 0;
        _tAnswer.text = string.Empty;

        for (int i = 0; i < _inputBoxList.Count; i++)
        {
            _inputBoxList[i].SetText(string.Empty, false);
            _answerSlot[i] = string.Empty;
        }
    }

    /// <summary>
    /// Changes only the answer label. The boxes and slots are not filled here.
    /// </summary>
    void InstantPuzzle()
    {
        _tAnswer.text = _answer;
    }

    void RequestHint()
    {
        ShowRewardedAd();
    }
    private void EventManager_OnVideoAdsReadyToPlayEvent()
    {
        CheckVideoAvailAble();
    }

    /// <summary>
    /// Syncs the video-hint button with the rewarded ad's readiness. It runs after every key press
    /// and reward, so the button tracks the ad state.
    /// </summary>
    void CheckVideoAvailAble()
    {
        if (AdMobController.Instance.isRewardedAdsReady())
        {
            _isVideoReady = true;
            _videoAnim.Play("videoButtonAvailable");
            _videoHintHabisText.SetActive(false);

            if (ColorUtility.TryParseHtmlString("#215DBDFF", out color))
            {
            }
        }
        else
        {
            _isVideoReady = false;
            _videoAnim.Play("videoButtonIdle");
            _videoHintHabisText.SetActive(true); 
        }
        return;
    }

    /// <summary>
    /// A completed rewarded ad reported through EventManager adds 5 hints and then refreshes the
    /// labels and the video button.
    /// </summary>
    private void EventManager_OnRewardCompleteEvent()
    {
        _videoAnim.Play("videoButtonIdle");
        _hintAnimation.Play("AnimasiTambahBantuan", 0, 0);
        GameController.AddHint(5);
        UpdateHintText();
        CheckVideoAvailAble();
    }

    private void EventManager_OnAdmobVideoAdsFailed()
    {
    }

    /// <summary>
    /// Only a finished ad pays out. Failed and skipped results do nothing, so the popup stays open.
    /// </summary>
    public void VideoAdsCoinComplete(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                break;
            case ShowResult.Finished:
                Debug.Log("Video Ads Coin Complete");
                StartCoroutine(yieldVideoAdsCoinComplete());
                break;
            case ShowResult.Skipped:
                break;
        }
    }

    /// <summary>
    /// The reward is delayed by three end-of-frame waits after the ad callback. It then adds 10
    /// hints and closes the insufficient-coin popup.
    /// </summary>
    IEnumerator yieldVideoAdsCoinComplete()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        _hintAnimation.Play("AnimasiTambahBantuan", 0, 0);
        AudioController.Play("sfxHint");
        GameController.AddHint(10);
        UpdateHintText();
        CheckVideoAvailAble();

        _ShowInsufficientCoin.SetActive(false);
    }


    public void VideoAdsComplete(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                break;
            case ShowResult.Finished:
                Debug.Log("Video Ads Complete");
                StartCoroutine(yieldVideoAdsCompleted());
                break;
            case ShowResult.Skipped:
                break;
        }
    }

    /// <summary>
    /// After the same three-frame delay, a finished hint ad reveals one random letter through
    /// UseHint(9999) instead of adding to the hint count.
    /// </summary>
    IEnumerator yieldVideoAdsCompleted()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        _videoAnim.Play("videoButtonIdle");
        UseHint(9999);
        UpdateHintText();
        CheckVideoAvailAble();

        _ShowAdsPopUp.SetActive(false);
    }

    /// <summary>
    /// Shows an ad with an empty callback, so no reward follows whatever the result.
    /// </summary>
    public void ShowInterstitialAds()
    {
        AdMobController.Instance.ShowVideoAds(result => { });
    }

    /// <summary>
    /// Pays out through VideoAdsComplete, which reveals a letter. ShowCoinRewardedAd below pays out
    /// through VideoAdsCoinComplete, which adds 10 hints. When no ad is ready, both methods set the
    /// button to idle and show the out-of-videos text.
    /// </summary>
    public void ShowRewardedAd()
    {
        if (AdMobController.Instance.isRewardedAdsReady())
        {
            _isVideoReady = false;
            _videoAnim.Play("videoButtonIdle");
            
            AudioController.Play("sfxConfirm");
            Debug.Log("Show Ads");
            AdMobController.Instance.ShowRewardedAds(VideoAdsComplete);
        }
        else
        {
            _isVideoReady = false;
            _videoAnim.Play("videoButtonIdle");
            _videoHintHabisText.SetActive(true);
        }
    }

    public void ShowCoinRewardedAd()
    {
        if (AdMobController.Instance.isRewardedAdsReady())
        {
            _isVideoReady = false;
            _videoAnim.Play("videoButtonIdle");
            
            AudioController.Play("sfxConfirm");
            Debug.Log("Show Ads");
            AdMobController.Instance.ShowRewardedAds(VideoAdsCoinComplete);
        }
        else
        {
            _isVideoReady = false;
            _videoAnim.Play("videoButtonIdle");
            _videoHintHabisText.SetActive(true);
        }
    }

    public void AddNewHint(int value)
    {
        GameController.AddHint(value);
        UpdateHintText();
    }

    /// <summary>
    /// Reveals one letter. The default 9999 starts at a random cell, while a smaller value is used
    /// directly as the starting cell and must lie within the answer. Already revealed cells are
    /// skipped forward with wrap-around. Because the probe counter rises on every pass, the loop
    /// ends after at most one pass per letter, and when that limit is reached the label shows the
    /// whole answer.
    /// </summary>
    public void UseHint(int hintKey = 9999)
    {
        int _rand = UnityEngine.Random.Range(0, _indexKeys.Length);
        if (hintKey < 9999)
        {
            _rand = hintKey;
        }
        int _hint = 0;
        bool keyNotSet = false;

        AudioController.Play("sfxHint");
        while (!keyNotSet)
        {
            if (_indexKeys[_rand] != 1)
            {
                _indexKeys[_rand] = 1;
                _answerSlot[_rand] = _answer.Substring(_rand, 1);
                keyNotSet = true;
            }
            else
            {
                _rand++;
                if (_rand >= _indexKeys.Length)
                    _rand = 0;
            }


            _hint++;
            if (_hint >= _indexKeys.Length)
            {
                keyNotSet = true;
                _tAnswer.text = _answer;
            }
        }

        // The revealed letter goes into the hint overlay boxes, not the answer boxes. CheckAnswer
        // then runs because _answerSlot has changed.
        FillTextWithKeys();
        _useHint++;

        CheckAnswer();
    }

    /// <summary>
    /// Draws every revealed letter into the hint-box layer. Indexes past the end of _answer are
    /// skipped.
    /// </summary>
    void FillTextWithKeys()
    {
        for (int i = 0; i < _indexKeys.Length; i++)
        {
            if (_indexKeys[i] == 1)
            {
                if (i >= _answer.Length) continue;
                _inputHintBoxList[i].SetText(_answer.Substring(i, 1), true);
            }

        }
    }

    /// <summary>
    /// Spends one stored hint, saves the hint count and broadcasts the currency change. With no
    /// hints left it asks for a rewarded ad through RequestHint instead.
    /// </summary>
    public void UseHintxx()
    {
        if (_isCorrect)
            return;

        if (GameController._hint > 0)
        {
            GameController._hint -= 1;
            AudioController.Play("sfxConfirm");
            SaveDataManager.SaveHint();
            UpdateHintText();
            EventManager.UpdateUICurrencyMethod();

            bool keyNotSet = false;

            int _rand = 0;
            while (!keyNotSet)
            {
                _rand = UnityEngine.Random.Range(0, _keys.Length);
                if (_keys[_rand] != 0)
                {
                    _keys[_rand] = 1;
                    keyNotSet = true;
                }
            }

            if (_useHint == _keyIndex - 1)
            {
                if (_keyIndex != _answer.Length)
                {
                    _useHint++;
                }
            }
            if (_keyIndex == _answer.Length)
            {
                if (_useHint == _keyIndex - 2)
                {
                    _useHint++;
                }
            }

            _useHint++;
            ClearText();
            if (_useHint == _answer.Length)
            {
                InstantPuzzle();
            }
            else
            {
                for (int i = 0; i < _useHint; i++)
                {
                    _inputBoxList[i].SetText(_answer.Substring(i, 1), false);
                    _cursor++;
                }

                _inputBoxList[_keyIndex - 1].SetText(_answer.Substring(_keyIndex - 1, 1), false);
                _tAnswer.text = _answer.Substring(0, _useHint);
            }

            CheckAnswer();
        }
        else
        {
            RequestHint();
        }
    }

    /// <summary>
    /// Story mode returns to the stage menu and any other mode returns to the title screen.
    /// </summary>
    public void ButtonBackToStageMenu()
    {
        AudioController.Play("sfxCancel");

        if (GameController._curGameMode == GAME_MODE.STORY)
            GameController.Instance.UpdateScene(GAME_SCENE.SCENE_STAGE_MENU);
        else
            GameController.Instance.UpdateScene(GAME_SCENE.SCENE_TITLE);
    }

    /// <summary>
    /// Removes the letter left of the cursor and clears its slot. When that cell turns out to be a
    /// revealed letter, CheckTextBackward restores it and keeps deleting back to the last typed
    /// letter. With the cursor at 0 and text still in the label, the label is cut to empty and the
    /// cursor stays at 0.
    /// </summary>
    void DeleteText()
    {
        if (_isCorrect)
            return;


        if (_tAnswer.text.Length > 0)
        {
            
            if (_cursor <= 0)
            {
                _tAnswer.text = _tAnswer.text.Substring(0, _cursor).ToUpper();
                return;
            }

            _cursor--;

            _inputBoxList[_cursor].SetText(string.Empty, false);
            _tAnswer.text = _tAnswer.text.Substring(0, _cursor).ToUpper();
            _answerSlot[_cursor] = string.Empty;


            if((_cursor - 1) >= 0)
            {
                CheckTextBackward();
            }
            
            

            if (_cursor <= 0)
                _cursor = 0;
        }
    }

    private bool _benar = false;

    /// <summary>
    /// Joins the slots and compares them with the spaceless upper-case _answer using ordinary
    /// string equality, so typed letters must be upper case to match. The _benar flag lets the
    /// success branch run only once per puzzle, until ResetGame clears it. The wrong-answer
    /// feedback plays only when the cursor has reached the end.
    /// </summary>
    void CheckAnswer()
    {
        string _compareString = string.Empty;
        for (int i = 0; i < _answerSlot.Length; i++)
            _compareString += _answerSlot[i];

        _compareString.Trim();
        if (_compareString == _answer && _benar == false)
        {
            _benar = true;
            GameController.Instance.RequestBanner();
            GameController.Instance.RequestInterstitial();
            SetCorrectAnimation();
            _isCorrect = true;

            _keteranganBox.SetActive(true);
            bool isChapterComplete = false;
            int _puzzleSolvedCounter = 0;
            int _curChapter = GameController._chapterSelect;
            // In story mode the puzzle is saved as complete, and the chapter counts as complete
            // once 25 or more of its items have _puzzlePlayed above 0. The puzzle gives 10 points
            // while its _puzzlePlayed is still 0 or less, and 1 point otherwise.
            if (GameController._curGameMode == GAME_MODE.STORY)
            {
                SaveDataManager.Instance.SavePuzzleComplete(GameController._puzzleSelectId);
                for (int i = 0; i < GameContentManager.Instance._items.Count; i++)
                {
                    if (GameContentManager.Instance._items[i]._chapterId == _curChapter)
                        if (GameContentManager.Instance._items[i]._puzzlePlayed > 0)
                        {
                            _puzzleSolvedCounter++;
                            Debug.Log(_curChapter + "-" + GameController._StageSelect + " finish ? " + GameContentManager.Instance._items[i]._puzzlePlayed);
                        }
                }

                if (_puzzleSolvedCounter >= 25)
                {
                    isChapterComplete = true;
                }

                

                if (GameContentManager.Instance._items[GameController._puzzleSelectId]._puzzlePlayed <= 0)
                {
                    GameController.AddPoint(10);
                }
                else
                {
                    GameController.AddPoint(1);
                }

                Debug.Log("isChapterComplete " + GameContentManager.Instance._chapterItems[_curChapter]._complete);
                
            }
            else
            {
                GameController.AddPoint(1);
            }

            SaveDataManager.Instance.SavePuzzlePlayer(_lpz);
            // The chapter bonus is paid only while the chapter's _complete flag is 0, and
            // SaveChapterProgress runs right after it.
            if (( isChapterComplete) && ( GameContentManager.Instance._chapterItems[_curChapter]._complete == 0))
            {
                GameController.AddPoint(GameContentManager.Instance._chapterItems[_curChapter]._completeBonus);
                SaveDataManager.Instance.SaveChapterProgress(_curChapter);
            }

            // Advances the sequence position, stage and puzzle id together, then saves. The next
            // LoadPuzzle therefore reads the following entry of _puzzleSequence.
            _pz++;
            GameController._StageSelect++;
            GameController._puzzleSelectId++;
            SavePuzzleDataSave();
        }
        else if (_cursor >= _answer.Length && _benar == false)
        {
            Debug.Log("Benar");
            GC.Collect();
            _lontongAnim.Play("LontongSalah", 0, 0);
            AudioController.Play("sfxWrong");
            _animWrong.Play("WrongAnswer");
        }
    }

    /// <summary>
    /// Leads to UpdateProgress, which can switch scenes.
    /// </summary>
    public void OnGoalAnimationComplete()
    {
        UpdateProgress();
    }

    /// <summary>
    /// Each time the countdown runs out it restarts at a whole number of seconds from 20 to 119.
    /// The animator then gets a random gag index of 0 or 1 and the trigger that plays it.
    /// </summary>
    public void UpdateAksiLucu()
    {
        _animRnd -= Time.deltaTime;
        if (_animRnd <= 0)
        {
            _animRnd = UnityEngine.Random.Range(20, 120);
            _lontongSpine.GetComponent<Animator>().SetInteger("aksiLucu", UnityEngine.Random.Range(0, 2));
            _lontongSpine.GetComponent<Animator>().SetTrigger("triggerAksi");
        }
    }

    /// <summary>
    /// The back key closes every popup and the shop screen when any of them is open. Only when none
    /// is open does it show the exit dialog, so a single press never does both.
    /// </summary>
    public void UpdateEscape()
    {
        bool popUpOpen =
         _ShowAdsPopUp.activeInHierarchy
             || _ShowUseCoinPopUp.activeInHierarchy
             || _ShowAdsUnavailablePopUp.activeInHierarchy
             || _ShowInsufficientCoin.activeInHierarchy
                || _ShowExitInGamePopUp.activeInHierarchy
                    || _ShowReview.activeInHierarchy
                        || _ShowKirimTebakan.activeInHierarchy
                            || UIGameManager.Instance._UIShopScreen.activeInHierarchy;
        if (popUpOpen)
        {
            _ShowAdsPopUp.SetActive(false);
            _ShowUseCoinPopUp.SetActive(false);
            _ShowAdsUnavailablePopUp.SetActive(false);
            _ShowInsufficientCoin.SetActive(false);
            _ShowExitInGamePopUp.SetActive(false);
            _ShowReview.SetActive(false);
            _ShowKirimTebakan.SetActive(false);
            UIGameManager.Instance._UIShopScreen.SetActive(false);

            AudioController.Play("sfxCancel");
        }
        else
        {
            ShowExitDialog();
        }
    }

    void Update()
    {
        UpdateAksiLucu();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UpdateEscape();
        }
    }

    public void ShowDialogAds()
    {
        if (AdMobController.Instance.isRewardedAdsReady())
        {
            AudioController.Play("sfxPopUp");
            _ShowAdsPopUp.SetActive(true);

        }
        else
        {
            _ShowAdsUnavailablePopUp.SetActive(true);
        }
    }

    public void HideDialogAds()
    {
        AudioController.Play("sfxCancel");
        _ShowAdsPopUp.SetActive(false);
        _ShowAdsUnavailablePopUp.SetActive(false);
    }

    /// <summary>
    /// Opening this popup has no cost. The hints are spent only in UseCoinForHint.
    /// </summary>
    public void ShowDialogUseCoinForHint()
    {
        AudioController.Play("sfxPopUp");
        _ShowUseCoinPopUp.SetActive(true);
    }

    public void HideDialogUseCoinForHint()
    {
        AudioController.Play("sfxCancel");
        _ShowUseCoinPopUp.SetActive(false);
        _ShowInsufficientCoin.SetActive(false);
    }

    /// <summary>
    /// Requires at least 5 stored hints. It deducts them, saves, and reveals a random letter.
    /// Otherwise it shows the insufficient-coin popup and keeps the current popup open.
    /// </summary>
    public void UseCoinForHint()
    {
        if (GameController._hint >= 5)
        {
            GameController.AddHint(-5);
            AudioController.Play("sfxConfirm");
            SaveDataManager.SaveHint();
            UseHint();
            CheckAnswer();
            _ShowUseCoinPopUp.SetActive(false);
            _ShowInsufficientCoin.SetActive(false);
        }
        else
        {
            _ShowInsufficientCoin.SetActive(true);
            AudioController.Play("sfxCancel");
        }

    }

    /// <summary>
    /// Closes every in-game popup before showing the shop, so the shop is the only overlay open.
    /// </summary>
    public void OpenShop()
    {
        AudioController.Play("sfxPopUp");
        _ShowAdsPopUp.SetActive(false);
        _ShowUseCoinPopUp.SetActive(false);
        _ShowInsufficientCoin.SetActive(false);
        _ShowAdsUnavailablePopUp.SetActive(false);
        _ShowExitInGamePopUp.SetActive(false);
        _ShowReview.SetActive(false);
        _ShowKirimTebakan.SetActive(false);
        UIGameManager.Instance._UIShopScreen.SetActive(true);
    }

    public void HideShop()
    {
        AudioController.Play("sfxCancel");
        UIGameManager.Instance._UIShopScreen.SetActive(false);
    }

    public void ShowReview()
    {
        AudioController.Play("sfxPopUp");
        _ShowReview.SetActive(true);
    }

    public void HideReview()
    {
        AudioController.Play("sfxCancel");
        _ShowReview.SetActive(false);
    }

    public void ShowSendTebakan()
    {
        AudioController.Play("sfxPopUp");
        _ShowKirimTebakan.SetActive(true);
    }

    public void HideKirimTebakan()
    {
        AudioController.Play("sfxCancel");
        _ShowKirimTebakan.SetActive(false);
    }

    public void ShowExitDialog()
    {
        AudioController.Play("sfxPopUp");
        _ShowExitInGamePopUp.SetActive(true);
    }

    public void HideExitDialog()
    {
        AudioController.Play("sfxCancel");
        _ShowExitInGamePopUp.SetActive(false);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Finds the item whose _id and _chapterId match the current stage and chapter, then marks it
    /// unlocked and complete. When the next item in the list belongs to the same chapter, that item
    /// is unlocked and play continues with the next stage. When the next item starts a new chapter,
    /// or there is no next item, progress is saved and the stage menu opens. Only the first
    /// matching item is handled.
    /// </summary>
    void UpdateProgress()
    {
        List<PuzzleTebakanClass> _puzzleList = GameContentManager.Instance._items;
        int curChapter = GameController._chapterSelect;
        int curStage = GameController._StageSelect;
        for (int i = 0; i < _puzzleList.Count; i++)
        {
            if (_puzzleList[i]._id == curStage && _puzzleList[i]._chapterId == curChapter)
            {
                GameContentManager.Instance._items[i]._unlocked = 1;
                GameContentManager.Instance._items[i]._complete = 1;
                if ((i + 1) >= _puzzleList.Count)
                {
                    SaveDataManager.Instance.SaveDataProgression();
                    GameController.Instance.UpdateScene(GAME_SCENE.SCENE_STAGE_MENU);
                    return;
                }
                if (_puzzleList[i + 1]._chapterId == curChapter)
                {
                    GameContentManager.Instance._items[i + 1]._unlocked = 1;
                    SaveDataManager.SaveHint();
                    UpdateHintText();
                    SaveDataManager.Instance.SaveDataProgression();

                    GameController._StageSelect = curStage + 1;
                    GameController.Instance.UpdateScene(GAME_SCENE.SCENE_INGAME);
                    
                }
                else
                {
                    SaveDataManager.Instance.SaveDataProgression();
                    GameController.Instance.UpdateScene(GAME_SCENE.SCENE_STAGE_MENU);
                }
                
                break;
            }
        }


    }
}
