/*
 * Public handlers that relay monster moments to other systems. Two of them queue events on
 * EventManager, one calls FinalBattleController directly, and one plays a sound effect by its id.
 */
using UnityEngine;

public class MonsterEvents : MonoBehaviour {
	

	public void OnMonsterAnimationEnds()
	{
		EventManager.Instance.QueueEvent(new MonsterAnimationFinishedEvent());
	}

	public void OnMonsterTakesQuinn()
	{
		EventManager.Instance.QueueEvent(new MonsterTakesQuinnEvent());
	}

	public void OnMonsterHitsGround()
	{
		FinalBattleController.instance.OnMonsterHitsGround();
	}

	public void PlaySoundEffect(string soundEffectId)
	{
		GeneralAudioHolder.instance.PlayEffect(soundEffectId);		
	}
}
