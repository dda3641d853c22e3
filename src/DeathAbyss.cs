/*
 * Plays a fall-into-abyss death. After a short wait both wall sprites fade in and the wall scrolls
 * vertically to suggest falling. The character then drops onto the floor and plays a hit
 * animation, and the death UI appears two seconds later. Update drives this as a timed sequence
 * through isMoving and isMovingFinished.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class DeathAbyss : MonoBehaviour
{
    public GameObject wallAbyss;
    public SpriteRenderer wallImage1;
    public SpriteRenderer wallImage2;

    private Vector3 initialWallPosition;
    private Vector3 updatedWallPosition;

    private float speed         = 5f;
    private float waitTime      = 1.2f;
    private float currentY;
    private float currentTime;
    private float maxY          = 138;

    private bool isMoving;
    
    public GameObject character;
    private float SPEED         = 2f;
    private float FLOOR_HIT_SPEED = 0.1f;
    private float MAX_FALLING_DURATION = 5.75f;
    private float characterYOffset = -35f;
    private float currentFallingTime;
    private bool isMovingFinished;

    // Use this for initialization
    void Start()
    {
        initialWallPosition = wallAbyss.transform.localPosition;

        // Only x comes from the wall's start position; y and z start at zero, and y is rewritten
        // every frame.
        updatedWallPosition = new Vector3(initialWallPosition.x, updatedWallPosition.y, updatedWallPosition.z);
        currentY            = initialWallPosition.y;

        wallImage1.color = new Color(wallImage1.color.r, wallImage1.color.g, wallImage1.color.b, 0);
        wallImage2.color = new Color(wallImage2.color.r, wallImage2.color.g, wallImage2.color.b, 0);
    }

    void Update()
    {
        if (isMoving == false)
        {
            // Waits waitTime (1.2 s) before fading both images to full opacity over SPEED seconds.
            currentTime += Time.deltaTime;
            if (currentTime >= waitTime)
            {
                isMoving = true;
                wallImage1.DOFade(1, SPEED);
                wallImage2.DOFade(1, SPEED);
            }
        }
        else
        {
           if (isMovingFinished == false)
            {
                // Adds speed once per frame, not scaled by frame time, and wraps to 0 after
                // passing 414.
                currentY += speed;

                if(currentY > 414)
                    currentY = 0;

                updatedWallPosition.y = currentY; 
                wallAbyss.transform.localPosition = updatedWallPosition;

                // Fall time counts only after the wait, so with the defaults the drop happens
                // about 6.95 s after Start.
                currentFallingTime += Time.deltaTime;
                if(currentFallingTime >= MAX_FALLING_DURATION)
                {
                    isMovingFinished = true;
                    speed = 0;
                    // Moves the character down 35 units in 0.1 s; then onPlayerHitFloor plays the
                    // hit animation and schedules the death UI after 2 s.
                    character.transform.DOLocalMoveY(character.transform.localPosition.y + characterYOffset, FLOOR_HIT_SPEED)
                    .OnComplete(() => onPlayerHitFloor());
                }
            }
            
        }   
    }

    void onPlayerHitFloor()
    {
        character.GetComponent<CharacterAnimation>().PlayAnimation("DS_DeathByAbyssHit");
        Invoke("DeathAnimationFinished", 2f);
    }

    void DeathAnimationFinished()
    {
        InterludeController.instance.ShowDeathSceneUserInterface();
    }

    /// <summary>
    /// Takes effect only if set before the fall timer reaches the current limit.
    /// </summary>
    public void ChangeMaxDuraction(float newMaxDuration)
    {
        MAX_FALLING_DURATION = newMaxDuration;
    }
}
