/*
 * Sends a player-written riddle, made of sender name, question, answer and reason, as a form POST
 * to formUri and reports the outcome through a UniRx observable. TrySendTebakan wraps the
 * coroutine SendTebakanWWW, so nothing is sent until someone subscribes. The coroutine posts the
 * four fields, waits for the request to finish or be cancelled, then signals success or an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

[Serializable]
public struct StructTebakanKiriman {
    public string NamaPengirim;
    public string SoalTebakan;
    public string JawabanTebakan;
    public string AlasanJawaban;

    public StructTebakanKiriman (string namaPengirim, string soalTebakan, string jawabanTebakan, string alasanJawaban) {
        NamaPengirim = namaPengirim;
        SoalTebakan = soalTebakan;
        JawabanTebakan = jawabanTebakan;
        AlasanJawaban = alasanJawaban;
    }
}

public static class KirimTebakanController
{
    public static string formUri = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/formResponse";

    /// <summary>
    /// Form field keys that SendTebakanWWW pairs with the four struct values.
    /// </summary>
    const string namaPengirimEntry = "entry.2005620554";
    const string tebakanEntry = "entry.1045781291";
    const string jawabanEntry = "entry.1065046570";
    const string alasanEntry="entry.1166974658";

    public static UniRx.IObservable<bool> TrySendTebakan(StructTebakanKiriman structTebakan) {
        // FromCoroutine is lazy, so each subscription starts its own coroutine and therefore its
        // own POST.
        return Observable.FromCoroutine<bool>((observer, cancellationToken) =>
            SendTebakanWWW(formUri, structTebakan, observer, cancellationToken)
        );
    }

    static IEnumerator SendTebakanWWW(string url, StructTebakanKiriman structTebakan, UniRx.IObserver<bool> observer, CancellationToken cancellationToken) {
        WWWForm tebakanForm = new WWWForm();
        tebakanForm.AddField(namaPengirimEntry, structTebakan.NamaPengirim);
        tebakanForm.AddField(tebakanEntry, structTebakan.SoalTebakan);
        tebakanForm.AddField(jawabanEntry, structTebakan.JawabanTebakan);
        tebakanForm.AddField(alasanEntry, structTebakan.AlasanJawaban);

        byte[] rawData = tebakanForm.data;
        using WWW www = new WWW(url, rawData);

        // Polls once per frame, and disposing the subscription requests cancellation.
        while (!www.isDone && !cancellationToken.IsCancellationRequested) { yield return null; }

        // A cancelled send emits nothing to the observer.
        if (cancellationToken.IsCancellationRequested) yield break;

        // A failed request is passed to the subscriber's error handler as an Exception carrying
        // the request's error text.
        if (www.error != null) {
            observer.OnError(new Exception(www.error));
            observer.OnNext(false);
            observer.OnCompleted();
        }
        else {
            // A successful send emits true once and then completes.
            observer.OnNext(true);
            observer.OnCompleted();
        }
    }
}
