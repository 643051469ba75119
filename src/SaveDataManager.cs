/*
 * Persists progress in PlayerPrefs. Hint and point totals live on GameController statics, while
 * chapter unlock and completion counts, puzzle play counts and puzzle unlock and complete flags
 * live on GameContentManager lists. Awake publishes the instance. Start loads everything except
 * the puzzle flags, which only LoadDataProgression reads, and then refreshes the currency UI
 * through EventManager. The load methods key entries by item _id, and the save methods key them by
 * the argument they are given.
 */
using UnityEngine;

public class SaveDataManager : MonoBehaviour
{

    public static SaveDataManager Instance;

    private void Awake()
    {
        // The most recent Awake wins if several instances exist.
        Instance = this;
    }

    void Update()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // The chapter and puzzle loads read GameContentManager.Instance lists, so those lists must
        // be filled before this Start runs.
        LoadHint();
        LoadPoint();
        LoadChapter();
        LoadPuzzlePlayer();
        LoadChapterProgress();
        EventManager.UpdateUICurrencyMethod();
    }
    public void LoadChapterProgress()
    {
        var chapters = GameContentManager.Instance._chapterItems;
        for (int i = 0; i < chapters.Count; i++)
        {
            // A chapter with no saved key gets 0 completions.
            GameContentManager.Instance._chapterItems[i]._complete = PlayerPrefs.GetInt("save_chapterComplete_" + chapters[i]._id, 0);
        }
    }

    /// <summary>
    /// Increments before saving; chapterId is both the _chapterItems index and the saved key suffix.
    /// </summary>
    public void SaveChapterProgress(int chapterId)
    {
        GameContentManager.Instance._chapterItems[chapterId]._complete++;
        PlayerPrefs.SetInt("save_chapterComplete_" + chapterId, GameContentManager.Instance._chapterItems[chapterId]._complete);
    }

    public void LoadPuzzlePlayer()
    {
        var puzzles = GameContentManager.Instance._items;
        for (int i = 0; i < puzzles.Count; i++)
        {
            // SavePuzzlePlayer uses its argument as both list index and key suffix, so the two
            // agree only when an item's _id equals its index.
            GameContentManager.Instance._items[i]._puzzlePlayed = PlayerPrefs.GetInt("save_puzzlePlayed_" + puzzles[i]._id, 0);
        }
    }

    public void SavePuzzlePlayer(int puzzleId)
    {
        GameContentManager.Instance._items[puzzleId]._puzzlePlayed++;
        PlayerPrefs.SetInt("save_puzzlePlayed_" + puzzleId, GameContentManager.Instance._items[puzzleId]._puzzlePlayed);
    }


    public static void LoadHint()
    {
        // A fresh save starts with 50 hints.
        GameController._hint = PlayerPrefs.GetInt("save_hint", 50);
    }

    public static void LoadPoint()
    {
        GameController._point = PlayerPrefs.GetInt("save_point", 0);
    }

    public static void SaveHint()
    {
        PlayerPrefs.SetInt("save_hint", GameController._hint);
    }

    public static void SavePoint()
    {
        PlayerPrefs.SetInt("save_point", GameController._point);
    }

    public void SaveChapter()
    {
        var chapters = GameContentManager.Instance._chapterItems;
        for (int i = 0; i < chapters.Count; i++)
        {
            // The key has no separator before the id, so chapter 12 writes
            // "save_chapter_unlock12".
            PlayerPrefs.SetInt("save_chapter_unlock" + chapters[i]._id, chapters[i]._unlocked);
        }

    }

    public void LoadChapter()
    {
        var chapters = GameContentManager.Instance._chapterItems;
        for (int i = 0; i < chapters.Count; i++)
        {
            GameContentManager.Instance._chapterItems[i]._unlocked = PlayerPrefs.GetInt("save_chapter_unlock" + chapters[i]._id, 0);
            if (i == 0)
            {
                // The first chapter defaults to unlocked when no key exists, but an explicitly
                // saved 0 still loads as 0.
                GameContentManager.Instance._chapterItems[i]._unlocked = PlayerPrefs.GetInt("save_chapter_unlock" + chapters[i]._id, 1);
            }
        }
    }

    public void SavePuzzleComplete(int puzzleId)
    {
        // Both flags are set in memory and then written. Chapter 2, puzzle 5 writes
        // "save_PuzzleUnlocked_ch_2_pz_5" and "save_PuzzleComplete_ch_2_pz_5".
        GameContentManager.Instance._items[puzzleId]._unlocked = 1;
        GameContentManager.Instance._items[puzzleId]._complete = 1;
        var puzzles = GameContentManager.Instance._items;
        Debug.Log("Benar " + puzzleId);
        PlayerPrefs.SetInt("save_PuzzleUnlocked_ch_" + puzzles[puzzleId]._chapterId + "_pz_" + puzzles[puzzleId]._id, puzzles[puzzleId]._unlocked);
        PlayerPrefs.SetInt("save_PuzzleComplete_ch_" + puzzles[puzzleId]._chapterId + "_pz_" + puzzles[puzzleId]._id, puzzles[puzzleId]._complete);
    }

    public void SaveDataProgression()
    {
        var puzzles = GameContentManager.Instance._items;
        for (int i = 0; i < puzzles.Count; i++)
        {
            PlayerPrefs.SetInt("save_PuzzleUnlocked_ch_" + puzzles[i]._chapterId + "_pz_" + puzzles[i]._id, puzzles[i]._unlocked);
            PlayerPrefs.SetInt("save_PuzzleComplete_ch_" + puzzles[i]._chapterId + "_pz_" + puzzles[i]._id, puzzles[i]._complete);
        }
    }

    public void LoadDataProgression()
    {
        var puzzles = GameContentManager.Instance._items;
        for (int i = 0; i < puzzles.Count; i++)
        {
            GameContentManager.Instance._items[i]._unlocked = PlayerPrefs.GetInt("save_PuzzleUnlocked_ch_" + puzzles[i]._chapterId + "_pz_" + puzzles[i]._id, 0);
            GameContentManager.Instance._items[i]._complete = PlayerPrefs.GetInt("save_PuzzleComplete_ch_" + puzzles[i]._chapterId + "_pz_" + puzzles[i]._id, 0);

            // For any item whose _id is 1, that item and the list's first item are forced unlocked
            // and written back, so a fresh save has a playable puzzle.
            if (puzzles[i]._id == 1)
            {
                GameContentManager.Instance._items[i]._unlocked = 1;
                PlayerPrefs.SetInt("save_PuzzleUnlocked_ch_" + puzzles[i]._chapterId + "_pz_" + puzzles[i]._id, puzzles[i]._unlocked);

                GameContentManager.Instance._items[0]._unlocked = 1;
                PlayerPrefs.SetInt("save_PuzzleUnlocked_ch_" + puzzles[0]._chapterId + "_pz_" + puzzles[0]._id, puzzles[0]._unlocked);
            }
        }
    }
}
