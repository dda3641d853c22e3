using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using Yarn;
using Yarn.Unity;

/// <summary>
/// The dialogue UI that the runner talks to; it sits on the object tagged "GameController".
/// A line ("key//text", as Localizator writes it) becomes a SentenceShowEvent, or a
/// SentenceAddSilentlyEvent while skipping, with the key as the sentence id and the key's text in
/// the current language (the text after "//" where the key has no term); the runner goes on when
/// the chat raises ScreenWritingEndEvent. An option set ("buttonKey&feedbackKey" per option)
/// becomes a FeedbackShowEvent; the choice comes back through SetOption once the answer is shown.
/// </summary>
public class DialogueUIController : DialogueUIBehaviour
{
	const string KEY_SEPARATOR = "//";
	const string OPTION_SEPARATOR = "&";

	private bool writingEnded;
	private int selectedOption = -1;

	void Awake()
	{
		EventManager.Instance.AddListener<ScreenWritingEndEvent>(OnScreenWritingEnd);
	}

	void OnDestroy()
	{
		if (EventManager.Instance != null)
		{
			EventManager.Instance.RemoveListener<ScreenWritingEndEvent>(OnScreenWritingEnd);
		}
	}

	private void OnScreenWritingEnd(ScreenWritingEndEvent e)
	{
		writingEnded = true;
	}

	public override IEnumerator RunLine(Line line, bool addSilently = false)
	{
		string id = line.text;
		string text = line.text;
		int division = line.text.IndexOf(KEY_SEPARATOR);
		if (division > 0)
		{
			id = line.text.Substring(0, division);
			text = Translate(id, line.text.Substring(division + KEY_SEPARATOR.Length));
		}
		writingEnded = false;
		if (addSilently)
		{
			EventManager.Instance.QueueEvent(new SentenceAddSilentlyEvent(text, id));
		}
		else
		{
			EventManager.Instance.QueueEvent(new SentenceShowEvent(text, id));
		}
		while (!writingEnded)
		{
			yield return null;
		}
	}

	public override IEnumerator RunOptions(Options optionsCollection, OptionChooser optionChooser)
	{
		FeedbackModel model = new FeedbackModel();
		model.buttonTexts = new List<string>();
		model.feedbackTexts = new List<string>();
		model.nextChaptersID = new List<int>();
		foreach (string option in optionsCollection.options)
		{
			int division = option.IndexOf(OPTION_SEPARATOR);
			string button = division < 0 ? option : option.Substring(0, division);
			string feedback = division < 0 ? option : option.Substring(division + OPTION_SEPARATOR.Length);
			model.buttonTexts.Add(Translate(button, button));
			model.feedbackTexts.Add(Translate(feedback, feedback));
		}
		selectedOption = -1;
		EventManager.Instance.QueueEvent(new FeedbackShowEvent(model));
		while (selectedOption < 0)
		{
			yield return null;
		}
		optionChooser(selectedOption);
	}

	/// <summary>Called once the chosen answer has been shown in the chat.</summary>
	public void SetOption(int selectedOption)
	{
		this.selectedOption = selectedOption;
	}

	public override IEnumerator RunCommand(Command command)
	{
		Debug.LogWarning("No handler for the command: " + command.text);
		yield break;
	}

	public override IEnumerator NodeComplete(string nextNode)
	{
		EventManager.Instance.QueueEvent(new NodeFinishedEvent());
		yield break;
	}

	/// <summary>The term's text in the current language, with the player's name in place.</summary>
	private string Translate(string term, string fallback)
	{
		string text = LocalizationManager.GetTermTranslation(term);
		if (string.IsNullOrEmpty(text))
		{
			text = fallback;
		}
		if (text.Contains(YarnVariable.PLAYER_NAME) && FlowController.instance != null)
		{
			text = text.Replace(YarnVariable.PLAYER_NAME, FlowController.instance.variableStorage.GetValue(YarnVariable.PLAYER_NAME).AsString);
		}
		return text;
	}
}
