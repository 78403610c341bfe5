/*
 * A popup with two panels, one for a corrupted global save and one for a failed save, each shown
 * with a callback that its button runs. CreateSingleton keeps the first instance in I. OnTryAgain
 * hides the popup before calling back, so a retry that fails again can show it anew.
 */
using System;
using UnityEngine;

public class SaveFailedIndicator : MonoBehaviour
{
    private Action _onTryAgain;
    private Action _onOk;
    public static SaveFailedIndicator I;

    public GameObject CorruptedGlobal;
    public GameObject UnableToSave;

    public void CreateSingleton()
    {
        if(I == null)
        {
            I = this;
        }
    }

    public void ShowInfoCorruptedGlobal(Action onOk)
    {
        _onOk = onOk;
        CorruptedGlobal.SetActive(true);
        UnableToSave.SetActive(false);

        gameObject.SetActive(true);
    }
    public void Show(Action onTryAgain)
    {
        CorruptedGlobal.SetActive(false);
        UnableToSave.SetActive(true);

        gameObject.SetActive(true);
        this._onTryAgain = onTryAgain;
    }

    public void OnTryAgain()
    {
        gameObject.SetActive(false);
        _onTryAgain.Invoke();
    }

    public void OnOk()
    {
        _onOk.Invoke();
        gameObject.SetActive(false);
    }
}
