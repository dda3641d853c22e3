/*
 * Shows a fast-forward button only after the game has been completed. It hides the button again
 * when a node finishes or a Yarn command runs. Awake hides the button, stores the released sprite
 * and subscribes to four events. Every SentenceShowEvent rechecks the global "$gameCompleted"
 * value. Clicking queues a FastForwardEvent, and DoPress and DoRelease only swap the button
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class FastForwardButtonController : MonoBehaviour {

	public Sprite imagePressed;
	public Image image;

	public Button myButton;
	private NodesHistoryController nodesHistoryController;
	private bool isFirstSentence;

	/// <summary>
	/// Ensures OnDestroy removes the listeners just once, and only after Awake has added them.
	/// </summary>
	private bool listenersSetup;

	/// <summary>
	/// The sprite the image had at Awake, which DoRelease restores, so the image must show its
	/// unpressed sprite when Awake runs.
	/// </summary>
	private Sprite imageReleased;


		// Use this for initialization
	void Awake () {
		nodesHistoryController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<NodesHistoryController>();

		isFirstSentence = false;
		myButton.gameObject.SetActive (false);
		imageReleased = image.sprite;

		EventManager.Instance.AddListener<SentenceShowEvent>(OnSentenceShowEvent);
		EventManager.Instance.AddListener<NodeFinishedEvent>(OnNodeFinishedEvent);
		EventManager.Instance.AddListener<NewSentenceChatAppearEvent>(OnNewSentenceChatAppearEvent);
		EventManager.Instance.AddListener<YarnCommandEvent>(OnYarnCommandEvent);

		listenersSetup = true;
	}

	public void DoPress() {
		// pressed
		image.sprite = imagePressed;
	}

	public void DoRelease() {
		// released
		image.sprite = imageReleased;
	}

	void OnYarnCommandEvent(YarnCommandEvent e){
		myButton.gameObject.SetActive (false);
	}

	void OnNewSentenceChatAppearEvent(NewSentenceChatAppearEvent e){
	}

	void OnDestroy() {
		if (listenersSetup && EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<SentenceShowEvent>(OnSentenceShowEvent);
			EventManager.Instance.RemoveListener<NodeFinishedEvent>(OnNodeFinishedEvent);
			EventManager.Instance.RemoveListener<NewSentenceChatAppearEvent>(OnNewSentenceChatAppearEvent);
			EventManager.Instance.RemoveListener<YarnCommandEvent>(OnYarnCommandEvent);

			listenersSetup = false;
		}
	}

	/// <summary>
	/// Resets isFirstSentence together with hiding the button at the end of each node.
	/// </summary>
	void OnNodeFinishedEvent(NodeFinishedEvent e){
		isFirstSentence = false;
		myButton.gameObject.SetActive (false);
	}

	/// <summary>
	/// activeSelf reflects only the button object's own flag, not whether a parent is inactive.
	/// </summary>
	public bool isButtonActive(){
		return myButton.gameObject.activeSelf;
	}

	void OnSentenceShowEvent(SentenceShowEvent e){
		// The value is compared as a string; any value other than "yes", including null, leaves
		// the button's state unchanged rather than hiding it.
		if (FlowController.instance.variableStorage.GetGlobalValue ("$gameCompleted").AsString == "yes") {
			myButton.gameObject.SetActive (true);
		}
	}

	public void OnClickFastForward(){
		EventManager.Instance.QueueEvent (new FastForwardEvent ());
	}
}
