/*
 * Makes the content and save managers on new GameObjects and checks the riddles and chapters they
 * read from the shipped JSON tables, or from AssetBundleJSONLoader.QuizData when a test sets it
 * first. The progression test makes GameContentManager before SaveDataManager because the save
 * calls write unlock and completion flags into that manager's _items and _chapterItems. Those
 * flags are cleared in memory before each reload, which proves they come back from storage.
 */
using UnityEngine;
using Xunit;

public class ContentTests
{
    /// <summary>
    /// Runs before each test, since each gets a new instance.
    /// </summary>
    public ContentTests()
    {
        Play.Reset();
    }

    [Fact]
    public void GameContentManagerReadsEveryKeyOfTheShippedTables()
    {
        GameContentManager content = new GameObject("GameContentManager").AddComponent<GameContentManager>();

        // The riddle table's JSON keys, such as Jawaban, Pertanyaan and Type Tebakan, land in
        // _answer, _question and _type.
        Assert.Equal(12, content._items.Count);
        PuzzleTebakanClass riddle = content._items[2];
        Assert.Equal(2, riddle._id);
        Assert.Equal(1, riddle._chapterId);
        Assert.Equal("JAM DINDING", riddle._answer);
        Assert.Equal("Punya dua tangan tapi tidak pernah bertepuk", riddle._question);
        Assert.Equal(3, riddle._type);
        Assert.StartsWith("Jarumnya", riddle._keterangan);
        Assert.Equal("ADMIN", riddle._pengirim);
        Assert.Equal("Budi", content._items[1]._pengirim);

        Assert.Equal(3, content._chapterItems.Count);
        ChapterDataClass chapter = content._chapterItems[1];
        Assert.Equal(new[] { 1, 2, 50, 2, 20, 30 }, new[] { chapter._id, chapter._chapter, chapter._cost, chapter._weight, chapter._completeBonus, chapter._totalBonus });
    }

    [Fact]
    public void GameContentManagerPrefersTheLoadersTable()
    {
        // This is set before the manager is made, so its start-up reads this one-item table in
        // place of the shipped twelve.
        AssetBundleJSONLoader.QuizData = new TextAsset("[{\"Id\": 0, \"ChapterId\": 1, \"Jawaban\": \"GUNTING\", \"Pertanyaan\": \"?\", \"Type Tebakan\": 1, \"Keterangan\": \"\", \"Pengirim\": \"ADMIN\"}]");

        GameContentManager content = new GameObject("GameContentManager").AddComponent<GameContentManager>();

        Assert.Equal("GUNTING", Assert.Single(content._items)._answer);
    }

    [Fact]
    public void ContentManagerLoadsPuzzleData()
    {
        ContentManager content = new GameObject("ContentManager").AddComponent<ContentManager>();

        Assert.Equal(3, content._items.Count);
        Assert.Equal(new object[] { 2, 2, "SENDAL JEPIT", 1 }, new object[] { content._items[2]._id, content._items[2]._chapterId, content._items[2]._answer, content._items[2]._type });
        Assert.StartsWith("Alas kaki", content._items[2]._question);
    }

    [Fact]
    public void ProgressionUnlocksTheFirstRiddleAndKeepsACompletion()
    {
        GameContentManager content = new GameObject("GameContentManager").AddComponent<GameContentManager>();
        SaveDataManager save = new GameObject("SaveDataManager").AddComponent<SaveDataManager>();

        save.LoadDataProgression();
        // A fresh load unlocks the first two riddles and no more.
        Assert.Equal(new[] { 1, 1, 0 }, new[] { content._items[0]._unlocked, content._items[1]._unlocked, content._items[2]._unlocked });

        save.SavePuzzleComplete(4);
        content._items[4]._complete = 0;
        save.LoadDataProgression();

        Assert.Equal(1, content._items[4]._complete);
        Assert.Equal(1, content._items[4]._unlocked);
        Assert.Equal(0, content._items[5]._complete);

        save.SaveChapterProgress(1);
        // Completing chapter 1 changes only the chapter entry, not the riddle at the same index.
        Assert.Equal(new[] { 1, 0 }, new[] { content._chapterItems[1]._complete, content._items[1]._complete });
        content._chapterItems[1]._complete = 0;
        save.LoadChapterProgress();
        Assert.Equal(1, content._chapterItems[1]._complete);
    }
}
