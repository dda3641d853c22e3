using UnityEngine;


public class PlayAnimation : MonoBehaviour
{
    public string animationID;

    void Start()
    {
        Animator anim = GetComponent<Animator>();

        // "None" is the only value that hides the object. Any other value must be a state name in
        // the Animator's controller.
        if (animationID != "None")
        {
            anim.Play(animationID);
        }
        else
        {
            //no animation to play, we deactivate it and it is not drawn
            gameObject.SetActive(false);
        }
    }
}
