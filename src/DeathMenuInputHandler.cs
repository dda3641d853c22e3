/*
 * Drives the death menu with a controller. A left-stick press moves focus, starting at
 * initialFocusButton and then jumping to whichever collider LookAroundForAPiece finds around the
 * current button's reference point. Action1 presses the focused button. Roll-over, roll-out and
 * click go to whichever of three button component types the GameObject carries, checked in a fixed
 * order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;
using InControl;

public class DeathMenuInputHandler : MonoBehaviour {

    public GameObject initialFocusButton;
    public DeathMenuChilds deathMenuChilds;

    private LookForCollider2D lookForCollider2D;

    /// <summary>
    /// Null until the first stick press, which always focuses initialFocusButton.
    /// </summary>
    private GameObject currentFocusedButton;

    /// <summary>
    /// Set to true when an ItemDeathButton is pressed.
    /// </summary>
    private bool isExitOpen;

    public ItemDeathButton itemButtonCancel;
    // Use this for initialization
    void Start () {
        isExitOpen = false;
        lookForCollider2D = this.GetComponent<LookForCollider2D>();
    }
	
	// Update is called once per frame
	void Update () {

        if (InputController.instance.WasPressedLeftStick()) {
            GameObject nextButton = null;
            // Focus starts at the configured button; later presses search from the current
            // button's reference point and keep focus when nothing is found.
            if (currentFocusedButton == null) {
                nextButton = initialFocusButton;
            } else {
                Vector3 pos = GetCenterForButton(currentFocusedButton);
                Collider2D col = lookForCollider2D.LookAroundForAPiece(currentFocusedButton, pos,true);
                if (col != null) {
                    nextButton = col.gameObject;
                }
            }


            if (nextButton != null) {
                // The old button is rolled out before the new one is rolled over, so only one
                // button shows the roll-over.
                if (currentFocusedButton != null) {
                    FocusOnButton(currentFocusedButton, false);
                }
                FocusOnButton(nextButton, true);
                currentFocusedButton = nextButton;
                
                if(currentFocusedButton.name == "ContinueButton" ) {// si estamos en el boton de sali 
                    if (deathMenuChilds.submenuActive) {//y el boton de submenuexit esta activo desactivale
                        DeathMenuController.instance.OnItemClicked(itemButtonCancel.gameObject);
                    }
                }
            }
        }

        // Acts on the press itself, not on release.
        if (InputController.instance.WasPressedInput(InputControlType.Action1)) {

            if (currentFocusedButton != null) {
                PressDownOnButton(currentFocusedButton);

            }
        }


        if (currentFocusedButton != null && InputController.instance.IsPressedLeftStick()) {
            Vector3 pos = GetCenterForButton(currentFocusedButton);
            Collider2D col = lookForCollider2D.LookAroundForAPiece(currentFocusedButton, pos,true);
        }

    }



    /// <summary>
    /// Sends roll-over or roll-out depending on focus and returns the button; a null button returns
    /// null.
    /// </summary>
    GameObject FocusOnButton(GameObject button, bool focus) {
        if (button == null) {
            return null;
        }

        if (focus) {
            DoRollOver(button);
        } else {
            DoRollOut(button);
        }
        return button.gameObject;
    }



    /// <summary>
    /// Checks component types in order; a button carrying none of them gets no roll-over.
    /// </summary>
    void DoRollOver(GameObject button) {
        if (button.GetComponent<ChangeChapterButton>()) {
            button.GetComponent<ChangeChapterButton>().DoRollOver();
        } else if (button.GetComponent<ItemDeathButton>()) {
            button.GetComponent<ItemDeathButton>().DoRollOver();
        } else if (button.GetComponent<RestartButton>()) {
            button.GetComponent<RestartButton>().DoRollOver();
        }

    }

    void DoRollOut(GameObject button) {
        if (button.GetComponent<ChangeChapterButton>()) {
            button.GetComponent<ChangeChapterButton>().DoRollOut();
        } else if (button.GetComponent<ItemDeathButton>()) {
            button.GetComponent<ItemDeathButton>().DoRollOut();
        } else if (button.GetComponent<RestartButton>()) {
            button.GetComponent<RestartButton>().DoRollOut();
        }


    }

    /// <summary>
    /// RestartButton is checked before ItemDeathButton here, unlike in the roll-over methods; only
    /// the item button path sets isExitOpen.
    /// </summary>
    void PressDownOnButton( GameObject button) {

        if (button.GetComponent<ChangeChapterButton>()) {
            button.GetComponent<ChangeChapterButton>().DoChange();
        } else if (button.GetComponent<RestartButton>()) {
            button.GetComponent<RestartButton>().DoClick();
        } else if (button.GetComponent<ItemDeathButton>()) {
            isExitOpen = true;
            button.GetComponent<ItemDeathButton>().DoClick();
        }

    }

    /// <summary>
    /// Reference point for the neighbour search: half the rect height below the transform position,
    /// plus half the width to the right for item buttons. For example, a 200×60 item button gives
    /// position + (100, -30).
    /// </summary>
    Vector3 GetCenterForButton(GameObject button) {

        if (button.GetComponent<ChangeChapterButton>()) {
            RectTransform targetTransform = button.GetComponent<RectTransform>();
            return targetTransform.position + new Vector3(0, -targetTransform.rect.height * 0.5f);

        } else if (button.GetComponent<ItemDeathButton>()) {
            RectTransform targetTransform = button.GetComponent<RectTransform>();

            return targetTransform.position + new Vector3(targetTransform.rect.width * 0.5f, -targetTransform.rect.height * 0.5f);

        } else {
            RectTransform targetTransform = button.GetComponent<RectTransform>();
            return targetTransform.position + new Vector3(0, -targetTransform.rect.height * 0.5f);
        }

    }


}
