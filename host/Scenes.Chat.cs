// Scenes 5 (the room view the loading screen leads to, where the story starts) and 6 (the screen view,
// "5_ScreenView"), and the chat they share: the story runner on the object tagged GameController and the screen
// (chat, reply buttons, input box, webcam, bonding and inventory tabs, quit prompt) under the object tagged
// ScreenController. Both survive scene loads, so the scene that comes second finds them already there.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Yarn.Unity;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The room view: the story starts on its SceneEvent (start, 5).</summary>
		static void Scene5()
		{
			MainCamera();
			ChatObjects(false);
		}

		/// <summary>The screen view. Played alone (no story runner came from scene 5), the runner starts at once, as
		/// the editor plays this scene with FlowController.isDebug set.</summary>
		static void Scene6()
		{
			MainCamera();
			ChatObjects(true);
		}

		/// <summary>The chat's objects, built only when none came from the scene before (they survive scene
		/// loads).</summary>
		public static void ChatObjects(bool startAtOnce)
		{
			if (UnityEngine.Object.FindObjectsOfType<FlowController>().Length > 0) return;

			GameObject runner = Make("FlowController");
			runner.tag = "GameController";
			// the runner resets the storage when it starts, so it comes before the FlowController that fills it
			DialogueRunner dialogue = runner.AddComponent<DialogueRunner>();
			FlowVariableStorage storage = runner.AddComponent<FlowVariableStorage>();
			storage.defaultVariables = new FlowVariableStorage.DefaultVariable[0];
			dialogue.variableStorage = storage;
			dialogue.dialogueUI = runner.AddComponent<DialogueUIController>();
			FlowController flow = runner.AddComponent<FlowController>();
			Make("YarnCustomCommands", runner.transform).AddComponent<YarnCustomCommands>();
			flow.scriptName = "Chapter1";
			flow.startNode = "E_0";
			flow.isDebug = startAtOnce;
			flow.dialogRunner = dialogue;
			flow.debugButtonsGO = UI("DebugCanvas", runner.transform);
			flow.debugButtonsGO.tag = "DebugCanvas";
			DebugMenuController debugMenu = flow.debugButtonsGO.AddComponent<DebugMenuController>();
			Button skip = UI("SkipButton", flow.debugButtonsGO.transform).AddComponent<Button>();
			debugMenu.skipButton = skip.gameObject;
			skip.onClick.AddListener(debugMenu.SkipScene);

			GameObject screen = UI("ScreenController");
			screen.tag = "ScreenController";
			QuinnMisspellingController misspelling = screen.AddComponent<QuinnMisspellingController>();
			misspelling.percentMisspellingPerChapter = new PercentMisspellingPerChapter();
			UserInterfaceController chat = screen.AddComponent<UserInterfaceController>();

			GameObject canvas = UI("ScreenCanvas", screen.transform);
			canvas.tag = "ScreenCanvas";
			canvas.AddComponent<Canvas>();
			canvas.AddComponent<CanvasScaler>();
			canvas.AddComponent<CanvasGroup>();
			flow.screenCanvasObject = canvas;
			flow.characterAnimator = ChatCharacter(canvas);
			chat.characterAnimation = flow.characterAnimator;

			Transform webcam = UI("Webcam", canvas.transform).transform;
			// the room behind the character, and the cracked glass shown once the device breaks
			Image background = UI("WebcamBackground", webcam).AddComponent<Image>();
			background.sprite = Auto(background.gameObject.AddComponent<BackgroundWebcamImageController>()).defaultImage;
			Image glass = UI("BrokenGlass", webcam).AddComponent<Image>();
			glass.sprite = new Sprite("broken_glass");
			glass.gameObject.AddComponent<BrokenGlassWebcamController>();
			flow.webCamAnimator = Auto(UI("WebcamEffects", webcam).AddComponent<WebCamEffectsAnimationSelector>());
			flow.webCamAnimator.animatorBackground.runtimeAnimatorController = WebcamEffect("BackgroundEffects", WebCamAnimatorStateEvents.AnimationLayer.BACK, "Lightning");
			flow.webCamAnimator.animatorForeground.runtimeAnimatorController = WebcamEffect("ForegroundEffects", WebCamAnimatorStateEvents.AnimationLayer.FORE, "Glitch");
			LiquidsController liquids = UI("Liquids", webcam).AddComponent<LiquidsController>();
			liquids.moodConfiguration = new[] {
				new MoodConfiguration { moodName = "CALM", redLevel = 0, yellowLevel = 1, blackLevel = 0, blueLevel = 2 },
				new MoodConfiguration { moodName = "SCARED", redLevel = 1, yellowLevel = 3, blackLevel = 2, blueLevel = 0 } };
			Auto(liquids);
			flow.liquidsController = liquids;
			OrganicWebcamAnimations organic = UI("OrganicAnimations", webcam).AddComponent<OrganicWebcamAnimations>();
			organic.organicAnimations = new[] { new OrganicWebcamAnimations.OrganicAnimaton { probability = 1, name = "ScratchHead" } };

			// chat panel: the recycled list of lines
			GameObject chatPanel = UI("ChatPanel", canvas.transform);
			Size(chatPanel, 180, 200);
			Image chatPanelImage = chatPanel.AddComponent<Image>();
			chatPanelImage.sprite = new Sprite("chat_panel");
			ChatWidthController width = chatPanel.AddComponent<ChatWidthController>();
			width.panelTransform = (RectTransform)chatPanel.transform;
			GameObject scrollObject = UI("ChatScroll", chatPanel.transform);
			Size(scrollObject, 180, 200);
			LoopVerticalScrollRect scroll = scrollObject.AddComponent<LoopVerticalScrollRect>();
			// the newest line at the bottom: filled from the last item, the content held at the view's bottom
			scroll.reverseDirection = true;
			scroll.content = (RectTransform)UI("Content", scrollObject.transform).transform;
			scroll.content.anchorMin = new Vector2(0, 0);
			scroll.content.anchorMax = new Vector2(1, 0);
			scroll.content.pivot = new Vector2(0.5f, 0);
			scroll.content.sizeDelta = Vector2.zero;
			scroll.cellPrefab = Engine.BuildPrefab(ChatSentenceCell);
			chat.scrollRect = scroll;
			chat.ChatScrollAnchor_GO = UI("ChatScrollAnchor", chatPanel.transform);
			chat.sentenceTemplate = UI("SentenceTemplate", canvas.transform);
			// measures the lines of a new sentence, unseen
			ChatText("Text", chat.sentenceTemplate.transform, 170).color = Color.clear;

			// reply buttons, the box the reply is typed into, the name field and send
			GameObject inputPanel = UI("InputPanel", canvas.transform);
			Size(inputPanel, 180, 40);
			InputButtonsController buttons = inputPanel.AddComponent<InputButtonsController>();
			buttons.inputPanelRectTransform = (RectTransform)inputPanel.transform;
			buttons.leftFeedbackButton = ChatReplyButton("LeftButton", inputPanel.transform, ButtonPosition.Left, -40);
			buttons.centerFeedbackButton = ChatReplyButton("CenterButton", inputPanel.transform, ButtonPosition.Center, 0);
			buttons.rightFeedbackButton = ChatReplyButton("RightButton", inputPanel.transform, ButtonPosition.Right, 40);
			GameObject inputBox = UI("InputBox", inputPanel.transform);
			Size(inputBox, 150, 12);
			Text reply = ChatText("ReplyText", inputBox.transform, 150);
			SentenceWriter writer = reply.gameObject.AddComponent<SentenceWriter>();
			InputTextController input = inputBox.AddComponent<InputTextController>();
			input.textElement = reply;
			input.sentenceWriter = writer;
			input.updateInputHeightScript = inputBox.AddComponent<UpdateInputTextHeight>();
			input.updateInputHeightScript.inputTextBox = (RectTransform)inputBox.transform;
			GameObject nameObject = UI("NameInputField", inputBox.transform);
			InputField nameField = nameObject.AddComponent<InputField>();
			nameField.textComponent = ChatText("Text", nameObject.transform, 150);
			InputNameScript nameScript = nameObject.AddComponent<InputNameScript>();
			nameField.onValueChanged.AddListener(nameScript.OnValueChanged);
			nameObject.SetActive(false);
			input.inputNameField = nameField;
			flow.nameInputField = nameField;
			SendButtonScript send = UI("SendButton", inputPanel.transform).AddComponent<SendButtonScript>();
			send.myButton = send.gameObject.AddComponent<Button>();
			send.gameObject.AddComponent<Image>().sprite = new Sprite("send");
			send.inputText = reply;
			send.nameInputText = nameField.textComponent;
			send.sendButtonController = send.gameObject.AddComponent<SendButtonController>();
			send.sendButtonController.myButton = send.myButton;
			Trigger(send.gameObject, EventTriggerType.PointerEnter, send.SendButtonEnter);
			Trigger(send.gameObject, EventTriggerType.PointerExit, send.SendButtonExit);
			Trigger(send.gameObject, EventTriggerType.PointerDown, send.SendButtonDown);
			send.myButton.onClick.AddListener(() => send.SendButtonUp(false));

			// quit prompt behind the power button
			GameObject disconnect = UI("DisconnectPanel", canvas.transform);
			SaveDisconnectPrompt prompt = Add<SaveDisconnectPrompt>("SaveDisconnectPrompt", disconnect.transform);
			ChatText("Question", prompt.promptParent.transform, 120).text = "QUIT?";
			DisconnectButton stay = ChatDisconnectButton("ContinueButton", prompt, DisconnectID.CONTINUE);
			DisconnectButton leave = ChatDisconnectButton("DisconnectButton", prompt, DisconnectID.DISCONNECT);
			chat.saveDisconnectPrompt = prompt;
			SaveDisconnectButton power = Add<SaveDisconnectButton>("PowerButton", canvas.transform);
			power.saveDisconnectPromp = prompt;
			power.gameObject.AddComponent<Button>().onClick.AddListener(power.SaveDisconnectButtonPressed);
			disconnect.SetActive(false);

			FastForwardButtonController fastForward = UI("FastForwardButton", canvas.transform).AddComponent<FastForwardButtonController>();
			fastForward.myButton = fastForward.gameObject.AddComponent<Button>();
			fastForward.image = fastForward.gameObject.AddComponent<Image>();
			fastForward.image.sprite = new Sprite("fast_forward");
			Auto(fastForward);
			fastForward.myButton.onClick.AddListener(fastForward.OnClickFastForward);

			// the gamepad's view of all this
			GameObject handler = UI("ChatInput", canvas.transform);
			// the inventory's cells are on the default layer (the selected one moves to layer 10)
			PadSearch(handler).layersMask = 1;
			ChatScreenInputHandler pad = handler.AddComponent<ChatScreenInputHandler>();
			// the screen that holds the chat and its tabs (the inventory tab hides the chat panel, not the pad)
			pad.chatScreen = canvas;
			pad.disconnectScreen = disconnect;
			pad.warningChatController = Auto(UI("ChatControlsWarning", canvas.transform).AddComponent<WarningChatController>());
			pad.buttonsController = buttons;
			pad.chatScroll = scroll;
			pad.chatLeftButton = buttons.leftFeedbackButton;
			pad.chatCenterButton = buttons.centerFeedbackButton;
			pad.chatRightButton = buttons.rightFeedbackButton;
			pad.powerButton = power;
			pad.disconnectOkButton = leave;
			pad.disconnectCancelButton = stay;
			pad.sendButton = send;
			pad.fastForwardButton = fastForward;
			ChatTabs(canvas, chatPanel, webcam, chat, pad);
			Auto(pad);
			foreach (Image hover in new[] { pad.chatHoverButton, pad.disconnectHoverButton }) { hover.sprite = new Sprite(hover.name); hover.gameObject.SetActive(false); }
			buttons.inputHandler = pad;
			Auto(chat);
			Auto(flow);
			// shown when the screen view starts (SceneEvent start, 6), once the story runner is up
			canvas.SetActive(false);
		}

		/// <summary>The character on the webcam, whose animator states tell the selector when they have played (the
		/// look down ends in writing, which lets a line be typed).</summary>
		static CharacterAnimationSelector ChatCharacter(GameObject canvas)
		{
			CharacterAnimationSelector selector = canvas.AddComponent<CharacterAnimationSelector>();
			selector.idleMoods = new CharacterAnimationSelector.AnimationsForMood[3];
			for (int i = 0; i < 3; i++) selector.idleMoods[i] = new CharacterAnimationSelector.AnimationsForMood { animationProbabilities = new[] { 1 } };
			RuntimeAnimatorController controller = new RuntimeAnimatorController("Character");
			for (int mood = 0; mood < 3; mood++)
				controller.AddState("Idle0_Mood" + mood, 3, true, null, null, ChatState(CharacterAnimationSelector.AnimationState.Idle, true));
			for (int i = 0; i < 5; i++)
				controller.AddState("Writing" + i, 1, true, null, null, ChatState(CharacterAnimationSelector.AnimationState.Writing, true));
			controller.AddState("LookDown", 0.3f, false, "Writing0", null, ChatState(CharacterAnimationSelector.AnimationState.LookDown, false));
			foreach (CharacterAnimationSelector.AnimationState state in Enum.GetValues(typeof(CharacterAnimationSelector.AnimationState)))
				if (state > CharacterAnimationSelector.AnimationState.Writing && state != CharacterAnimationSelector.AnimationState.LookDown)
					controller.AddState(state.ToString(), 1, false, null, null, ChatState(state, false));
			// each animation set plays the same states (its own clips), under its own name
			foreach (string set in new[] { "base", "angry", "scared", "sad", "device", "deviceScared", "deviceAngry", "deviceSad" })
				Set(selector, set + "AnimationSet", new AnimatorOverrideController(controller) { name = set + "AnimationSet" });
			selector.currentCharacterAnimator = UI("Character", canvas.transform).AddComponent<Animator>();
			selector.currentCharacterAnimator.runtimeAnimatorController = selector.baseAnimationSet;
			return selector;
		}

		/// <summary>A layer of the webcam's effects: none, or the effect, which clears its restore flag when it has
		/// played.</summary>
		static RuntimeAnimatorController WebcamEffect(string name, WebCamAnimatorStateEvents.AnimationLayer layer, string effect)
		{
			WebCamAnimatorStateEvents events = ScriptableObject.CreateInstance<WebCamAnimatorStateEvents>();
			events.layer = layer;
			return new RuntimeAnimatorController(name).AddState("None", 1, true).AddState(effect, 2, false, "None", null, events);
		}

		static CharacterAnimatorStateEvents ChatState(CharacterAnimationSelector.AnimationState state, bool interruptable)
		{
			CharacterAnimatorStateEvents events = ScriptableObject.CreateInstance<CharacterAnimatorStateEvents>();
			events.currentState = state;
			events.isInterruptable = interruptable;
			events.useOnStateExit = true;
			return events;
		}

		/// <summary>One line of the chat as the list shows it: the bubble, its text, the typing spinner.</summary>
		static GameObject ChatSentenceCell()
		{
			GameObject cell = UI("SentenceCell");
			Size(cell, 180, 12);
			SentenceIndexCallback callback = cell.AddComponent<SentenceIndexCallback>();
			callback.cellLayout = cell.AddComponent<LayoutElement>();
			GameObject bubble = UI("Bubble", cell.transform);
			Size(bubble, 176, 12);
			callback.bubble = bubble.AddComponent<Image>();
			callback.bubbleRectTransform = (RectTransform)bubble.transform;
			callback.text = ChatText("Text", bubble.transform, 170);
			// spans the bubble, so the right inset the game sets (offsetMax) leaves the template's width for the lines
			callback.text.rectTransform.anchorMin = Vector2.zero;
			callback.text.rectTransform.anchorMax = Vector2.one;
			callback.text.rectTransform.sizeDelta = Vector2.zero;
			callback.spinner = UI("Spinner", cell.transform).AddComponent<Image>();
			callback.spinner.sprite = new Sprite("typing");
			Animator spinner = callback.spinner.gameObject.AddComponent<Animator>();
			spinner.runtimeAnimatorController = new RuntimeAnimatorController("Spinner").AddState("Loading", 0.6f, true).AddState("Stopped", 1, true);
			callback.newItemMarker = UI("NewItemMarker", cell.transform);
			callback.newItemMarker.AddComponent<Image>().sprite = new Sprite("new_item");
			callback.newItemText = ChatText("NewItemText", callback.newItemMarker.transform, 30);
			callback.newItemText.text = "NEW";
			callback.newItemMarker.SetActive(false);
			callback.chapterFont = new Font("chapterFont");
			return cell;
		}

		static InputButtonScript ChatReplyButton(string name, Transform parent, ButtonPosition position, float x)
		{
			GameObject go = UI(name, parent);
			Size(go, 55, 16);
			((RectTransform)go.transform).anchoredPosition = new Vector2(x, 0);
			InputButtonScript button = go.AddComponent<InputButtonScript>();
			button.buttonPosition = position;
			button.myButton = go.AddComponent<Button>();
			button.myButton.spriteState = new SpriteState { disabledSprite = new Sprite("reply_chosen") };
			button.myImage = go.AddComponent<Image>();
			button.myImage.sprite = new Sprite("reply");
			button.buttonText = ChatText("Text", go.transform, 50);
			button.buttonText.gameObject.AddComponent<TextAlphaOscillator>().enabled = false;
			button.buttonText.gameObject.AddComponent<AdaptFeedbackButtonToLanguage>().textToAdapt = button.buttonText;
			button.buttonShadow = button.buttonText.gameObject.AddComponent<Shadow>();
			Trigger(go, EventTriggerType.PointerEnter, button.ButtonEnter);
			Trigger(go, EventTriggerType.PointerExit, button.ButtonExit);
			Trigger(go, EventTriggerType.PointerDown, button.ButtonDown);
			button.myButton.onClick.AddListener(() => button.ButtonUp(false));
			go.SetActive(false);
			return button;
		}

		static DisconnectButton ChatDisconnectButton(string name, SaveDisconnectPrompt prompt, DisconnectID id)
		{
			DisconnectButton button = Add<DisconnectButton>(name, prompt.promptParent.transform);
			button.saveDisconnectPrompt = prompt;
			button.itemID = id;
			button.gameObject.AddComponent<Button>().onClick.AddListener(button.DoClick);
			return button;
		}

		static Text ChatText(string name, Transform parent, float width)
		{
			Text text = UI(name, parent).AddComponent<Text>();
			text.fontSize = 8;
			text.rectTransform.sizeDelta = new Vector2(width, 12);
			return text;
		}

		static void Size(GameObject go, float width, float height)
		{
			((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
		}

		static void Trigger(GameObject go, EventTriggerType type, UnityAction call)
		{
			EventTrigger trigger = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
			EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
			entry.callback.AddListener(data => call());
			trigger.triggers.Add(entry);
		}
	}
}
