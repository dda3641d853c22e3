/*
 * Moves a Light's intensity up and down each frame between the bounds held in values, reversing at
 * each bound. The edgeValues range limits those bounds.
 */
using UnityEngine;

public class LightIntensityAnimator : MonoBehaviour
{
    Light lt;

    public float velocity;
    private Vector2 edgeValues = new Vector2(0f, 8f);
    public Vector2 values = Vector2.zero;
    int dir = 1;

    // Use this for initialization
    void Start()
    {
        lt = GetComponent<Light>();
        // This clamps values into edgeValues. With the defaults, values (0,0) stays (0,0), so the
        // light stays at 0 unless values are set in the Inspector.
        values = new Vector2(Mathf.Max(edgeValues.x, values.x), Mathf.Min(edgeValues.y, values.y));
    }

    public void ChangeEdgeValues(float minEdge, float maxEdge)
    {
        edgeValues = new Vector2(minEdge, maxEdge);
        // Calls made before Start are clamped again by Start against the edges in force at that
        // time.
        values = new Vector2(Mathf.Max(edgeValues.x, values.x), Mathf.Min(edgeValues.y, values.y));
    }

    // Update is called once per frame
    void Update()
    {
        // The step is a fixed amount per frame, and Time.deltaTime is not applied to it.
        float intensity = lt.intensity + velocity * dir;

        if (dir > 0)
        {
            if (intensity > values.y)
            {
                intensity = values.y;
                dir *= -1;
            }
        }
        else
        {
            if (intensity < values.x)
            {
                intensity = values.x;
                dir *= -1;
            }
        }
        lt.intensity = intensity;
    }

}
