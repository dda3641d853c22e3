/*
 * One button of the save/disconnect prompt. A click plays the unselect sound for CONTINUE and the
 * select sound otherwise, then forwards its itemID to the prompt's OnButtonClicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisconnectButton : MonoBehaviour {
	private enum Position {
		NORMAL,
		INDENTED
	};

	public Image iconImage;
	public SaveDisconnectPrompt saveDisconnectPrompt;
	public DisconnectID itemID;

	void Awake () {
		PreInitialize();
	}

	// Use this for initialization
	void Start () {
		Initialize ();
	}

	void OnDestroy() {
	}

	protected void PreInitialize() {
	}

	protected void Initialize () {
	}


	public void DoClick() {
		if (itemID == DisconnectID.CONTINUE) {
			GeneralAudioHolder.instance.PlayEffect ("itemMenu_Unselect");
		} else {
			GeneralAudioHolder.instance.PlayEffect ("itemMenu_Select");
		}
		saveDisconnectPrompt.OnButtonClicked (itemID);
		Invoke("Unselected", 0.1f);
	}

	/// <summary>
	/// The press handler takes the same path as a click.
	/// </summary>
	public void DoOnPress() {
		DoClick();
	}
}
