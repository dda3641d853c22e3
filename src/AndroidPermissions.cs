/*
 * Checks and requests the Android external storage read permission, fading in an educational panel
 * when the user should be asked and a denied panel when refused. Initialize runs the first check.
 * OnContinuePressed fades out the shown panel, waits for that fade, then requests the permission
 * and branches the same way. OnPermissionCallback must be assigned before either path reaches
 * Granted, because it is invoked directly.
 */
using DeltaDNA;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AndroidPermissions : Singleton<AndroidPermissions>
{

    public delegate void OnPermissionsCompleted();

    public OnPermissionsCompleted OnPermissionCallback;

    public CanvasGroup educationalGroup;

    public CanvasGroup deniedPermissionGroup;

    public Text educationalText;

    public Text deniedPermissionText;

    public Text debugText;

    /// <summary>
    /// Set by Show and read by ActionAfterContinuePressed to fade out whichever panel is on screen.
    /// </summary>
    private CanvasGroup currentGroup;
    
    private string READ_EXTERNAL_STORAGE_PERMISSION = "android.permission.READ_EXTERNAL_STORAGE";

    /// <summary>
    /// Fade duration in seconds, also used as the wait before requesting so the fade-out finishes
    /// first.
    /// </summary>
    private float SPEED = .5f;

    private string deniedPermissionName = "DeniedPermission";

    private string educationalName = "Educational";

    
    // Use this for initialization
    private void Start()
    {
        // Both panels start fully transparent and ignore input until Show fades one in.
        CompleteHide(educationalGroup);
        CompleteHide(deniedPermissionGroup);
    }

    private void CompleteHide(CanvasGroup canvasGroup)
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    public void Show(CanvasGroup canvasGroup)
    {
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        // Input is enabled at once while alpha tweens over SPEED seconds, so the panel accepts
        // clicks mid-fade.
        canvasGroup.DOFade(1, SPEED);

        currentGroup = canvasGroup;
    }

    public void Hide(CanvasGroup canvasGroup)
    {
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.DOFade(0, SPEED);
    }

    public void Initialize()
    {
        // Granted calls back at once, Denied shows the denied panel, ShouldAsk the educational
        // one, and other results do nothing.
        var result = AndroidRuntimePermissions.CheckPermission(READ_EXTERNAL_STORAGE_PERMISSION);
        debugText.text += "initial result " + result+ "\n";
        switch (result)
        {
            case AndroidRuntimePermissions.Permission.Granted:
                OnPermissionCallback();
                break;

            case AndroidRuntimePermissions.Permission.Denied:
                Show(deniedPermissionGroup);
                break;

            case AndroidRuntimePermissions.Permission.ShouldAsk:
                Show(educationalGroup);
                break;

            default:
                break;
        }
    }

    public void OnContinuePressed()
    {
        StartCoroutine(ActionAfterContinuePressed());
    }

    private IEnumerator ActionAfterContinuePressed()
    {
        Hide(currentGroup);
        yield return new WaitForSeconds(SPEED);
        // The result is returned from this call, so the coroutine branches on it straight away.
        var result = AndroidRuntimePermissions.RequestPermission(READ_EXTERNAL_STORAGE_PERMISSION);
        Debug.Log("PERMISSION result " + result);
        debugText.text += "After ask PERMISSION result "+ result + "\n";
        switch (result)
        {
            case AndroidRuntimePermissions.Permission.Granted:
                debugText.text += "PERMISSION Granted!" + result + "\n";
                OnPermissionCallback();
                break;

            case AndroidRuntimePermissions.Permission.Denied:
                Show(deniedPermissionGroup);
                break;

            case AndroidRuntimePermissions.Permission.ShouldAsk:
                Show(educationalGroup);
                break;

            default:
                break;
        }
    }
}
