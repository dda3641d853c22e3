using UnityEngine.UI;
using UnityEngine;

public class BondingLiquidsController : MonoBehaviour
{
    public Text liquidsLabelText;
    private string liquidsCaption;
    // Use this for initialization
    void Start () {
		
	}

    void OnEnable()
    {
        // "$CharacterStatus" is used directly as a key under "Mood/", with no brackets, unlike the
        // other mood labels.
        string characterStatus = FlowController.instance.variableStorage.GetValue("$CharacterStatus").AsString;
        string liquidsLabel = I2.Loc.ScriptLocalization.Get("Mood/" + characterStatus);
        // The label follows the caption the screen was built with, once per opening.
        if (liquidsCaption == null) liquidsCaption = liquidsLabelText.text;
        liquidsLabelText.text = liquidsCaption + "\n<color=#81FFEBFF>" + liquidsLabel + "</color>";
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
