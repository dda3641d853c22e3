/*
 * Passes a sound effect id on to the shared GeneralAudioHolder instance, which plays that effect.
 */
using UnityEngine;

public class AnimationSoundEffect : MonoBehaviour
{
    public void PlaySoundEffect(string soundEffectId)
    {
        GeneralAudioHolder.instance.PlayEffect(soundEffectId);
    }
}
