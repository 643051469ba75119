/*
 * Parses the puzzle list from the Resources JSON "Database/PuzzleData" into PuzzleClass objects
 * and exposes it through the static Instance. Awake sets Instance and fills the list, and Start
 * then asks SaveDataManager to load progression, so the list already exists when that call runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Only the id, chapter, answer, question and type come from JSON; _unlocked and _complete start at
/// 0 for other code to set.
/// </summary>
[Serializable]
public class PuzzleClass
{
    public int _id;
    public int _chapterId;
    public string _answer;

    public string _question;
    public int _type;
    public int _unlocked;
    public int _complete;

    public PuzzleClass(int id)
    {
        _id = id;
        _chapterId = 0;
        _answer = string.Empty;
        _question = string.Empty;
        _type = 0;
        _unlocked = 0;
        _complete = 0;
    }
}

public class ContentManager : MonoBehaviour
{
    public List<PuzzleClass> _items;

    public static ContentManager Instance;

    private void Awake()
    {
        Instance = this;
        LoadPuzzles();
    }

    void LoadPuzzles()
    {
        TextAsset quizDataAsset = Resources.Load<TextAsset>("Database/PuzzleData");
        _items = new List<PuzzleClass>();
        _items = LoadPuzzleData(quizDataAsset.text);
    }

    // Start is called before the first frame update
    void Start()
    {
        SaveDataManager.Instance.LoadDataProgression();
    }

    /// <summary>
    /// Expects a JSON array whose elements each carry the keys "ID", "Chapter", "NAMA",
    /// "PERTANYAAN" and "TypeId". The result keeps the array order, and an empty array gives an
    /// empty list.
    /// </summary>
    private List<PuzzleClass> LoadPuzzleData(string json)
    {
        JsonData data = JsonMapper.ToObject(json);
        List<PuzzleClass> resultItemsList = new List<PuzzleClass>();

        for (int i = 0; i < data.Count; i++)
        {
            int _puzzleID = (int)data[i]["ID"];
            PuzzleClass _puzzleData = new PuzzleClass(_puzzleID)
            {
                _chapterId = (int)data[i]["Chapter"],
                _answer = (string)data[i]["NAMA"],
                _question = (string)data[i]["PERTANYAAN"],
                _type = (int)data[i]["TypeId"]
            };
            resultItemsList.Add(_puzzleData);
        }
        return resultItemsList;
    }
}
