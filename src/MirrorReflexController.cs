/*
 * Reveals two mirror objects when a mirror reflex start animation event arrives, the first after 3
 * seconds and the second after 12, using DOTween delayed calls.
 */
using UnityEngine;
using DG.Tweening;

public class MirrorReflexController : MonoBehaviour
{
    public GameObject mirror1;
    public GameObject mirror2;

    void Awake()
    {
        // Both mirrors stay hidden until the event arrives.
        mirror1.SetActive(false);
        mirror2.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Subscribes in Start with no null check on EventManager.Instance; OnDestroy removes the
        // listener the same way.
        EventManager.Instance.AddListener<InterludeAnimationEvent>(OnAnimationEvent);
    }

    void OnAnimationEvent(InterludeAnimationEvent e) {
        if (e.eventID == InterludeAnimationEvent.EventID.MIRROR_REFLEX_START) {
            DOVirtual.DelayedCall(3, () => { mirror1.SetActive(true); });
            DOVirtual.DelayedCall(12, () => { mirror2.SetActive(true); });   
        }
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<InterludeAnimationEvent>(OnAnimationEvent);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
