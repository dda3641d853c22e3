using UnityEngine;

public class CharacterInput : MonoBehaviour {

    public CharacterMovement charMovement;

    /// <summary>
    /// The speed is recomputed every frame. Left takes priority over right when both are held, and
    /// no key gives 0.
    /// </summary>
    private float inputSpeed;              // Speed the character should move at  [-inf, inf]

    private float K_MAX_SPEED = 60;       // Constant max speed of the character
  

    void Update ()
    {
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            inputSpeed = -K_MAX_SPEED;
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            inputSpeed = K_MAX_SPEED;
        }
        else
        {
            inputSpeed = 0f;
        }

        // MoveTo turns the character and sets a target one second ahead, as Update only moves a
        // character that has a target.
        if (inputSpeed != 0f)
        {
            charMovement.MoveTo(charMovement.transform.position + new Vector3(inputSpeed, 0f, 0f));
        }

        // Move is called every frame, even with zero speed, so movement can stop on release.
        charMovement.Move(inputSpeed);
    }
}
