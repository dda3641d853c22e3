/*
 * Lays out and animates the item detail panel. Initialize records the resting positions of the
 * name, line and description, and sizes the text to the screen. SetupItemDescription fills in the
 * text and sprite, snaps the elements to a hidden, offset state, and 0.1 seconds later tweens them
 * back in sequence. HideDescription turns everything off and tells InventoryController that the
 * panel closed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ItemDescriptionController : MonoBehaviour
{

	public Image backgroundImage;
	public GameObject nameGO;
	public GameObject descriptionGO;
	public GameObject imageGO;
	public GameObject detailBackgroundGO;
	public GameObject lineSeparatorGO;
	public GameObject closeImageGO;
	public Canvas ScreenCanvas_CODE;

	Vector3 linePosition;
	Vector3 namePosition;
	Vector3 descriptionPosition;
	RectTransform descriptionRect;

    private float SPEED_TEXT_ALPHA = 0.5f;
    private float SPEED_LINE_SEPARATOR = 0.75f;

	float marginToSubstract;

	float canvasScale;
	CanvasScaler canvasScalerComponent;

	void Update()
	{
		if(gameObject.activeSelf)
		{
			if(descriptionRect != null)
			{

                // Each frame the description width is reset to half the screen in canvas units
                // minus the 40 margin. For example, width 1920 at scale factor 2 gives 480 - 40 =
                // 440.
                canvasScale = canvasScalerComponent.scaleFactor;

                float initialTextWidth = Screen.width * 0.5f / canvasScale;
                float finalTextWidth = initialTextWidth - marginToSubstract;
                descriptionRect.sizeDelta = new Vector2(finalTextWidth, descriptionRect.sizeDelta.y);   
			}else{
				return;
			}
		}
	}

	public void Initialize()
	{

		linePosition = lineSeparatorGO.transform.localPosition;
		namePosition = nameGO.transform.localPosition;
		
		descriptionRect = descriptionGO.GetComponent<RectTransform>();
		canvasScalerComponent = ScreenCanvas_CODE.GetComponent<CanvasScaler>();
		
		canvasScale = canvasScalerComponent.scaleFactor;
		marginToSubstract = 40f;

		float initialTextWidth = Screen.width * 0.5f / canvasScale;
        float finalTextWidth = initialTextWidth - marginToSubstract;
        descriptionRect.sizeDelta = new Vector2(finalTextWidth, descriptionRect.sizeDelta.y);
		
		// Read after the width change; this is the resting point ShowElements slides the
		// description back to.
		descriptionPosition = descriptionGO.transform.localPosition;

		// Wide screens shift the image left. Width 1920 with PerfectPixel.scale 2 gives -(960 *
		// 0.25) + 10 = -230.
		if(Screen.width > 960)
        {    
			float xOffset = (Screen.width / PerfectPixel.scale) * 0.5f * 0.5f;
            xOffset = xOffset * -1f;
            xOffset += 10;
            RectTransform imgRectTrans = imageGO.GetComponent<RectTransform>();
            imgRectTrans.anchoredPosition = new Vector2(xOffset, imgRectTrans.anchoredPosition.y);
        }
	}

	public void SetupItemDescription(string name, string description, Sprite bigImage){
		//anims
		nameGO.GetComponent<Text>().text = name;
		descriptionGO.GetComponent<Text>().text = description;

		imageGO.GetComponent<Image>().sprite = bigImage;

		linePosition = lineSeparatorGO.transform.localPosition;

		// Forces layout so the text rects reflect the new strings before ShowElements measures
		// their heights.
		Canvas.ForceUpdateCanvases();

		HideElements();
		// ShowElements is invoked by its string name, so renaming the method stops the call
		// without any compile error.
		Invoke("ShowElements", 0.1f);
	}

	void HideElements(){

		float moveDelta = 5;

		Color colorAux = nameGO.GetComponent<Text>().color;
		nameGO.GetComponent<Text>().color = new Color(colorAux.r, colorAux.g, colorAux.b, 0);
		float preferredHeightAux = nameGO.GetComponent<Text>().preferredHeight;
		// The name's y is fixed at 51 rather than taken from namePosition, and each text starts 5
		// units left of its resting x.
		nameGO.transform.localPosition = new Vector3(namePosition.x - moveDelta, 51f, 1f);

        colorAux = descriptionGO.GetComponent<Text>().color;
		descriptionGO.GetComponent<Text>().color = new Color(colorAux.r, colorAux.g, colorAux.b, 0);
		descriptionGO.transform.localPosition = new Vector3(descriptionPosition.x - moveDelta, descriptionPosition.y, 1f);
		
		colorAux = imageGO.GetComponent<Image>().color;
		imageGO.GetComponent<Image>().color = new Color(colorAux.r, colorAux.g, colorAux.b, 0);
		
		RectTransform rectTransformAux = lineSeparatorGO.GetComponent<RectTransform>();
		// The line height is set to 0 so ShowElements can grow it.
		lineSeparatorGO.GetComponent<RectTransform>().sizeDelta = new Vector2(rectTransformAux.sizeDelta.x, 0);
        lineSeparatorGO.transform.localPosition = new Vector3(linePosition.x, descriptionPosition.y, linePosition.z);
		
	}

    void ShowElements(){
		
        float currentDelay = 0.1f;
        RectTransform nameRect = nameGO.GetComponent<RectTransform>();

        imageGO.GetComponent<Image>().DOFade(1f, SPEED_TEXT_ALPHA).SetDelay(currentDelay = AlterDelay(currentDelay, 0f));
        nameGO.GetComponent<Text>().DOFade(1f, SPEED_TEXT_ALPHA).SetDelay(currentDelay = AlterDelay(currentDelay, 0.2f));
        nameGO.transform.DOLocalMoveX(namePosition.x, SPEED_TEXT_ALPHA).SetDelay(currentDelay);
		
		RectTransform descriptionRect = descriptionGO.GetComponent<RectTransform>();
		// The description is placed 2 units below the name's bottom edge, then only its x is
		// tweened back to rest.
		descriptionGO.transform.localPosition = new Vector3(44f, nameRect.localPosition.y - (nameRect.rect.height + 2f), 1f);

		// The description fades to half opacity, not to full.
		descriptionGO.GetComponent<Text>().DOFade(0.5f, SPEED_TEXT_ALPHA).SetDelay(currentDelay = AlterDelay(currentDelay, 0.15f));
		descriptionGO.transform.DOLocalMoveX(descriptionPosition.x, SPEED_TEXT_ALPHA).SetDelay(currentDelay);
		
        RectTransform lineRect = lineSeparatorGO.GetComponent<RectTransform>();
		
		float heightdescription = descriptionGO.GetComponent<RectTransform>().rect.height;
        lineSeparatorGO.transform.localPosition = new Vector3(linePosition.x, nameRect.localPosition.y - (nameRect.rect.height + 2f), 1f);

		// The line starts level with the description's top and grows to the description's height.
		lineSeparatorGO.GetComponent<RectTransform>().DOSizeDelta(new Vector2(lineRect.sizeDelta.x, heightdescription), SPEED_LINE_SEPARATOR).SetDelay(currentDelay = AlterDelay(currentDelay, 0.15f)).SetEase(Ease.OutFlash);;
	}
    private float AlterDelay(float prevDelay, float amount = 0.15f){
        prevDelay += amount;
        return prevDelay;
    }

	public void ToggleItemDescription(bool doShow){
		nameGO.SetActive(doShow);
		descriptionGO.SetActive(doShow);
		imageGO.SetActive(doShow);
		backgroundImage.enabled = doShow;
		detailBackgroundGO.SetActive(doShow);
		lineSeparatorGO.SetActive(doShow);
		closeImageGO.SetActive(doShow);
	}

	public void HideDescription(){
		ToggleItemDescription(false);
		gameObject.SetActive(false);
		InventoryController.instance.ItemDescriptionIsHidden();
		GeneralAudioHolder.instance.PlayEffect("close_button", 1.0f, false, 1f);
	}
}
