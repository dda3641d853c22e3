/*
 * Keeps one scene-wide instance that shows or hides two telescope death sprites in response to
 * InterludeDeathElementsEvent. Awake settles which object is the instance, subscribes it and hides
 * both sprites, after which each event sets one sprite's enabled flag.
 */
using UnityEngine;

public class DeathElementsController : MonoBehaviour
{
    public SpriteRenderer telscopeDeathPre;
    public SpriteRenderer telscopeDeathPost;

    public static DeathElementsController instance;

    private void Awake()
    {
        // A duplicate is destroyed only when more than one of these exists and an instance is
        // already set; if the earlier instance was destroyed, Unity's null comparison treats it as
        // null and this one becomes the instance.
        if (FindObjectsOfType(typeof(DeathElementsController)).Length > 1 && instance != null)
        {
            if (instance != this) {
                Destroy(gameObject);
            }
        }
        else
        {
            instance = this;

            EventManager.Instance.AddListener<InterludeDeathElementsEvent>(OnDeathElementsEvent);
            Initialize();
        }
    }

    private void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<InterludeDeathElementsEvent>(OnDeathElementsEvent);
        }
    }

    private void OnDeathElementsEvent(InterludeDeathElementsEvent e)
    {
        PerformActionElement(e.eventID, e.shouldEnableDisable);
    }

    private void PerformActionElement(InterludeDeathElementEventID eventID, bool shouldEnableDisable)
    {
        ActiveElementIfNeeded(eventID, shouldEnableDisable);
    }

    public void Initialize()
    {
        telscopeDeathPre.enabled = false;
        telscopeDeathPost.enabled = false;
    }

    public void ActiveElementIfNeeded(InterludeDeathElementEventID elementID, bool isActive)
    {
        // IDs other than the two telescope ones are ignored.
        switch (elementID)
        {
            case InterludeDeathElementEventID.TelescopeDeathPreEventID:
                telscopeDeathPre.enabled = isActive;
                break;

            case InterludeDeathElementEventID.TelescopeDeathPostEventID:
                telscopeDeathPost.enabled = isActive;
                break;
        }
    }
}
