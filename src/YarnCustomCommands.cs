/*
 * Exposes Yarn dialogue commands that turn string arguments into game effects. Most queue an event
 * on EventManager, several write Yarn variables through FlowController's variable storage, and the
 * audio commands call GeneralAudioHolder. Every argument arrives as a string, so each command
 * parses its own numbers, and int.Parse, float.Parse and bool.Parse throw on malformed text.
 * Commands that return IEnumerator run as coroutines, letting the dialogue runner wait for them.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Yarn.Unity;

using DG.Tweening;

public class YarnCustomCommands : MonoBehaviour
{
	/// <summary>
	/// Registered with Yarn as SpecialQuestion; it forwards all three arguments unchanged.
	/// </summary>
	[YarnCommand("SpecialQuestion")]
	public void SpecialQuestion(string specialQuestionString, string responseID, string specialQuestionPosition)
	{
        DoSpecialQuestion(specialQuestionString, responseID, specialQuestionPosition);
	}

    /// <summary>
    /// Splits the argument on underscores: the first two parts form the question id and the third
    /// is the stage. For example, "SQ_04_1" gives id "SQ_04" and stage 1. An event is queued for
    /// every stage, but the response, position and stage are stored only at stage 1. Fewer than
    /// three parts throw IndexOutOfRangeException, and parts after the third are ignored. Because
    /// it is static, it needs no component instance.
    /// </summary>
    public static void DoSpecialQuestion(string specialQuestionString, string responseID, string specialQuestionPosition)
    {
        //parse special question string and create new special question event
        string[] split = specialQuestionString.Split(new[] { '_' });
        string specialQuestionID = split[0] + "_" + split[1];
        int stage = int.Parse(split[2]);

        EventManager.Instance.QueueEvent(new SpecialQuestionEvent(specialQuestionID, stage));

        if (stage == 1)
        {
            FlowController.instance.variableStorage.SetValue("$SpecialQuestionChoosen_" + specialQuestionID, new Yarn.Value(responseID));
            FlowController.instance.variableStorage.SetValue("$SpecialQuestionPosition_" + specialQuestionID, new Yarn.Value(specialQuestionPosition));
            // The stage is cast to float to store it as a Yarn number; inside this branch it is
            // always 1.
            FlowController.instance.variableStorage.SetValue("$SpecialQuestion_" + specialQuestionID, new Yarn.Value((float)stage));
        }
    }

    [YarnCommand("SpecialQuestionFromNode")]
    public void SpecialQuestionFromNode(string answersNode, string specialQuestionID)
    {
        // Stores the answersNode string under a variable keyed by the question id. No event is
        // queued.
        FlowController.instance.variableStorage.SetValue("$SpecialQuestionFromNode_" + specialQuestionID, new Yarn.Value(answersNode));
    }


    /// <summary>
    /// Clamps the requested change to -3..3 before applying it, so "5" becomes 3 and "-7" becomes
    /// -3. A non-integer argument throws before anything changes.
    /// </summary>
    [YarnCommand("TrustLevel")]
    public void TrustLevel(string trustAmount)
    {
        int amount = int.Parse(trustAmount);
        // Clamp amount of trust to prevent trust above/below 3/-3
        if(amount > 3)
        {
            amount = 3;
        }
        
        if(amount < -3)
        {
            amount = -3;
        }
        // Apply the changes
        trustAmount = amount.ToString();

        RelationModifier.ChangeTrust(trustAmount);
        FlowController.instance.liquidsController.DoWarningOnly();
        GeneralAudioHolder.instance.PlayEffect("trustChange");

        EventManager.Instance.QueueEvent(new TrustChangeEvent(amount));
    }


	/// <summary>
	/// Adds the amount to "$bonding", which is kept as a string, and floors the total at 0 with no
	/// upper bound. With "2" stored and amount -5, the new value is "0". The event carries the
	/// requested amount, not the change that was applied.
	/// </summary>
	[YarnCommand("Bonding")]
	public void Bonding(string bondingAmount)
	{
        int amount = int.Parse(bondingAmount);

		string strBonding = FlowController.instance.variableStorage.GetValue("$bonding").stringValue; 

        // A null string counts as 0; any other text must be an integer, or int.Parse throws.
        int bonding = strBonding == null ? 0 : int.Parse(strBonding);
        bonding += amount;

        // No pues poner a negativo
        if (bonding < 0)
        {
            bonding = 0;
        }

        // Written back as a string, matching how it is read above.
        FlowController.instance.variableStorage.SetValue("$bonding", new Yarn.Value(bonding.ToString()));

        GeneralAudioHolder.instance.PlayEffect("trustChange");
        FlowController.instance.liquidsController.DoWarningOnly();

        EventManager.Instance.QueueEvent(new BondingChangeEvent(amount));
    }


    /// <summary>
    /// Expects "chapter_decision": "3_2" reports chapter 3, decision 2 to analytics. It then lowers
    /// the music volume to 0.25 and schedules a restore to 1.
    /// </summary>
    [YarnCommand("KeyDecision")]
	public void KeyDecision(string keyDecisionString)
	{
		string[] split = keyDecisionString.Split(new[] { '_' });
		int chapter = int.Parse(split[0]);
		int decision = int.Parse(split[1]);

		AnalyticsController.instance.KeyDecision (chapter, decision);

		EventManager.Instance.QueueEvent(new KeyDecisionEvent());

        GeneralAudioHolder.instance.SetMusicVolume(0.25f, 1f);

        // This DOTween delayed call runs 5 seconds later, independent of the dialogue. The command
        // returns at once, and the restore is skipped if AudioManager reports that the music has
        // stopped by then.
        DOVirtual.DelayedCall(5f, () =>
        {
            if (!AudioManager.IsMusicStoppped())
            {
                GeneralAudioHolder.instance.SetMusicVolume(1f, 1f);
            }
        });
	}

	[YarnCommand("UnlockRoom")]
	public void UnlockRoom(string roomIDString)
	{
		// The room id must be an integer string; it is passed to the event with no range check.
		int roomID = int.Parse(roomIDString);

		EventManager.Instance.QueueEvent(new UnlockRoomEvent(roomID));
	}

    [YarnCommand("SetUsingDevice")]
    public void SetUsingDevice(string usingDevice)
    {
        // bool.Parse accepts "true" or "false" in any letter case; anything else throws
        // FormatException.
        bool isUsingDevice = bool.Parse(usingDevice);

        FlowController.instance.variableStorage.SetValue("$UsingDevice", new Yarn.Value(isUsingDevice));
    }

	/// <summary>
	/// Maps the transition name to MusicTransitionTypes, where FADE_OUT_FADE_IN maps to
	/// FADE_IN_FADE_OUT, and always plays at volume 1. An unrecognised name plays nothing, but
	/// MusicStartedEvent is still queued.
	/// </summary>
	[YarnCommand("PlayMusic")]
	public IEnumerator PlayMusic(string soundId, string transitionType, string transitionDuration) 
	{
		// The en-US culture makes "1.5" read as one and a half even on devices whose locale uses a
		// comma decimal separator.
		float transitionDurationValue = float.Parse(transitionDuration, new CultureInfo("en-US"));
        float musicVolume = 1f;

		if (transitionType == "FADE_OUT_FADE_IN") 
		{
			GeneralAudioHolder.instance.PlayMusic(soundId, musicVolume, true, MusicTransitionTypes.FADE_IN_FADE_OUT, transitionDurationValue);
		}
		else if (transitionType == "CROSS_FADE") 
		{
			GeneralAudioHolder.instance.PlayMusic(soundId, musicVolume, true, MusicTransitionTypes.CROSS_FADE, transitionDurationValue);
		}
		else if (transitionType == "IMMEDIATE_CHANGE") 
		{
			GeneralAudioHolder.instance.PlayMusic(soundId, musicVolume, true, MusicTransitionTypes.IMMEDIATE_CHANGE, transitionDurationValue);
		}
        
        EventManager.Instance.QueueEvent(new MusicStartedEvent(soundId));

        // Yields one frame before the command finishes.
        yield return null;
	}


	/// <summary>
	/// FADE_OUT uses the FADE_IN_FADE_OUT transition with the parsed duration. IMMEDIATE passes 0,
	/// yet the duration is still parsed first and must be numeric. Any other name stops nothing but
	/// still queues MusicStoppedEvent.
	/// </summary>
	[YarnCommand("StopMusic")]
	public void StopMusic(string transitionType, string transitionDuration)
	{
		float transitionDurationValue = float.Parse(transitionDuration, new CultureInfo("en-US"));

		if (transitionType == "FADE_OUT") 
		{
			GeneralAudioHolder.instance.StopMusicWithTransition (MusicTransitionTypes.FADE_IN_FADE_OUT, transitionDurationValue); 
		} 
		else if (transitionType == "IMMEDIATE") 
		{
			GeneralAudioHolder.instance.StopMusicWithTransition (MusicTransitionTypes.IMMEDIATE_CHANGE, 0); 
		}

        EventManager.Instance.QueueEvent(new MusicStoppedEvent());
    }


	[YarnCommand("PlaySound")]
	public IEnumerator PlaySound(string soundId)
	{
		GeneralAudioHolder.instance.PlayEffect (soundId);
		yield return null;
	}

	/// <summary>
	/// Starts the effect, then holds for waitingTime seconds (for example "2.5"), however long the
	/// sound lasts.
	/// </summary>
	[YarnCommand("PlaySoundWithPause")]
	public IEnumerator PlaySoundWithPause(string soundId, string waitingTime) 
	{
		GeneralAudioHolder.instance.PlayEffect (soundId);
		float wait = float.Parse(waitingTime, new CultureInfo("en-US"));
		yield return new WaitForSeconds(wait);
	}


	/// <summary>
	/// A plain delay. WaitForSeconds uses scaled time, so a timeScale of 0 stalls it.
	/// </summary>
	[YarnCommand("PauseScene")]
	public IEnumerator PauseScene(string waitingTime)
	{
		float wait = float.Parse(waitingTime, new CultureInfo("en-US"));
		yield return new WaitForSeconds(wait);
	}


    /// <summary>
    /// Uses TryParse, so a non-numeric trophy number just queues nothing instead of throwing. The
    /// category id is passed through unchecked.
    /// </summary>
    [YarnCommand("GiveTrophy")]
    public void GiveTrophy(string trophyCategoryId, string trophyNumber)
    {
        int trophyID = 0;
        bool intParsed = int.TryParse(trophyNumber, out trophyID);
        if (intParsed)
        {
            EventManager.Instance.QueueEvent(new GiveTrophyEvent(trophyCategoryId, trophyID));
        }
    }
}
