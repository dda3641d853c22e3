using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

#if UNITY_XBOXONE
using GlobalSpace;

public class XboxUserInfoView : MonoBehaviour
{
	public Text usernameText;
	public Image userImage;
	public bool imageLoaded;
    private float SPEED = 0.5f;
    
    private void Awake()
    {
		if (PlatformsWrapper.instance.platformType != Platform.XBOX){
       		Destroy(this.gameObject);
        }
	}
    void Start ()
    {
		imageLoaded = false;
    }
	
    // Update is called once per frame
    void Update () {
	
        User currentUser = PlatformsWrapper.instance.platform.GetCurrentUser();
        XboxPlatform plat = (XboxPlatform) PlatformsWrapper.instance.platform;       
		if (currentUser == null)
            return;

        usernameText.text = currentUser.name;

		if (plat.gamerPicLoaded == false)
			return;

		if (imageLoaded == false){
		   	Rect picRect = new Rect(0, 0, 64, 64);
            Sprite userSprite = Sprite.Create(plat.gamerPic, picRect, new Vector2(0.0f, 0.0f), 1.0f);
			userImage.sprite = userSprite;
			userImage.color = new Color(userImage.color.r, userImage.color.g, userImage.color.b, 0);
			userImage.DOFade(1.0f, SPEED);	
			imageLoaded = true;	
		}
    }
}
#endif
