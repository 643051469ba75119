/*
 * Builds the puzzle and chapter lists from JSON when the component wakes and exposes them through
 * the static Instance. Puzzle text comes from AssetBundleJSONLoader.QuizData when the loader scene
 * set it, and otherwise from Resources "Database/ttsLontongData". Chapter data always comes from
 * Resources "Database/ChapterData". Start then loads saved progression and starts the game UI, in
 * that order, after both lists exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Only the id, chapter, answer, question, type, description and sender fields are read from JSON;
/// the stage, unlock, completion, word and availability fields keep their constructor defaults for
/// other code to set.
/// </summary>
[Serializable]
public class PuzzleTebakanClass
{
    public int _id;
    public int _stageId;
    public int _chapterId;
    public string _keterangan;
    public string _answer;

    public string _question;
    public int _type;
    public string _pengirim;
    public int _unlocked;
    public int _complete;
    public string _kataAtas;
    public string _kataBawah;
    public int _available;
    public int _puzzlePlayed;

    public PuzzleTebakanClass(int id)
    {
        _id = id;
        _stageId = 0;
        _chapterId = 0;
        _answer = string.Empty;
        _keterangan = string.Empty;
        _question = string.Empty;
        _type = 0;
        _unlocked = 0;
        _complete = 0;
        _kataAtas = string.Empty;
        _kataBawah = string.Empty;
        _available = 0;
    }
}

/// <summary>
/// Only the id, chapter, cost, weight and both bonus fields are read from JSON; the unlock and
/// completion state is left for other code to set.
/// </summary>
[Serializable]
public class ChapterDataClass
{
    public int _id;
    public int _chapter;
    public int _cost;
    public int _weight;
    public int _completeBonus;
    public int _totalBonus;
    public int _unlocked;
    public int _complete;

    public ChapterDataClass(int id)
    {
        _id = id;
        _chapter = 0;
        _cost = 0;
        _weight = 0;
        _completeBonus = 0;
        _totalBonus = 0;
        _complete = 0;
    }
}

public class GameContentManager : MonoBehaviour
{
    public List<PuzzleTebakanClass> _items;
    public List<ChapterDataClass> _chapterItems;

    public static GameContentManager Instance;

    private void Awake()
    {
        Instance = this;
        LoadPuzzles();
    }

    void LoadPuzzles()
    {
        TextAsset quizDataAsset;
        // QuizData is null only when the loader scene has not run in this session; once it has
        // run, it holds at least the loader's default text.
        if (AssetBundleJSONLoader.QuizData != null)
        {
            quizDataAsset = AssetBundleJSONLoader.QuizData;
        }
        else
        {
            quizDataAsset = Resources.Load<TextAsset>("Database/ttsLontongData");
        }
        _items = new List<PuzzleTebakanClass>();
        _items = LoadPuzzleData(quizDataAsset.text);

        TextAsset chapterDataAsset = Resources.Load<TextAsset>("Database/ChapterData");
        _chapterItems = new List<ChapterDataClass>();
        _chapterItems = LoadChapterData(chapterDataAsset.text);
    }

    // Start is called before the first frame update
    void Start()
    {
        SaveDataManager.Instance.LoadDataProgression();
        UI_GAME.Instance.StartGame();
    }

    /// <summary>
    /// Starts the game UI after a 1.5-second delay instead of right away as Start does.
    /// </summary>
    IEnumerator PerformStartgame() {
        yield return new WaitForSeconds(1.5f);
        UI_GAME.Instance.StartGame();
    }

    /// <summary>
    /// Each array element needs the keys "ID", "Chapter", "Cost", "weight", "completeBonus" and
    /// "TotalBonus", and their mixed casing must match exactly.
    /// </summary>
    private List<ChapterDataClass> LoadChapterData(string json)
    {
        JsonData data = JsonMapper.ToObject(json);
        List<ChapterDataClass> chapterResultList = new List<ChapterDataClass>();

        for (int i = 0; i < data.Count; i++)
        {
            int _chapterID = (int)data[i]["ID"];
            ChapterDataClass _chapterData = new ChapterDataClass(_chapterID)
            {
                _chapter = (int)data[i]["Chapter"],
                _cost = (int)data[i]["Cost"],
                _weight = (int)data[i]["weight"],
                _completeBonus = (int)data[i]["completeBonus"],
                _totalBonus = (int)data[i]["TotalBonus"]
            };
            chapterResultList.Add(_chapterData);
        }
        return chapterResultList;
    }


    /// <summary>
    /// The puzzle keys use "Id" rather than the chapter data's "ID", and the type key "Type
    /// Tebakan" contains a space.
    /// </summary>
    private List<PuzzleTebakanClass> LoadPuzzleData(string json)
    {
        JsonData data = JsonMapper.ToObject(json);
        List<PuzzleTebakanClass> resultItemsList = new List<PuzzleTebakanClass>();

        for (int i = 0; i < data.Count; i++)
        {
            int _puzzleID = (int)data[i]["Id"];
            PuzzleTebakanClass _puzzleData = new PuzzleTebakanClass(_puzzleID)
            {
                _chapterId = (int)data[i]["ChapterId"],
                _answer = (string)data[i]["Jawaban"],
                _question = (string)data[i]["Pertanyaan"],
                _type = (int)data[i]["Type Tebakan"],
                _keterangan = (string)data[i]["Keterangan"],
                _pengirim = (string)data[i]["Pengirim"]
            };
            resultItemsList.Add(_puzzleData);
        }
        return resultItemsList;
    }
}
