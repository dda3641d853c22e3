using UnityEngine;

/// <summary>
/// Display an object only if the game is running on an Android TV box
/// </summary>
public class DisplayIfTVBox : MonoBehaviour
{
    /// <summary>
    /// On any device not detected as an Android TV box, this object is destroyed at Start.
    /// </summary>
    void Start()
    {
        bool destroyObject = false;
        if (!DetectAndroidTV.isAndroidTV())
        {
            destroyObject = true;
        }
        if (destroyObject)
        {
            Destroy(this.gameObject);
        }
    }
}
