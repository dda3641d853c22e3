/*
 * Queues one OnScreenAppearing event, tagged with the inspector-set type, the first time this
 * object's collider rectangle overlaps the main camera's view. Start measures both rectangles once
 * and then runs CheckActivation, which also runs every frame. CheckActivation recentres only the
 * camera rectangle, and after the first overlap it stops checking for good.
 */
using UnityEngine;

public class CheckOnScreenAppearing : MonoBehaviour {

    private bool[] lightsState;
    private bool[] spritesState;

    private Transform cameraTransform;

    Rect cameraBoundingRect;
    Rect hitBoundingRect;
    bool cameraDoesCollide = false;

    public OnScreenAppearingType type;

    // Use this for initialization
    void Start () {

        Camera mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        cameraTransform = mainCamera.transform;

        // Orthographic size is half the view height, and the half-width scales it by the screen
        // aspect. For example, size 5 on a 1920x1080 screen gives a half-width of 5*1920/1080 ≈
        // 8.89, so the rectangle is about 17.8 by 10 world units.
        float camHeight = mainCamera.orthographicSize;
        float camWidth = (camHeight * Screen.width) / Screen.height;

        cameraBoundingRect.center = cameraTransform.position;
        cameraBoundingRect.size = new Vector2(camWidth * 2, camHeight * 2);


        var collider = GetComponent<BoxCollider2D>();
        // Built once from the collider's world position, lossy-scaled offset and bounds, so later
        // movement or rescaling of this object does not change it.
        hitBoundingRect.center = collider.transform.position +
            new Vector3(
                transform.lossyScale.x * collider.offset.x,
                transform.lossyScale.x * collider.offset.y, 0)
            - collider.bounds.extents;
        hitBoundingRect.size = new Vector2(
            collider.bounds.extents.x * 2,
            collider.bounds.extents.y * 2);

        CheckActivation();
    }

    // Update is called once per frame
    void Update () {
        CheckActivation();
    }

    void CheckActivation() {
        // Once the overlap has been seen, every later frame returns here without doing any work.
        if (cameraDoesCollide) {
            return;
        }


        // The camera rectangle keeps the size measured in Start; only its centre follows the
        // camera.
        cameraBoundingRect.center = cameraTransform.position;

        if (hitBoundingRect.Overlaps(cameraBoundingRect)) {
            // The flag is set before queuing, so the event is queued only once.
            cameraDoesCollide = true;
            EventManager.Instance.QueueEvent(new OnScreenAppearing(type));
        }
    }

    /// <summary>
    /// Treats position as the lower-left corner and draws the four edges of a box of the given size
    /// with debug lines.
    /// </summary>
    void DebugDrawColoredRectangle(Vector3 position, Vector2 size, Color color) {
        Debug.DrawLine(position, new Vector3(position.x + size.x, position.y, position.z), color);
        Debug.DrawLine(position, new Vector3(position.x, position.y + size.y, position.z), color);

        Debug.DrawLine(new Vector3(position.x, position.y + size.y, position.z),
            new Vector3(position.x + size.x, position.y + size.y, position.z), color);
        Debug.DrawLine(new Vector3(position.x + size.x, position.y + size.y, position.z),
            new Vector3(position.x + size.x, position.y, position.z), color);
    }
}
