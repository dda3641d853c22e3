/*
 * Swings an Image's alpha between startValue and endValue without end: each frame eases it toward
 * the target picked by dir, then on arrival snaps, reverses dir and restarts the clock.
 */
using UnityEngine;

using UnityEngine.UI;

public class ImageAlphaOscillator : MonoBehaviour {

    Image image;
    public float startValue = 1f;
    public float endValue = 0.5f;
    float maxTime;
    float currentTime;
    public int dir = -1;
    public float speed = 0.1f;

    // Use this for initialization
    void Start () {
        maxTime = 1f;
        currentTime = 0f;
        image = gameObject.GetComponent<Image>();
	}
	
	// Update is called once per frame
	public void Update () {
        // A linear-step estimate used only for the arrival test below; it is never written to the
        // image.
        float oldAlpha = getAlpha() + speed * dir * Time.deltaTime;
        currentTime += Time.deltaTime * speed;
        // Lerping from the live alpha makes the motion ease out; with speed 0.1, currentTime
        // reaches maxTime 1 after 10 seconds.
        var newAlpha = Mathf.Lerp(getAlpha(), getAlphaDestiny(), currentTime / maxTime);
        setAlpha(newAlpha);
        float delta = Mathf.Abs(getAlphaDestiny() - oldAlpha);
        if(delta <= 0.01)
        {
            setAlpha(getAlphaDestiny());
            dir *= -1;
            currentTime = 0;
        }
	}

    void onEndAnimation()
    {

    }

    float getAlphaDestiny()
    {
        float alpha;
        if (dir > 0)
        {
            alpha = endValue;
        }
        else
        {
            alpha = startValue;
        }
        return alpha;
    }

    float getAlpha()
    {
        return image.color.a;
    }

    void setAlpha(float newAlpha)
    {
        Color newColor = image.color;
        newColor.a = newAlpha;
        image.color = newColor;
    }
}
