/*
 * Turns the listed lights and sprite renderers off while the main camera's view rectangle does not
 * overlap this object's box collider area, and back on when it does. Start measures both
 * rectangles and records the initial enabled states, then CheckActivation runs at start and every
 * frame, acting only when the overlap changes.
 */
using UnityEngine;


public class PerformanceActivator : MonoBehaviour
{
    public Light[] lightsArray;
    public SpriteRenderer[] spritesArray;

    bool[] lightsState;
    bool[] spritesState;

    Transform cameraTransform;
    Rect cameraBoundingRect;
    Rect floorBoundingRect;
    /// <summary>
    /// Starts true, so if the camera begins out of range the first check saves the current states
    /// and disables everything at once.
    /// </summary>
    bool cameraDoesCollide = true;

	// Use this for initialization
	void Start ()
    {
        Camera cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        cameraTransform = cam.transform;

        float camHeight = cam.orthographicSize;
        // Orthographic size is half the view height, so with size 5 on a 1920×1080 screen the
        // half-width is 5 × 1920 / 1080 ≈ 8.89 and the rectangle is about 17.78 × 10.
        float camWidth = camHeight * Screen.width / Screen.height;

        cameraBoundingRect.center = cameraTransform.position;
        cameraBoundingRect.size = new Vector2(camWidth * 2, camHeight * 2);

        BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();

        floorBoundingRect.center = boxCollider.transform.position + new Vector3(transform.lossyScale.x * boxCollider.offset.x, transform.lossyScale.x * boxCollider.offset.y, 0) - boxCollider.bounds.extents;
        floorBoundingRect.size = new Vector2(boxCollider.bounds.extents.x * 2, boxCollider.bounds.extents.y * 2);

        // Initial states are recorded here so a restore has values even if the camera starts in
        // range.
        lightsState = new bool[lightsArray.Length];
        for(int i = 0; i < lightsArray.Length; i++)
        {
            lightsState[i] = lightsArray[i].enabled;
        }

        spritesState = new bool[spritesArray.Length];
        for(int i = 0; i < spritesArray.Length; i++)
        {
            spritesState[i] = spritesArray[i].enabled;
        }

        CheckActivation();
    }
	
	// Update is called once per frame
	void Update ()
    {
        CheckActivation();
    }

    void CheckActivation()
    {
        // Move camera bounding rect
        cameraBoundingRect.center = cameraTransform.position;

        if (floorBoundingRect.Overlaps(cameraBoundingRect))
        {
            // Acts only on entering the overlap, restoring the states saved when the camera left.
            if (!cameraDoesCollide)
            {
                cameraDoesCollide = true;

                for(int i = 0; i < lightsArray.Length; i++)
                {
                    lightsArray[i].enabled = lightsState[i];
                }

                for(int i = 0; i < spritesArray.Length; i++)
                {
                    spritesArray[i].enabled = spritesState[i];
                }
            }
        }
        else
        {
            // Each component's current state is saved before it is disabled, so ones already off
            // stay off after the next restore.
            if (cameraDoesCollide)
            {
                cameraDoesCollide = false;

                for(int i = 0; i < lightsArray.Length; i++)
                {
                    lightsState[i] = lightsArray[i].enabled;
                    lightsArray[i].enabled = false;
                }

                for(int i = 0; i < spritesArray.Length; i++)
                {
                    spritesState[i] = spritesArray[i].enabled;
                    spritesArray[i].enabled = false;
                }
            }
        }
    }

    void DebugDrawColoredRectangle(Vector3 position, Vector2 size, Color color)
    {
        Debug.DrawLine(position, new Vector3(position.x + size.x, position.y, position.z), color);
        Debug.DrawLine(position, new Vector3(position.x, position.y + size.y, position.z), color);
        Debug.DrawLine(new Vector3(position.x, position.y + size.y, position.z), new Vector3(position.x + size.x, position.y + size.y, position.z), color);
        Debug.DrawLine(new Vector3(position.x + size.x, position.y + size.y, position.z), new Vector3(position.x + size.x, position.y, position.z), color);
    }
}
