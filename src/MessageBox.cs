/*
 * Runs a yes/no dialog from one lobby player's input. ShowMessage fills the text and button
 * labels, picks the default button and starts listening. Update turns that player's horizontal,
 * cancel and submit presses into button selection and clicks. SendResult hides the panel and
 * reports the choice to the callback after a short delay. _player also serves as the "dialog open"
 * flag, because Update does nothing while it is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessageBox : MonoBehaviour
{
	public Text label;
	public RewiredButton yesButton;
	public RewiredButton noButton;
	public GameObject panel;

	private Action<DialogResult> _callback;
	private LobbyPlayer _player;
	private DialogType _dialogType;

	public enum DialogResult
	{
		Yes,
		No
	}

	/// <summary>
	/// Seconds since the last ShowMessage; Update ignores input until this reaches 0.2.
	/// </summary>
	private float timeout = 0;

	public enum DialogType
	{
		YesNo,
		OkCancel,
		Ok,
	}

	public void ShowMessage(Action<DialogResult> callback, LobbyPlayer selectingPlayer, string text, DialogType type = DialogType.YesNo, string[] customLabels = null)
	{
		panel.SetActive(true);
		timeout = 0f;
		_callback = callback;
		label.text = text;
		_player = selectingPlayer;
		_dialogType = type;
		// Index 0 labels the yes button and index 1 the no button; the entries are localization
		// keys, not display text.
		string[] btLabels = new string[2];
		// The two-button types start with the no button selected, while Ok hides the no button and
		// selects yes.
		switch (type)
		{
			case DialogType.YesNo:
				noButton.gameObject.SetActive(true);
				btLabels[0] = "menu.yes";
				btLabels[1] = "menu.no";
				noButton.Select();
				break;

			case DialogType.OkCancel:
				noButton.gameObject.SetActive(true);
				btLabels[0] = "menu.ok";
				btLabels[1] = "menu.cancel";
				noButton.Select();
				break;

			case DialogType.Ok:
				noButton.gameObject.SetActive(false);
				btLabels[0] = "menu.ok";
				yesButton.Select();
				break;
		}

		// Custom labels replace the whole array, including the keys for both buttons, rather than
		// merging with the defaults.
		if (customLabels != null)
		{
			btLabels = customLabels;
		}

		yesButton.GetComponentInChildren<Text>().text = LocalizationDictionary.I.Get(btLabels[0]);
		if (!String.IsNullOrEmpty(btLabels[1]))
			noButton.GetComponentInChildren<Text>().text = LocalizationDictionary.I.Get(btLabels[1]);
	}

	public void SendResult(bool yes)
	{
		panel.SetActive(false);
		_player = null;
		yesButton.Deselect();
		noButton.Deselect();
		if (_callback != null)
			StartCoroutine(ReturnCallback(yes, 0.02f)); //Call event after GC would clean up stuff
	}

	/// <summary>
	/// The callback invoked is whatever _callback holds when the delay ends, so a ShowMessage call
	/// within those 0.02 seconds changes which callback receives this result.
	/// </summary>
	IEnumerator ReturnCallback(bool yes, float delay)
	{
		var w = WaitForSecondsPool.New(delay);
		yield return w;
		WaitForSecondsPool.Store(w, delay);
		if (yes)
			_callback(DialogResult.Yes);
		else
			_callback(DialogResult.No);
	}

	private void Update()
	{
		if (_player == null)
		{
			return;
		}

		timeout += Time.deltaTime;

		if (timeout < 0.2f)
		{
			return;
		}

		if (_dialogType != DialogType.Ok)
		{
			// Positive horizontal selects no and negative selects yes; cancel always answers
			// through the no button.
			if (_player != null && _player.InputPlayer.GetButtonDown("UIHorizontal"))
			{
				noButton.Select();
				yesButton.Deselect();
			}
			if (_player != null && _player.InputPlayer.GetNegativeButtonDown("UIHorizontal"))
			{
				yesButton.Select();
				noButton.Deselect();
			}

			if (_player != null && _player.InputPlayer.GetButtonDown("UICancel"))
			{
				noButton.Click();
			}
		}

		// Submit clicks whichever button is selected; if neither is selected, it does nothing.
		if (_player != null && _player.InputPlayer.GetButtonDown("UISubmit"))
		{
			if (yesButton.isSelected)
			{
				yesButton.Click();
			}
			else if (noButton.isSelected)
			{
				noButton.Click();
			}
		}
	}
}
