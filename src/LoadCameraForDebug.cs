/*
 * Points this object's Canvas at the camera tagged MainCamera after every scene load and on each
 * SceneEvent of type 1. If isUserInterface is set, it also moves the canvas to the UserInterface
 * sorting layer. The scene-load hook follows OnEnable and OnDisable, while the event listener
 * lasts from Awake to OnDestroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadCameraForDebug : MonoBehaviour
{
    public bool isUserInterface;

    private void Awake()
    {
        EventManager.Instance.AddListener<SceneEvent> (OnSceneEvent);
    }

    private void OnDestroy()
    {
        if (EventManager.Instance != null) {
            EventManager.Instance.RemoveListener<SceneEvent>(OnSceneEvent);
        }
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        // Both branches request the camera tagged MainCamera, whatever the build index.
        if (scene.buildIndex == 2)
        {
            LoadCamera("MainCamera");
        }
        else
        {
            LoadCamera("MainCamera");
        }
    }

    void OnSceneEvent(SceneEvent e)
    {
        // Type 1 is SCENE_INTERACTION in SceneEvent.SceneEventType.
        if (e.type == 1)
        {
            if (e.id == 2)
            {
                LoadCamera("MainCamera");
            }
            else
            {
                LoadCamera("MainCamera");
            }
        }
    }

    void LoadCamera(string cameraID)
    {
        GameObject cameraObject = GameObject.FindGameObjectWithTag(cameraID);

        // If no object carries the tag, the canvas keeps its current camera.
        if (cameraObject != null)
        {
            Camera newCamera = cameraObject.GetComponent<Camera>();

            // A Canvas must sit on this same object.
            Canvas canvas = GetComponent<Canvas>();

            canvas.worldCamera = newCamera;
            if (isUserInterface)
            {
                canvas.sortingLayerName = "UserInterface";
                // planeDistance only affects a canvas in Screen Space - Camera mode.
                canvas.planeDistance = 10;
            }
        }
    }
}
