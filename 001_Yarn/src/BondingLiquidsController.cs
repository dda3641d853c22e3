using UnityEngine.UI;
using UnityEngine;

public class BondingLiquidsController : MonoBehaviour
{
    public Text liquidsLabelText;
    // Use this for initialization
    void Start () {
		
	}

    void OnEnable()
    {
        // "$CharacterStatus" is used directly as a key under "Mood/", with no brackets, unlike the
        // other mood labels.
        string characterStatus = FlowController.instance.variableStorage.GetValue("$CharacterStatus").AsString;
        string liquidsLabel = I2.Loc.ScriptLocalization.Get("Mood/" + characterStatus);
        // Appends on every enable, so the label grows each time this object is shown again.
        liquidsLabelText.text += "\n<color=#81FFEBFF>" + liquidsLabel + "</color>";
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
