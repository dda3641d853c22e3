/*
 * Reveals text in a UI Text component one character per timed step, driven by Update polling the
 * flags that the public Do methods set. The mode decides what happens. Plain letter-by-letter
 * typing allows at most one random pause at a space near the middle. Chained typing types a
 * sentence, deletes a set count of characters and then appends the next sentence. Immediate
 * writing shows everything at once. Steps queue SentenceUpdateEvent notifications (start, each
 * step, end) and, while typing or deleting, play key sounds. Awake hides the object and each Do
 * method shows it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SentenceWriter : MonoBehaviour
{
	private float K_SPEED_TIME_SPAN					= 0.04f;
	private float K_SPEED_MAX_TIME_SPAN				= 0.1f;
	private float K_SPEED_MIN_TIME_SPAN				= 0.02f;
	private float K_SPEED_TIME_WITH_PAUSE_SPAN		= 0.8f;
	private float K_SPEED_DELETING_TIME_SPAN		= 0.08f;
	private float K_RANDOM_TO_PAUSE					= 0.3f;

	/// <summary>
	/// Fraction of the sentence at each end where the random pause may not happen.
	/// </summary>
	private float marginPercent						= 0.15f;

	public PositionMarker positionMarker;

	private Text myText;

	private string currentSentenceString;
	private SentenceModel sentenceModel;

	private int maxChars;

	private bool isWriting;
	private bool isDeleting;
	private bool isFullWriting;

	private bool isMultipleSentence;
	private int currentMultiple;
	private int currentRemovePos;

	/// <summary>
	/// Length of the prefix shown on the next writing step; writing starts it at 1.
	/// </summary>
	private int charCounter;

	private float speedTimeCounter;
	private float CURRENT_SPEED_TIME;

	private int minCharMargin;
	private int maxCharMargin;
	private bool hasPausedYet;

	private void Awake()
	{
		myText = this.gameObject.GetComponent<Text>();
		myText.text = string.Empty;

		isMultipleSentence = false;
		currentMultiple = 0;
		currentRemovePos = 0;

		currentSentenceString = string.Empty;

		isWriting = false;
		isDeleting = false;
		isFullWriting = false;

		CURRENT_SPEED_TIME = K_SPEED_TIME_SPAN;

		this.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (isWriting)
		{
			speedTimeCounter += Time.deltaTime;

			if (speedTimeCounter >= CURRENT_SPEED_TIME)
			{
				speedTimeCounter = 0.0f;

				// Clamping keeps Substring from getting a negative length.
				int realCount = Mathf.Max(0, charCounter);
				myText.text = currentSentenceString.Substring(0, realCount);

				EventManager.Instance.QueueEvent(new SentenceUpdateEvent((int)SentenceUpdateEvent.SentenceUpdateState.WRITING_EVENT));

				if (positionMarker)
				{
					positionMarker.SetMarker(realCount);
				}

				float pitch = Random.Range(1.4f, 1.5f);
				GeneralAudioHolder.instance.PlayEffect("keys_screen_v1", 0.35f, false, pitch);

				charCounter++;

				if (charCounter < maxChars)
				{
					// After the increment, charCounter - 1 indexes the character just shown. A
					// space may set the long pause before the next step. Any other character rolls
					// a fresh random span. A space that doesn't pause keeps the previous span.
					char actualChar = currentSentenceString[charCounter - 1];

					if (actualChar == ' ')
					{
						float random = Random.Range(0.0f, 1.0f);
						if ((random <= K_RANDOM_TO_PAUSE) && (charCounter > minCharMargin) && (charCounter < maxCharMargin) && hasPausedYet == false)
						{
							hasPausedYet = true;
							CURRENT_SPEED_TIME = K_SPEED_TIME_WITH_PAUSE_SPAN;
						}
					}
					else
					{
						CURRENT_SPEED_TIME = GetWritingSpeed();
					}
				}

				// Writing ends one step after the full text is shown, e.g. with 5 characters the
				// step showing 5 leaves the counter at 6.
				if (charCounter > maxChars)
				{
					isWriting = false;

					if (isMultipleSentence)
					{
						if (currentMultiple < (sentenceModel.multipleSentences.Count - 1))
						{
							isDeleting = true;
							// Steps the counter back to the shown length. The negative timer plus
							// the 0.08 s deletion span delays the first deletion by 0.2 s.
							charCounter--;

							speedTimeCounter = -K_SPEED_TIME_SPAN * 3.0f;
						}
						else
						{
							EventManager.Instance.QueueEvent(new SentenceUpdateEvent((int)SentenceUpdateEvent.SentenceUpdateState.END_WRITING_EVENT));
						}
					}
					else
					{
						EventManager.Instance.QueueEvent(new SentenceUpdateEvent((int)SentenceUpdateEvent.SentenceUpdateState.END_WRITING_EVENT));
					}
				}
			}
		}
		else if (isDeleting)
		{
			speedTimeCounter += Time.deltaTime;

			if (speedTimeCounter >= K_SPEED_DELETING_TIME_SPAN)
			{
				speedTimeCounter = 0.0f;

				charCounter--;
				currentRemovePos++;

				int realCount = Mathf.Max(0, charCounter);
				myText.text = currentSentenceString.Substring(0, realCount);

				EventManager.Instance.QueueEvent(new SentenceUpdateEvent((int)SentenceUpdateEvent.SentenceUpdateState.WRITING_EVENT));
				GeneralAudioHolder.instance.PlayEffect("keys_screen_delete", 1.0f, false, 1.5f);

				// Sentences past the end of deleteQuantities reuse its last entry.
				int max = Mathf.Clamp(currentMultiple, 0, sentenceModel.deleteQuantities.Count - 1);
				if (currentRemovePos == sentenceModel.deleteQuantities[max])
				{
					// Example: 10 characters shown and a quantity of 3 deletes down to 7. The new
					// text is those 7 plus the next sentence, and the counter becomes 8. The next
					// writing step therefore shows the first appended character.
					charCounter++;

					currentMultiple++;

					int pos = Mathf.Clamp(currentMultiple, 0, sentenceModel.multipleSentences.Count - 1);

					currentSentenceString = currentSentenceString.Substring(0, realCount) + sentenceModel.multipleSentences[pos];
					maxChars = currentSentenceString.Length;

					currentRemovePos = 0;

					isDeleting = false;
					isWriting = true;
				}
			}
		}
		else if (isFullWriting)
		{
			// Immediate mode shows the model's sentence in one frame and ends at once.
			myText.text = currentSentenceString;

			EventManager.Instance.QueueEvent(new SentenceUpdateEvent((int)SentenceUpdateEvent.SentenceUpdateState.END_WRITING_EVENT));

			isFullWriting = false;
		}
	}

	/// <summary>
	/// Random per-character delay between 0.02 and 0.1 seconds.
	/// </summary>
	private float GetWritingSpeed()
	{
		return Random.Range(K_SPEED_MIN_TIME_SPAN, K_SPEED_MAX_TIME_SPAN);
	}

	public void DoLetterByLetterWriting(string sentence)
	{
		EventManager.Instance.QueueEvent(new SentenceUpdateEvent((int)SentenceUpdateEvent.SentenceUpdateState.START_WRITING));

		isMultipleSentence = false;

		currentSentenceString = sentence;
		maxChars = currentSentenceString.Length;

		// With 20 characters both margins are 3 from the ends, so a pause can come only while
		// charCounter is 4 to 16.
		minCharMargin = (int)Mathf.Floor(maxChars * marginPercent);
		maxCharMargin = maxChars - (int)Mathf.Floor(maxChars * marginPercent);

		hasPausedYet = false;

		isWriting = true;

		charCounter = 1;

		this.gameObject.SetActive(true);
	}

	public void DoDeletedWriting(SentenceModel sentenceModel)
	{
		EventManager.Instance.QueueEvent(new SentenceUpdateEvent((int)SentenceUpdateEvent.SentenceUpdateState.START_WRITING));

		this.sentenceModel = sentenceModel;
		isMultipleSentence = true;
		currentMultiple = 0;
		currentRemovePos = 0;

		currentSentenceString = this.sentenceModel.multipleSentences[currentMultiple];
		maxChars = currentSentenceString.Length;

		isWriting = true;

		charCounter = 1;

		this.gameObject.SetActive(true);
	}

	public void DoInmediateWriting(SentenceModel sentenceModel)
	{
		EventManager.Instance.QueueEvent(new SentenceUpdateEvent((int)SentenceUpdateEvent.SentenceUpdateState.START_WRITING));

		this.sentenceModel = sentenceModel;

		currentSentenceString = this.sentenceModel.sentence;

		isFullWriting = true;
		isWriting = false;
		isDeleting = false;

		currentMultiple = 0;
		currentRemovePos = 0;

		charCounter = 1;

		this.gameObject.SetActive(true);
	}

	public void DoChapterWriting(string sentence)
	{
		EventManager.Instance.QueueEvent(new SentenceUpdateEvent((int)SentenceUpdateEvent.SentenceUpdateState.START_WRITING));

		isMultipleSentence = false;

		currentSentenceString = sentence;
		maxChars = currentSentenceString.Length;

		isWriting = true;

		isFullWriting = false;

		charCounter = 1;

		// The first letter waits 2.5 base spans; the letters after it take their own delays.
		CURRENT_SPEED_TIME = 2.5f * K_SPEED_TIME_SPAN;

		this.gameObject.SetActive(true);

		if (positionMarker)
		{
			positionMarker.SetMarker(-1);
		}
	}
}
