/*
 * Form view for submitting a riddle, with four input fields, a send button and an event that fires
 * after a successful send. The button is enabled only while all four fields are non-empty.
 * Listeners are attached in OnEnable and removed in OnDisable, and the fields are cleared both
 * times, so each opening starts blank with the button disabled. Clicking disables the button and
 * hands the values to KirimTebakanController, and isSendingTebakan blocks a second send while one
 * is still in progress.
 */
using UnityEngine;
using TMPro;
using UniRx;
using UnityEngine.UI;
using UnityEngine.Events;

public class View_KirimTebakan : MonoBehaviour {
    public TMP_InputField Nama;
    public TMP_InputField Soal;
    public TMP_InputField Jawaban;
    public TMP_InputField Alasan;

    public Button Button_KirimTebakan;
    public UnityEvent onTebakanSuksesDikirim;

    bool isSendingTebakan;
    /// <summary>
    /// These flags change only in the onEndEdit handlers and in ClearAllField, so typing alone does
    /// not enable the button until a field finishes editing.
    /// </summary>
    bool isNamaEmpty = true;
    bool isSoalEmpty = true;
    bool isJawabanEmpty = true;
    bool isAlasanEmpty = true;

    private void Awake () {
        Button_KirimTebakan.interactable = false;
    }

    private void OnEnable () {
        // The flags are all true at this point, either from their initial values or from
        // ClearAllField in OnDisable, so this call disables the button.
        checkButtonAvailability();

        Nama.onEndEdit.AddListener((arg0) => {
            isNamaEmpty = string.IsNullOrEmpty(arg0);
            checkButtonAvailability();
        });

        Soal.onEndEdit.AddListener((arg0) => {
            isSoalEmpty = string.IsNullOrEmpty(arg0);
            checkButtonAvailability();
        });

        Jawaban.onEndEdit.AddListener((arg0) => {
            isJawabanEmpty = string.IsNullOrEmpty(arg0);
            checkButtonAvailability();
        });

        Alasan.onEndEdit.AddListener((arg0) => {
            isAlasanEmpty = string.IsNullOrEmpty(arg0);
            checkButtonAvailability();
        });

        Button_KirimTebakan.onClick.AddListener(OnButtonKirimClicked);
        // ClearAllField resets the flags itself because setting the text from code does not go
        // through onEndEdit.
        ClearAllField();
    }

    void OnButtonKirimClicked () {
        Button_KirimTebakan.interactable = false;
        SendTebakan();
    }

    private void OnDisable () {
        // RemoveAllListeners drops every listener added at runtime, not only the ones added in
        // OnEnable, while listeners set in the inspector remain.
        Nama.onEndEdit.RemoveAllListeners();
        Soal.onEndEdit.RemoveAllListeners();
        Jawaban.onEndEdit.RemoveAllListeners();
        Alasan.onEndEdit.RemoveAllListeners();
        Button_KirimTebakan.onClick.RemoveListener(OnButtonKirimClicked);

        ClearAllField();
        checkButtonAvailability();
    }

    public void ClearAllField() {
        isNamaEmpty = isSoalEmpty = isJawabanEmpty = isAlasanEmpty = true;
        Nama.text = string.Empty;
        Soal.text = string.Empty;
        Jawaban.text = string.Empty;
        Alasan.text = string.Empty;
    }

    public void SendTebakan() {
        if (isSendingTebakan) return;
        isSendingTebakan = true;

        StructTebakanKiriman structTebakan = new StructTebakanKiriman(Nama.text, Soal.text, Jawaban.text, Alasan.text);

        // After a success the button stays disabled until the fields are edited again. After a
        // false result it also stays disabled, and only the error path re-enables it through
        // checkButtonAvailability, since the fields still hold their text.
        KirimTebakanController.TrySendTebakan(structTebakan).Subscribe(isSuccess => {
            isSendingTebakan = false;
            if (isSuccess) {
                Debug.Log("Tebakan Berhasil Dikirim");
                onTebakanSuksesDikirim.Invoke();
            }
            else {
                Debug.Log("Tebakan Gagal Dikirim");
            }
        }, error => {
            isSendingTebakan = false;
            checkButtonAvailability();
            Debug.Log("Tebakan Gagal Dikirim");
        });
    }

    /// <summary>
    /// This is the only place that enables the button, and only when all four flags report
    /// non-empty fields.
    /// </summary>
    public void checkButtonAvailability () {
        if (!isNamaEmpty && !isSoalEmpty && !isJawabanEmpty && !isAlasanEmpty) {
            Button_KirimTebakan.interactable = true;
        }
        else {
            Button_KirimTebakan.interactable = false;
        }
    }
}
