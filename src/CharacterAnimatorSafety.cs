using UnityEngine;

//script para poder asegurarnos que el animador lleva el controlador que queremos
public class CharacterAnimatorSafety : MonoBehaviour
{
    public RuntimeAnimatorController interludeAnimator;

    Animator currentAnimator;

    void Awake()
    {
        // Needs an Animator on this same object.
        currentAnimator = GetComponent<Animator>();

        // This replaces whatever controller was set in the scene. If interludeAnimator is left
        // unassigned, the Animator ends up with no controller.
        if(currentAnimator.runtimeAnimatorController != interludeAnimator)
        {
            currentAnimator.runtimeAnimatorController = interludeAnimator;
        }
    }
}
