/*
 * Plays footstep, keyboard and character sounds on an AudioSource found in the parent hierarchy.
 * It picks a random numbered clip id, fetches the clip from GeneralAudioHolder and restarts the
 * source with it. Sound effects and the death music are handed to GeneralAudioHolder's own
 * playback instead.
 */
using UnityEngine;

//script usado para cargar un sonido de un clip para ser usado por una animación
//script utilizado en el sistema de sonido del juego 
public class AnimationSpatialSoundEvent : MonoBehaviour
{
    private static string stepSoundName = "step_";
    private static string stepSoundWoodName = "step_wood_";
    private static string stepRunSoundName = "step_run_";
    private static string stepSandSoundName = "step_sand_";

    AudioSource source;
    AudioSource sourceEnvironment;

    void Awake()
    {
        // Expects at least two AudioSources on this object or its parents. The first one found
        // plays every clip below, and the second is stored in sourceEnvironment.
        AudioSource[] sources = GetComponentsInParent<AudioSource>();
        source = sources[0];
        sourceEnvironment = sources[1];


    }




    public void PlaySoundEffect(string soundEffectId)
    {
        
        GeneralAudioHolder.instance.PlayEffect(soundEffectId, 1f, false, 1f);
        
    }

    public void PlaySoundWalk()
    {       
        // Unity's integer Random.Range excludes its upper bound, so this picks step_1 to step_5.
        // The wood, run and sand variants pick 1 to 6, 1 to 10 and 1 to 5.
        string soundToPlay = stepSoundName + Random.Range(1, 6);
        // Assigning a new clip and calling Play restarts the source, which cuts off any step still
        // sounding.
        source.clip = GeneralAudioHolder.instance.GetAudioClip(soundToPlay);
        source.Play();

    }


    public void PlaySoundWalkWood()
    {
        string soundToPlay = stepSoundWoodName + Random.Range(1, 7);
        source.clip = GeneralAudioHolder.instance.GetAudioClip(soundToPlay);
        source.Play();

    }

    public void PlaySoundRun()
    {
        string soundToPlay = stepRunSoundName + Random.Range(1, 11);
        source.clip = GeneralAudioHolder.instance.GetAudioClip(soundToPlay);
        source.Play();

    }


    public void PlaySoundWalkSand()
    {
        string soundToPlay = stepSandSoundName + Random.Range(1, 6);
        source.clip = GeneralAudioHolder.instance.GetAudioClip(soundToPlay);
        source.Play();
    }

    public void PlayCharacterSound(string soundEffectId)
    {
        source.clip = GeneralAudioHolder.instance.GetAudioClip(soundEffectId);
        source.Play();
    }


    public void PlayKeyboardSound()
    {
        string soundToPlay = "key_" + Random.Range(1, 11);

        // About 35% of presses are forced to key_3. The uniform pick also lands on it one time in
        // ten, so key_3 plays with probability 0.35 + 0.65 × 0.1 = 0.415.
        if (Random.Range(0f, 1f) > 0.65)
        {
            soundToPlay = "key_3";
        }

        source.clip = GeneralAudioHolder.instance.GetAudioClip(soundToPlay);
        source.Play();
    }



    public void PlayDeathMusic()
    {
        float interludeFadeInDuration = 1.0f;
        float interludeFadeOutDuration = -0.01f;

        GeneralAudioHolder.instance.PlayMusic("BLIND_SPOT", interludeFadeOutDuration, true, 1, interludeFadeInDuration, false);
    }
}
