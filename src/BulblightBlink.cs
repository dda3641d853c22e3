/*
 * Flashes a light sprite on and off at random intervals with a small state machine run from
 * Update: each on period, usually short and sometimes long, is followed by a brief off period, and
 * each period's length is drawn fresh when it begins.
 */
using UnityEngine;

public class BulblightBlink : MonoBehaviour {
    private enum BLINK_STATE { ON_SHORT, ON_LONG, OFF };
    public SpriteRenderer lightSprite;
    private BLINK_STATE currentState;
    public float K_MIN_ON_SHORT_SECONDS = 0.35f;
    public float K_MAX_ON_SHORT_SECONDS = 2f;
    public float K_MIN_ON_LONG_SECONDS = 2f;
    public float K_MAX_ON_LONG_SECONDS = 5f;
    public float K_MIN_OFF_SECONDS = 0.1f;
    public float K_MAX_OFF_SECONDS = 0.5f;

    private float currentTime;
    private float maxTime;
    private float longTimeProbability = 0.25f;
    private float ANIMATION_DURATION = 0.35f;

    // Use this for initialization
    void Start () {
        currentState = BLINK_STATE.ON_SHORT;
        currentTime = 0;
        maxTime = GetRandom(K_MIN_ON_SHORT_SECONDS, K_MAX_ON_SHORT_SECONDS);
    }

    float GetRandom (float maxTime, float minTime){
        float random = 0;
        random = Random.Range(minTime, maxTime);

        return random;
    }

    void Update () {
        currentTime += Time.deltaTime;
        // When the current period runs out, the timer restarts from zero and the next state and
        // its length are chosen; any time beyond maxTime is dropped.
        if (currentTime >= maxTime){
            currentTime = 0;
            switch (currentState){
                case BLINK_STATE.ON_SHORT:
                case BLINK_STATE.ON_LONG:
                    currentState = BLINK_STATE.OFF;
                    maxTime = GetRandom(K_MIN_OFF_SECONDS, K_MAX_OFF_SECONDS);
                    lightSprite.enabled = false;
                break;
                case BLINK_STATE.OFF:
                    float shortOrLongRandom = GetRandom(0f,1f);
                    // With longTimeProbability at 0.25, a draw of 0.2 gives a long on period of 2
                    // to 5 seconds, while 0.6 gives a short one of 0.35 to 2 seconds.
                    if(shortOrLongRandom <= longTimeProbability){
                        currentState = BLINK_STATE.ON_LONG;
                        maxTime = GetRandom(K_MIN_ON_LONG_SECONDS, K_MAX_ON_LONG_SECONDS);
                    }else{
                        currentState = BLINK_STATE.ON_SHORT;
                        maxTime = GetRandom(K_MIN_ON_SHORT_SECONDS, K_MAX_ON_SHORT_SECONDS);
                    }
                    lightSprite.enabled = true;
                break;
            }
        }
    }
}
