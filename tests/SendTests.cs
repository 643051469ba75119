/*
 * Drives the riddle-sending popup in the Game scene through its four input fields and its send
 * button, and checks what reaches a local HTTP server. The constructor points WEB_HOST at a port
 * that FreePort has just released, so a send there is refused unless a test starts WebServer on
 * that port. All tests share the view found under the popup and the sent counter, which the view's
 * success event increments.
 */
using System;
using System.IO;
using System.Net;
using TMPro;
using Xunit;

/// <summary>
/// Sending a riddle from the _ShowKirimTebakan popup to the form on the web host stand-in.
/// </summary>
public class SendTests
{
    readonly View_KirimTebakan view;
    int sent;

    public SendTests()
    {
        Play.Reset();
        // FreePort stops its listener before returning, so nothing answers on this port until a
        // test binds it.
        Environment.SetEnvironmentVariable("WEB_HOST", "http://127.0.0.1:" + Play.FreePort());
        Play.Load("Game");
        UI_GAME.Instance.ShowSendTebakan();
        view = UI_GAME.Instance._ShowKirimTebakan.transform.GetChild(0).GetComponent<View_KirimTebakan>();
        view.onTebakanSuksesDikirim.AddListener(() => sent++);
    }

    /// <summary>
    /// Sets the text and then raises onEndEdit, as leaving the field would, so listeners on either
    /// one see the change.
    /// </summary>
    static void Type(TMP_InputField field, string text)
    {
        field.text = text;
        field.onEndEdit.Invoke(text);
    }

    void FillAll()
    {
        Type(view.Nama, "Budi");
        Type(view.Soal, "Apa yang makin diisi makin ringan?");
        Type(view.Jawaban, "Balon");
        Type(view.Alasan, "Isinya udara");
    }

    [Fact]
    public void ASentRiddleArrivesWithAllFourFields()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // Binds the port taken from Scenes.WebHost and writes received submissions into the
        // temporary folder.
        HttpListener host = WebServer.Start(new Uri(Scenes.WebHost).Port, folder);
        try
        {
            FillAll();
            view.Button_KirimTebakan.onClick.Invoke();
            // The button turns off as soon as a send starts, before any reply arrives.
            Assert.False(view.Button_KirimTebakan.interactable);
            // The success event fires once, after the server has answered.
            Play.Until(() => sent == 1);
        }
        finally { host.Close(); }

        // The four fields arrive as one tab-separated line, each under its own form key.
        Assert.Equal("entry.2005620554=Budi\tentry.1045781291=Apa yang makin diisi makin ringan?\tentry.1065046570=Balon\tentry.1166974658=Isinya udara\n",
            File.ReadAllText(Path.Combine(folder, "responses.txt")));
        Assert.False(UI_GAME.Instance._ShowKirimTebakan.activeSelf);
    }

    [Fact]
    public void TheButtonIsOffWhileAFieldIsEmpty()
    {
        Type(view.Nama, "Budi");
        Type(view.Soal, "Soal");
        Type(view.Jawaban, "Jawaban");
        Assert.False(view.Button_KirimTebakan.interactable);
        Type(view.Alasan, "Alasan");
        Assert.True(view.Button_KirimTebakan.interactable);
        // Clearing any one field turns the button off again.
        Type(view.Soal, string.Empty);
        Assert.False(view.Button_KirimTebakan.interactable);

        Type(view.Soal, "Soal");
        // Reopening the popup empties the fields, so the button starts off.
        UI_GAME.Instance.HideKirimTebakan();
        UI_GAME.Instance.ShowSendTebakan();
        Assert.Equal(string.Empty, view.Nama.text);
        Assert.False(view.Button_KirimTebakan.interactable);
    }

    [Fact]
    public void ARefusedConnectionGivesNoSuccessAndAllowsAnotherTap()
    {
        FillAll();
        string log = Play.Log(() =>
        {
            view.Button_KirimTebakan.onClick.Invoke();
            // After a refused connection the button comes back on, which is what ends the wait,
            // and a second tap fails the same way.
            Play.Until(() => view.Button_KirimTebakan.interactable);
        });
        Assert.Contains("Tebakan Gagal Dikirim", log);
        Assert.Equal(0, sent);
        Assert.True(UI_GAME.Instance._ShowKirimTebakan.activeSelf);

        log = Play.Log(() =>
        {
            view.Button_KirimTebakan.onClick.Invoke();
            Play.Until(() => view.Button_KirimTebakan.interactable);
        });
        Assert.Contains("Tebakan Gagal Dikirim", log);
    }
}
