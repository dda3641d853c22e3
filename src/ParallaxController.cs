/*
 * Moves the image of each listed parallax object sideways according to how far the object sits
 * from the main camera horizontally. Start caches each object's image transform and distance class
 * from its ParallaxObject component. Update recomputes the offsets only when the camera's x
 * position changes. The offset grows linearly with the object's horizontal distance from the
 * camera, measured in half screen widths, and is scaled by maxDisplacement and a per-distance
 * factor.
 */
using UnityEngine;

public class ParallaxController : MonoBehaviour
{

    // editor
    public GameObject[] objectsToParallax;
    public float maxDisplacement = 100.0f;
    public float percentDisplacement = 0.3f;
    // ~editor

    int totalObjects = 0;
    Transform[] spritesParallax;
    PARALLAX_DISTANCE[] parallaxDistances;

    Camera thisCamera;
    Transform cameraTransform;
    float screenWidth;
    float leftScreen;
    float rightScreen;
    float halfScreenWidth;
    float lastCameraXPosition;

    void Start()
    {
        totalObjects = objectsToParallax.Length;

        // Requires a GameObject tagged MainCamera that carries a Camera component.
        thisCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        cameraTransform = thisCamera.transform;

        screenWidth = Screen.width;
        halfScreenWidth = screenWidth * .5f;
        leftScreen = -halfScreenWidth;
        rightScreen = halfScreenWidth;
        // Because this starts at 0, Update does no work while the camera sits exactly at x = 0.
        lastCameraXPosition = 0;

        spritesParallax = new Transform[totalObjects];
        parallaxDistances = new PARALLAX_DISTANCE[totalObjects];

        for(int i = 0; i < totalObjects; i++) {
            GameObject obj = objectsToParallax[i];
            ParallaxObject parallaxComponent = obj.GetComponent<ParallaxObject>();
            string objectName = obj.name;
            // Every listed object must carry a ParallaxObject; the image transform is what gets
            // moved, not the listed object itself.
            spritesParallax[i] = parallaxComponent.imageTransform;
            parallaxDistances[i] = parallaxComponent.parallaxDistance;
        }
    }

    float GetParallaxPercent(PARALLAX_DISTANCE parallaxDistance) {
        // CLOSE moves the full amount, NORMAL 40 percent and FAR 25 percent; any other value keeps
        // the factor at 1.
        float parallaxPercent = 1;

        switch(parallaxDistance) {
            case PARALLAX_DISTANCE.CLOSE :
                parallaxPercent = 1;
                break;

            case PARALLAX_DISTANCE.NORMAL :
                parallaxPercent = .4f;
                break;

            case PARALLAX_DISTANCE.FAR :
                parallaxPercent = .25f;
                break;
        }

        return parallaxPercent;
    }

    // Update is called once per frame
    void Update()
    {
        float screenCenterToCameraX = cameraTransform.position.x;

        // The comparison is exact, so any change in camera x, however small, triggers a recompute
        // of every object.
        if( screenCenterToCameraX == lastCameraXPosition ) {
            return;
        }

        lastCameraXPosition = screenCenterToCameraX;

        float xDisplacement = 0;
        int iterIndex;
        float displacementPercent;
        float positionToApply;
        Vector3 positionToApplyVec3 = new Vector3(0,0,0);

        for(int i = 0; i < totalObjects; i++) {
            GameObject obj = objectsToParallax[i];
            Transform spriteParallax = spritesParallax[i];

            Vector3 cameraToObjectPosition = cameraTransform.InverseTransformDirection(obj.transform.position - cameraTransform.position);

            // The sign split and iterIndex cancel out, so the result equals the signed distance
            // divided by half the screen width.
            if(cameraToObjectPosition.x > 0) {
                displacementPercent = cameraToObjectPosition.x / halfScreenWidth;
                iterIndex = 1;
            }
            else {
                displacementPercent = -cameraToObjectPosition.x / halfScreenWidth;
                iterIndex = -1;
            }

            // Example: a screen 1920 wide gives halfScreenWidth 960. An object 480 units to the
            // right of the camera gives 0.5; times maxDisplacement 100 and the NORMAL factor 0.4,
            // that is an offset of +20.
            xDisplacement = displacementPercent * maxDisplacement * iterIndex * GetParallaxPercent(parallaxDistances[i]);

            positionToApply = xDisplacement;

            positionToApplyVec3.x = positionToApply;
            positionToApplyVec3.y = 0;
            positionToApplyVec3.z = 0;
            // Only x carries the offset; the image's local y and z are set to 0 on every
            // recompute.
            spriteParallax.transform.localPosition = positionToApplyVec3;
        }
    }
}
