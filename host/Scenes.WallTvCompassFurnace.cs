// The puzzle scenes of the wall (17, puzzle_06), the TV riddles (23, puzzle_11), the compass (24, puzzle_13) and the
// furnace (25, puzzle_14): the objects each puzzle's code looks up, wired as the scene would. Animation events are the
// states' ends of placeholder animator controllers.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Wall: 7 x 5 bricks Brick_column_row in a running bond (odd rows half a brick right), the peacock below
		/// it on the elements holder anchored to the screen's bottom, the hint spot and the feather prefab.</summary>
		static void Scene17()
		{
			// The camera comes first, so every other scene object is made after it.
			PuzzleCamera();
			GameObject holder = Make("Puzzle06Holder");
			holder.tag = "puzzle06Holder";
			// Everything under the holder is drawn five times larger, so a brick spaced 24 by 12
			// local units ends up 120 by 60 world units apart.
			holder.transform.localScale = new Vector3(5, 5, 1);

			// One controller serves all 35 bricks. The end actions read the SpriteRenderer and
			// InteractiveBrick from the animated object `a`, so each brick changes only its own
			// sprite. Pressing ends on the pressed sprite. Releasing restores the plain sprite
			// before it calls back into the brick.
			RuntimeAnimatorController brickAnimator = new RuntimeAnimatorController("Brick")
				.AddState("BrickIdle", 1, true)
				.AddState("BrickPressed", 0.25f, false, null, a => a.GetComponent<SpriteRenderer>().sprite = a.GetComponent<InteractiveBrick>().activeSprite)
				.AddState("BrickReleased", 0.25f, false, null, a =>
				{
					a.GetComponent<SpriteRenderer>().sprite = a.GetComponent<InteractiveBrick>().inActiveSprite;
					a.GetComponent<InteractiveBrick>().OnAnimationReleasedEnded();
				});
			// Bricks share these sprite objects, and the same one is set as the renderer's
			// starting sprite and as inActiveSprite.
			Sprite brick = new Sprite("brick"), brickIn = new Sprite("brick_pressed"), sunk = new Sprite("brick_hundido");
			Sprite yellowHint = new Sprite("hint_yellow"), redHint = new Sprite("hint_red"), solutionHint = new Sprite("hint_solution");
			Sprite[] numbers = new Sprite[6];
			// Slot i holds the sprite named for number i + 1, so numbers[0] is brick_number_1. The
			// zero sprite is handed to the controller on its own further down.
			for (int i = 0; i < 6; i++) numbers[i] = new Sprite("brick_number_" + (i + 1));

			Transform wall = Make("Wall", holder.transform).transform;
			for (int row = 0; row < 5; row++)
				for (int col = 0; col < 7; col++)
				{
					GameObject go = Make("Brick_" + col + "_" + row, wall);
					// Odd rows shift half a brick (12 units). Brick_0_0 sits at x -84, y 0,
					// Brick_0_1 at x -72, y 12, and Brick_6_0 at x 60.
					go.transform.localPosition = new Vector3((col + 0.5f * (row % 2)) * 24 - 84, row * 12, 0);
					go.AddComponent<SpriteRenderer>().sprite = brick;
					// The collider matches the 24 by 12 step, so neighbours in a row touch edge to
					// edge without overlapping.
					go.AddComponent<BoxCollider2D>().size = new Vector2(24, 12);
					go.AddComponent<Animator>().runtimeAnimatorController = brickAnimator;
					GameObject hint = Make("Hint", go.transform);
					// The hint's renderer starts fully transparent and has no sprite. ShowHint is
					// only given the yellow and red sprites.
					hint.AddComponent<SpriteRenderer>().color = Color.clear;
					ShowHint showHint = hint.AddComponent<ShowHint>();
					showHint.yellowHint = yellowHint;
					showHint.redHint = redHint;
					// The names passed are the same five fields this loop assigns by hand right
					// after. solutionHintSprite, rollOverGameObject and selectedGameObject are not
					// created here, so the lines below rely on Auto having filled them.
					InteractiveBrick b = Auto(go.AddComponent<InteractiveBrick>(), "brickAnimator", "activeSprite", "inActiveSprite", "brickHundidoSpirte", "numberSprites");
					// Each brick gets its own override wrapped around the shared controller, not
					// the shared controller itself.
					b.animators = new[] { new AnimatorOverrideController(brickAnimator) };
					b.numberSprites = numbers;
					b.activeSprite = brickIn;
					b.inActiveSprite = brick;
					b.brickHundidoSpirte = sunk;
					b.solutionHintSprite.sprite = solutionHint;
					// The solution hint starts invisible, and the roll-over and selected markers
					// start off, so a fresh wall shows only plain bricks.
					b.solutionHintSprite.color = Color.clear;
					b.rollOverGameObject.SetActive(false);
					b.selectedGameObject.SetActive(false);
				}

			GameObject elements = Make("WallElements", holder.transform);
			// The elements holder keeps a reference to the scaled puzzle holder it belongs under.
			elements.AddComponent<PositionWallElementsHolder>().puzzleSceneHolder = holder.transform;
			GameObject peacock = Make("Peacock", elements.transform);
			peacock.transform.localPosition = new Vector3(0, 10, 0);
			peacock.AddComponent<SpriteRenderer>().sprite = new Sprite("peacock");
			peacock.AddComponent<BoxCollider2D>().size = new Vector2(30, 20);
			Animator peacockAnimator = peacock.AddComponent<Animator>();
			// AddState returns the controller, so the loop and the chain below keep adding to this
			// same controller. Four looping idles come first, then walk and fly.
			RuntimeAnimatorController peacockController = new RuntimeAnimatorController("Peacock").AddState("PeacockIdle-1", 1, true);
			for (int i = 2; i <= 4; i++) peacockController.AddState("PeacockIdle-" + i, 1, true);
			peacockAnimator.runtimeAnimatorController = peacockController.AddState("PeacockWalk", 1, true).AddState("PeacockFly", 1, true)
				.AddState("PeacockTurn", 0.3f, false, "PeacockIdle-1", a => a.GetComponent<PeacockAnimationEvents>().OnFinishedTurning())
				.AddState("PeacockEnding", 1.5f, false, null, a => a.GetComponent<PeacockAnimationEvents>().OnWinAnimationEnded());
			InteractiveBird bird = peacock.AddComponent<InteractiveBird>();
			bird.peacockAnimator = peacockAnimator;
			// The events component links back to the bird, so the animator's end actions reach the
			// bird's code.
			peacock.AddComponent<PeacockAnimationEvents>().interactiveBird = bird;

			GameObject hintSpot = Make("PeacockHint", elements.transform);
			hintSpot.transform.localPosition = new Vector3(40, 10, 0);
			// The hint spot is a trigger, so it detects overlap without blocking anything.
			hintSpot.AddComponent<BoxCollider2D>().isTrigger = true;
			PeacockHint peacockHint = hintSpot.AddComponent<PeacockHint>();

			BricksController controller = Make("BricksController").AddComponent<BricksController>();
			controller.bird = bird;
			controller.peacockHint = peacockHint;
			controller.zeroHintSprite = new Sprite("brick_number_0");
			// The feather is built once as a prefab and handed to the controller. Its 4 by 8
			// trigger box carries FeatherMovement.
			controller.featherPrefab = Engine.BuildPrefab(() =>
			{
				GameObject feather = Make("Feather");
				feather.AddComponent<SpriteRenderer>().sprite = new Sprite("feather");
				BoxCollider2D box = feather.AddComponent<BoxCollider2D>();
				box.size = new Vector2(4, 8);
				box.isTrigger = true;
				feather.AddComponent<FeatherMovement>();
				return feather;
			});
		}

		/// <summary>TV: the teletext screen with its page table (home 100 with the riddles list, riddles 105, 214, 353 and
		/// 727, the error page 404 and the win page 999, all but home and the first riddle locked) and the remote control:
		/// number keys Button0..Button9 and the colour keys RedButton, GreenButton, YellowButton, BlueButton.</summary>
		static void Scene23()
		{
			PuzzleCamera();
			GameObject canvas = UI("Canvas");
			canvas.AddComponent<Canvas>();

			// "currentContentPrefab" is passed to Auto along with the TV component.
			TeletextContent tv = Auto(UI("TV", canvas.transform).AddComponent<TeletextContent>(), "currentContentPrefab");
			// Each entry pairs a page number with a lock flag and a builder. Only 100 and 105 are
			// created unlocked.
			tv.pagesPrefabs = new PagesPrefabs
			{
				contentPrefabs = new[]
				{
					Page(100, false, "HomePage", HomePage),
					Page(105, false, "Riddle1Page", p => RiddleTexts(Auto(p.AddComponent<Riddle1Content>()), "riddle1_question_9")),
					Page(214, true, "Riddle2Page", p => RiddleTexts(Auto(p.AddComponent<Riddle2Content>()), "riddle2_question_4")),
					Page(353, true, "Riddle3Page", p => RiddleImages(p.AddComponent<Riddle3Content>(), p, "riddle3", 30)),
					Page(727, true, "Riddle4Page", p => RiddleImages(p.AddComponent<Riddle4Content>(), p, "riddle4", 27)),
					Page(404, true, "ErrorPage", p => { p.AddComponent<Error1Content>(); p.AddComponent<Image>().sprite = new Sprite("teletext_error_go_home_100"); }),
					Page(999, true, "WinPage", WinPage),
				}
			};

			// The remote's keys are children of the navigation object.
			TeletextNavigation navigation = Add<TeletextNavigation>("Remote", canvas.transform);
			for (int i = 0; i < 10; i++)
			{
				// The loop variable is copied into a local for each turn. In C# a for loop's
				// variable is one variable for the whole loop, so without the copy every listener
				// would see its final value 10.
				int number = i;
				RemoteButton("Button" + i, navigation.transform).onClick.AddListener(() => navigation.OnNumberPressed(number));
			}
			string[] colors = { "RedButton", "GreenButton", "YellowButton", "BlueButton" };
			for (int i = 0; i < 4; i++)
			{
				// The colours pass indices in array order: Red 0, Green 1, Yellow 2, Blue 3.
				int color = i;
				RemoteButton(colors[i], navigation.transform).onClick.AddListener(() => navigation.OnColorPressed(color));
			}

			// The puzzle controller sits on its own root object, outside the canvas.
			Make("PuzzleTeletextController").AddComponent<PuzzleTeletextController>();
		}

		/// <summary>The scene's camera, tagged MainCamera.</summary>
		static void PuzzleCamera()
		{
			GameObject camera = Make("Main Camera");
			camera.tag = "MainCamera";
			// At z -10 the camera stands in front of sprites placed at z 0.
			camera.transform.position = new Vector3(0, 0, -10);
			camera.AddComponent<Camera>();
		}

		static PagePrefab Page(int number, bool locked, string name, System.Action<GameObject> build)
		{
			// The build action runs inside BuildPrefab, on a fresh UI object named after the page.
			// The page's components are therefore added to that object, never to the scene's
			// canvas.
			GameObject prefab = Engine.BuildPrefab(() => { GameObject p = UI(name); build(p); return p; });
			return new PagePrefab { prefab = prefab, pageNumber = number, isLocked = locked };
		}

		static Button RemoteButton(string name, Transform parent)
		{
			GameObject go = UI(name, parent);
			// The sprite name follows the key's object name, for example remote_Button0 or
			// remote_RedButton.
			go.AddComponent<Image>().sprite = new Sprite("remote_" + name);
			return go.AddComponent<Button>();
		}

		static void HomePage(GameObject page)
		{
			// The home page carries two content components: HomeContent, and HomeRiddlesContent
			// filled through Auto.
			page.AddComponent<HomeContent>();
			HomeRiddlesContent home = Auto(page.AddComponent<HomeRiddlesContent>());
			home.quinnImage.sprite = new Sprite("teletext_quinn");
			string[] letters = { "E", "X", "I", "T" };
			// The three arrays are parallel, so index i is the same letter in each: E 0, X 1, I 2,
			// T 3.
			Text[] letterTexts = { home.E_Letter, home.X_Letter, home.I_Letter, home.T_Letter };
			Text[] labels = { home.E_NumberLabel, home.X_NumberLabel, home.I_NumberLabel, home.T_NumberLabel };
			home.tickerImages = new Image[4];
			for (int i = 0; i < 4; i++)
			{
				letterTexts[i].text = letters[i];
				// Every number label starts as just "P.", whatever its letter.
				labels[i].text = "P.";
				// One tick image per letter is made as a child of the page, named Tick plus the
				// letter, for example TickE.
				home.tickerImages[i] = UI("Tick" + letters[i], page.transform).AddComponent<Image>();
				home.tickerImages[i].sprite = new Sprite("teletext_tick");
			}
		}

		static void RiddleTexts(Component riddle, string question)
		{
			riddle.gameObject.AddComponent<Image>().sprite = new Sprite(question);
		}

		/// <summary>The picture first on the red slot is the answer (size 27 is the triangle of riddle 4).</summary>
		static void RiddleImages(Component riddle, GameObject page, string prefix, float answerSize)
		{
			// The question art goes on the page itself. The four slot images are its children.
			page.AddComponent<Image>().sprite = new Sprite(prefix + "_question");
			string[] slots = { "redImage", "greenImage", "yellowImage", "blueImage" };
			for (int i = 0; i < 4; i++)
			{
				Image image = UI(slots[i], page.transform).AddComponent<Image>();
				// Slot 0 (red) gets the answer sprite at answerSize, and slots 1 to 3 get pictures
				// 1 to 3 at 30 by 30. Riddle 3 passes 30, so all four match; riddle 4 passes 27,
				// so its answer is smaller.
				image.sprite = i == 0 ? new Sprite(prefix + "_answer", answerSize, answerSize, 1) : new Sprite(prefix + "_picture_" + i, 30, 30, 1);
				// Each image is stored in the riddle component's field with the slot's name, for
				// example redImage.
				Set(riddle, slots[i], image);
			}
		}

		static void WinPage(GameObject page)
		{
			WinContent win = Auto(page.AddComponent<WinContent>());
			// TVNoiseGameObject and houglassAnimator are not created here, so these lines rely on
			// Auto having filled them.
			win.TVNoiseGameObject.AddComponent<Image>().sprite = new Sprite("tv_noise");
			win.houglassAnimator.gameObject.AddComponent<Image>().sprite = new Sprite("teletext_hourglass");
			win.houglassAnimator.gameObject.AddComponent<HourgalssAnimationEvents>();
			// The hourglass's 0.1 s start plays the loading sound, then goes on to the 3 s state.
			// That state has no next state and reports the end, so the end call follows the sound
			// call.
			win.houglassAnimator.runtimeAnimatorController = new RuntimeAnimatorController("Hourglass")
				.AddState("HourglassStart", 0.1f, false, "Hourglass", a => a.GetComponent<HourgalssAnimationEvents>().PlayLoadingSoundFX())
				.AddState("Hourglass", 3, false, null, a => a.GetComponent<HourgalssAnimationEvents>().OnAnimationEnds());
		}

		/// <summary>Compass: the map with its route lines, the rule (RULE) and the inner ring (CIRCLE) each turned through
		/// its holder, the four lamps, the centre button CompassActionButton and the arrow shown on the win.</summary>
		static void Scene24()
		{
			PuzzleCamera();
			GameObject root = Make("Compass");
			// The root carries both the puzzle controller and the CompassController added below.
			PuzzleCompassController puzzle = root.AddComponent<PuzzleCompassController>();
			puzzle.mapaMundiImage = Make("MapaMundi", root.transform).AddComponent<SpriteRenderer>();
			puzzle.mapaMundiImage.sprite = new Sprite("mapamundi");
			puzzle.mapaMundiBlueSprite = new Sprite("mapamundi_blue");
			puzzle.linesImage = Make("Lines", root.transform).AddComponent<SpriteRenderer>();
			puzzle.linesImage.sprite = new Sprite("compass_lines");
			puzzle.linesBlueSprite = new Sprite("compass_lines_blue");
			puzzle.compassLinesController = Make("RouteLines", root.transform).AddComponent<CompassLinesController>();
			puzzle.compassLinesController.lines = new SpriteRenderer[4];
			for (int i = 0; i < 4; i++)
			{
				puzzle.compassLinesController.lines[i] = Make("RouteLine_" + (i + 1), puzzle.compassLinesController.transform).AddComponent<SpriteRenderer>();
				puzzle.compassLinesController.lines[i].sprite = new Sprite("compass_route_line");
			}
			puzzle.compassLinesController.redLineSprite = new Sprite("compass_route_line_red");

			// Dial nests the turning object inside a holder, so it returns the rule or ring, not
			// its holder.
			puzzle.compassRotatorController = Dial(root.transform, "RuleHolder", "Rule", ROTATOR_ID.RULE);
			puzzle.innerCircleRotatorController = Dial(root.transform, "InteriorCircleHolder", "InteriorCircle", ROTATOR_ID.CIRCLE);
			puzzle.compassController = root.AddComponent<CompassController>();
			puzzle.compassController.ruleRotator = puzzle.compassRotatorController;
			puzzle.compassController.circleRotator = puzzle.innerCircleRotatorController;
			// The ring's holder is reached as the parent of its rotator, which is the holder Dial
			// made.
			puzzle.compassController.interiorCircleHolder = puzzle.innerCircleRotatorController.transform.parent;

			CompassLightController lights = Make("CompassLights", root.transform).AddComponent<CompassLightController>();
			lights.lights = new SpriteRenderer[4];
			for (int i = 0; i < 4; i++) lights.lights[i] = Make("Light_" + (i + 1), lights.transform).AddComponent<SpriteRenderer>();
			lights.onSprite = new Sprite("compass_light_on");
			lights.failSprite = new Sprite("compass_light_red");
			lights.winSprite = new Sprite("compass_light_green");
			puzzle.compassLightController = lights;

			GameObject button = Make("CompassActionButton", root.transform);
			puzzle.actionButtonImage = button.AddComponent<SpriteRenderer>();
			puzzle.actionButtonImage.sprite = new Sprite("compass_action_button");
			// The click entry's lambda ignores the event data and only calls the action method.
			EventTrigger.Entry click = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
			click.callback.AddListener(e => puzzle.OnClickActionButton());
			button.AddComponent<EventTrigger>().triggers.Add(click);

			puzzle.arrowCompleted = Make("ArrowCompleted", root.transform);
			puzzle.arrowCompleted.AddComponent<SpriteRenderer>().sprite = new Sprite("compass_arrow");
		}

		static RotatorController Dial(Transform parent, string holderName, string name, ROTATOR_ID id)
		{
			GameObject go = Make(name, Make(holderName, parent).transform);
			// Sprite names come from the lowercased object name, so "Rule" gives compass_rule.
			go.AddComponent<SpriteRenderer>().sprite = new Sprite("compass_" + name.ToLowerInvariant());
			go.AddComponent<BoxCollider2D>();
			RotatorController rotator = go.AddComponent<RotatorController>();
			// The ID tells the two rotators apart in whatever receives their calls.
			rotator.senderID = id;
			return rotator;
		}

		/// <summary>Furnace: the five parts Pieza_0..Pieza_4, the type buttons Visor_A..Visor_E, the lever Manivela, three
		/// try lights, the gate, the motor, the coals and the envelope.</summary>
		static void Scene25()
		{
			PuzzleCamera();
			GameObject root = Make("Furnace");
			InputFurnaceController input = root.AddComponent<InputFurnaceController>();
			FurnaceGamepadController gamepad = root.AddComponent<FurnaceGamepadController>();
			// The furnace gets an empty inputs array, not null.
			input.inputs = new GameObject[0];
			// Sprites 0 to 4 are types A to E, and index 5 is the no-type sprite.
			input.inputImages = new[] { new Sprite("pieza_type_a"), new Sprite("pieza_type_b"), new Sprite("pieza_type_c"), new Sprite("pieza_type_d"), new Sprite("pieza_type_e"), new Sprite("pieza_no_type") };
			input.piezasFurnace = new PiezaFurnace[5];
			input.visorButtons = new VisorButtonFurnace[5];
			for (int i = 0; i < 5; i++)
			{
				GameObject part = Make("Pieza_" + i, root.transform);
				// Parts sit at x -80, -40, 0, 40 and 80 at height 60. Their visors line up at the
				// same x at height 0.
				part.transform.localPosition = new Vector3(i * 40 - 80, 60, 0);
				PiezaFurnace pieza = part.AddComponent<PiezaFurnace>();
				pieza.id = i;
				pieza.piezaImage = part.AddComponent<SpriteRenderer>();
				part.AddComponent<BoxCollider2D>();
				pieza.selectedGameObject = Make("Selected", part.transform);
				pieza.selectedGameObject.AddComponent<SpriteRenderer>().sprite = new Sprite("pieza_selected");
				input.piezasFurnace[i] = pieza;

				// The letter is counted from 'A', so i = 2 gives "C" and the visor Visor_C.
				string letter = ((char)('A' + i)).ToString();
				GameObject visor = Make("Visor_" + letter, root.transform);
				visor.transform.localPosition = new Vector3(i * 40 - 80, 0, 0);
				VisorButtonFurnace button = visor.AddComponent<VisorButtonFurnace>();
				// Visor i is given the enum value i, in the same order as its letter.
				button.type = (PiezaFurnaceType)i;
				button.buttonImage = visor.AddComponent<SpriteRenderer>();
				visor.AddComponent<BoxCollider2D>();
				// Sprite names use the lowercased letter, for example visor_c_on and visor_c_off.
				button.activeSprite = new Sprite("visor_" + letter.ToLowerInvariant() + "_on");
				button.inactiveSprite = new Sprite("visor_" + letter.ToLowerInvariant() + "_off");
				button.selectedGameObject = Make("Selected", visor.transform);
				button.selectedGameObject.AddComponent<SpriteRenderer>().sprite = new Sprite("visor_selected");
				input.visorButtons[i] = button;
			}
			// The gamepad controller is given the same two arrays the input controller fills, so
			// both refer to the same parts and visors.
			gamepad.piezasFurnace = input.piezasFurnace;
			gamepad.visorButtons = input.visorButtons;

			ManivelaFurnaceController lever = Make("ManivelaFurnaceController", root.transform).AddComponent<ManivelaFurnaceController>();
			lever.manivelaGO = Make("Manivela", lever.transform);
			lever.manivelaGO.AddComponent<SpriteRenderer>().sprite = new Sprite("manivela");
			lever.manivelaGO.AddComponent<BoxCollider2D>();
			lever.manivelaGO.AddComponent<ManivelaFurnaceButton>();

			PuzzleFurnaceController puzzle = Make("PuzzleFurnaceController").AddComponent<PuzzleFurnaceController>();
			puzzle.furnaceMovements = Make("FurnaceMovements", root.transform).AddComponent<FurnaceMovements>();
			// There are three movement lights, each starting on the yellow sprite with its red and
			// green sprites ready.
			puzzle.furnaceMovements.furnaceMovementArray = new FurnaceMovement[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject light = Make("Movement_" + i, puzzle.furnaceMovements.transform);
				light.AddComponent<SpriteRenderer>().sprite = new Sprite("movement_yellow");
				FurnaceMovement movement = light.AddComponent<FurnaceMovement>();
				movement.redImage = new Sprite("movement_red");
				movement.greenImage = new Sprite("movement_green");
				puzzle.furnaceMovements.furnaceMovementArray[i] = movement;
			}
			// The gate's compuertaFurnace renderer is not created here, so this line relies on
			// Auto having filled it.
			puzzle.compuerta = Auto(Make("Compuerta", root.transform).AddComponent<CompuertaFurnaceController>());
			puzzle.compuerta.compuertaFurnace.sprite = new Sprite("compuerta");
			puzzle.motor = Auto(Make("Motor", root.transform).AddComponent<PuzzleFurnaceMotor>());
			// The four motor renderers are likewise Auto's. They get sprites furnace_motor_1 to
			// furnace_motor_4 in order.
			SpriteRenderer[] motorImages = { puzzle.motor.furnaceMotorImage1, puzzle.motor.furnaceMotorImage2, puzzle.motor.furnaceMotorImage3, puzzle.motor.furnaceMotorImage4 };
			for (int i = 0; i < 4; i++) motorImages[i].sprite = new Sprite("furnace_motor_" + (i + 1));
			puzzle.carbonController = Make("Carbons", root.transform).AddComponent<CarbonController>();
			puzzle.carbonController.carbonImages = new[] { new Sprite("carbon_1"), new Sprite("carbon_2"), new Sprite("carbon_3") };
			puzzle.carbonController.envelope = Make("Envelope", puzzle.carbonController.transform);
			// The envelope sits 220 units above the coals object it is parented to.
			puzzle.carbonController.envelope.transform.localPosition = new Vector3(0, 220, 0);
			puzzle.carbonController.envelope.AddComponent<SpriteRenderer>().sprite = new Sprite("envelope");
			// Each coal from this prefab starts with a SpriteRenderer that has no sprite, plus its
			// PiezaCarbon component.
			puzzle.carbonController.carbonPrefab = Engine.BuildPrefab(() =>
			{
				GameObject carbon = Make("Carbon");
				carbon.AddComponent<SpriteRenderer>();
				carbon.AddComponent<PiezaCarbon>();
				return carbon;
			});
		}
	}
}
