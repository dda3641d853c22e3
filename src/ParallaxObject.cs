using UnityEngine;

public class ParallaxObject : MonoBehaviour
{   
    // editor - must always put a transform here
    public Transform imageTransform = null;   
    public PARALLAX_DISTANCE parallaxDistance = PARALLAX_DISTANCE.CLOSE;
    // ~editor

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
