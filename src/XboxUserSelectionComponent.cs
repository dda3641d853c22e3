using GlobalSpace;
using UnityEngine;
using InControl;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#if UNITY_XBOXONE
public class XboxUserSelectionComponent : MonoBehaviour
{
    public SplashLoadingController splashLoadingController;
	public Text usernameText;
	public Image userImage;
	public Image startLabel;
	private bool wasReadyToStart;
	private XboxPlatform xboxPlatform;
	
    private float SPEED = 0.5f;

    private void Awake() {
		if (PlatformsWrapper.instance.platformType != Platform.XBOX){
       		Destroy(this.gameObject);
        }    
    }
	
    void Update () {
	
        User currentUser = PlatformsWrapper.instance.platform.GetCurrentUser();
        xboxPlatform = (XboxPlatform) PlatformsWrapper.instance.platform;       
		bool almostLoggedIn = currentUser != null && PersistenceWrapper.Instance.isDataLoaded;
       
		if (!almostLoggedIn)
        {
			usernameText.text = string.Empty;
			userImage.color = new Color(userImage.color.r, userImage.color.g, userImage.color.b, 0);
			userImage.sprite = null;
        }

		if (wasReadyToStart && !almostLoggedIn)
		{
			splashLoadingController.ShowLoadingText();
			userImage.sprite = null;
		} 
		else if (!wasReadyToStart && almostLoggedIn)
		{
		}
       
       if (almostLoggedIn)
       {
      		usernameText.text = currentUser.name;
			if (xboxPlatform.gamerPicLoaded && userImage.sprite == null)
			{
		       	Rect picRect = new Rect(0, 0, 64, 64);
	            Sprite userSprite = Sprite.Create(xboxPlatform.gamerPic, picRect, new Vector2(0.0f, 0.0f), 1.0f);
				userImage.sprite = userSprite;
				userImage.color = new Color(userImage.color.r, userImage.color.g, userImage.color.b, 0);
				userImage.DOFade(1.0f, SPEED);
			}
       }       
        
		if (InputController.instance.WasPressedInput(InputControlType.Action4))
        {
            PlatformsWrapper.instance.platform.DoRequestLogin();
        }
		else if (almostLoggedIn && InputController.instance.WasPressedInput(InputControlType.Action1))
		{
			splashLoadingController.ShowLoadingText();
			PlatformsWrapper.instance.LoadInitialScene();
		}
		
		wasReadyToStart = almostLoggedIn;
    }
   
}
#endif
