/*
 * Flickers a Light between two intensities at random intervals and, if a sprite is set, hides or
 * shows that sprite with each change.
 */
using UnityEngine;

public class LightEffector : MonoBehaviour 
{
    public HouseId activeInHouseId;
    public bool forceActive = false;
    public SpriteRenderer spriteRenderer;
	private Light currentLight;
	
	private float nextChangeTime;
	private float nextChangeCounter;
	private bool instensityIsMin;
	private bool hasSpriteRenderer;

	public float K_MIN_CHANGE_SECONDS = 0.04f;
	public float K_MAX_CHANGE_SECONDS = 0.5f;
	public float K_INTENSITY_MIN = 0.3f;
	public float K_INTENSITY_MAX = 3.5f;
	
	void Start () 
	{
        // The component switches itself off only when an InterludeController exists, its house
        // differs and forceActive is false; a disabled component gets no Update calls.
        if (InterludeController.instance && InterludeController.instance.currentHouseId != activeInHouseId && forceActive == false)
        {
            this.enabled = false;
        }
        else
        {
            currentLight = GetComponent<Light>();

            if (spriteRenderer != null)
            {
                hasSpriteRenderer = true;
            }
        }
	}

	void Update () 
	{
	    nextChangeCounter += Time.deltaTime;
		if(nextChangeCounter > nextChangeTime)
		{
			// Each change flips intensity: going to K_INTENSITY_MAX sets sprite alpha to 0, going
			// to K_INTENSITY_MIN sets it to 1, so the sprite shows only while the light is dim.
			currentLight.intensity = (instensityIsMin) ? K_INTENSITY_MAX : K_INTENSITY_MIN;
            if (instensityIsMin)
            {
                if (spriteRenderer != null)
                {
                    SetAlpha(spriteRenderer, 0f);
                }
            }
            else
            {
                if (spriteRenderer != null)
                {
                    SetAlpha(spriteRenderer, 1f);
                }
            }
            
			instensityIsMin = !instensityIsMin;
			nextChangeCounter = 0;
			// nextChangeTime starts at 0, so the first frame flips at once; later gaps fall
			// between 0.04 and 0.5 seconds by default.
			nextChangeTime = Random.Range(K_MIN_CHANGE_SECONDS, K_MAX_CHANGE_SECONDS);
		}
	}

    void SetAlpha (SpriteRenderer sp, float alpha){
        sp.color = new Color(sp.color.r, sp.color.g, sp.color.b, alpha);
    }
}
