// Scene 12 ("11_InterludeView"): the house where interludes, scripted room scenes and kill scenes play, and the house
// itself (the menu shows it too). The rooms stand in RoomEnum order, each on its floor: a room's trigger elements
// stand along its floor, a doorway's element stands in the room it is walked from and its end in its own room. The
// placeholder animator controllers (character, cat, interludes) name the states the code plays; a state that a clip
// would end with an animation event raises that event once it has played its length.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The floor (y) and the walls (x) of each room, in RoomEnum order.</summary>
		static int[] RoomBox(RoomEnum room)
		{
			switch (room)
			{
				case RoomEnum.MAIN_ROOM: return new[] { -22, -250, 250 };
				case RoomEnum.OFFICE: return new[] { -22, 300, 700 };
				case RoomEnum.BATHROOM: return new[] { -22, -600, -300 };
				case RoomEnum.ATTIC: return new[] { 121, 300, 700 };
				case RoomEnum.KITCHEN: return new[] { -308, -250, 700 };
				case RoomEnum.GREENHOUSE: return new[] { 103, -250, 250 };
				case RoomEnum.WALL: return new[] { -156, 300, 700 };
				default: return new[] { -460 - 152 * (int)room, -250, 250 };
			}
		}

		/// <summary>Doorways: the element stands in the room it is walked from (at x) and ends in its own room (at endX),
		/// while the clip plays.</summary>
		static readonly Dictionary<string, (RoomEnum from, int x, int endX, string clip)> doorways = new Dictionary<string, (RoomEnum, int, int, string)>
		{
			{ "MainRoom.doorRight", (RoomEnum.OFFICE, 320, 190, "OpenDoor") },
			{ "MainRoom.doorRightWithBook", (RoomEnum.OFFICE, 320, 190, "OpenDoor") },
			{ "MainRoom.doorLeft", (RoomEnum.BATHROOM, -320, -190, "OpenDoor") },
			{ "Office.door", (RoomEnum.MAIN_ROOM, 230, 370, "OpenDoor") },
			{ "Office.doorRightWithBook", (RoomEnum.MAIN_ROOM, 230, 370, "OpenDoor") },
			{ "Office.stairsFromAttic", (RoomEnum.ATTIC, 560, 500, "GoDownStairs") },
			{ "Bathroom.door", (RoomEnum.MAIN_ROOM, -230, -370, "OpenDoor") },
			{ "Attic.stairs", (RoomEnum.OFFICE, 560, 620, "ClimbStairs") },
			{ "Attic.door", (RoomEnum.GREENHOUSE, 230, 370, "OpenDoor") },
			{ "Greenhouse.leavesTunnel", (RoomEnum.ATTIC, 320, 190, "OpenDoor") },
			{ "Greenhouse.leavesTunnelPersecution", (RoomEnum.ATTIC, 320, 190, "OpenDoor") },
			{ "Wall.stairsDownFromOffice", (RoomEnum.OFFICE, 680, 680, "GoDownStairs") },
			{ "Kitchen.downFromWall", (RoomEnum.WALL, 400, 400, "GoDownStairs") },
		};

		/// <summary>Where the elements the story's scenes use stand on their room's floor; the others are spread along it.</summary>
		static readonly Dictionary<string, int> spots = new Dictionary<string, int>
		{
			{ "MainRoom.desk", 0 }, { "MainRoom.fluorescent", -120 }, { "MainRoom.floorClues", 120 }, { "Office.library", 450 },
			{ "Office.sofa", 620 }, { "Bathroom.mirror", -480 }, { "Kitchen.openDrawers", 0 },
		};

		/// <summary>The rooms' connections the traversals name (a room entered from another).</summary>
		static readonly RoomEnum[][] connections =
		{
			new[] { RoomEnum.MAIN_ROOM, RoomEnum.OFFICE }, new[] { RoomEnum.MAIN_ROOM, RoomEnum.BATHROOM },
			new[] { RoomEnum.OFFICE, RoomEnum.ATTIC }, new[] { RoomEnum.OFFICE, RoomEnum.WALL }, new[] { RoomEnum.ATTIC, RoomEnum.GREENHOUSE },
			new[] { RoomEnum.WALL, RoomEnum.GREENHOUSE }, new[] { RoomEnum.WALL, RoomEnum.KITCHEN },
		};

		static readonly Vector3 deskPosition = new Vector3(0, -22, 0);

		/// <summary>The house view: camera, house, firefly, cat, camera rig, the computer, the interlude controller and
		/// the character (built after the controller, which sets the character's facing before it wakes).</summary>
		static void Scene12()
		{
			MainCamera();
			HouseController house = House(out SimpleCameraEventsController cameraEvents, out GameObject firefly, out GameObject cat);
			GameObject character = Make("Character");

			GameObject computer = Make("Computer");
			computer.transform.position = new Vector3(0, 20, 0);
			BoxCollider2D screen = computer.AddComponent<BoxCollider2D>();
			screen.size = new Vector2(40, 20);
			screen.isTrigger = true;
			computer.AddComponent<ShowComputer>().computerCollider = screen;

			InterludeController interlude = Make("InterludeController").AddComponent<InterludeController>();
			Auto(interlude, "deathCanvasPrefab", "fireFlyGameObject");
			interlude.interludeMachine.gameObject.name = "InterludeMachine";
			interlude.houseController = house;
			interlude.elementsController = house.elementsController;
			interlude.fireFlyGameObject = firefly;
			interlude.catActionSelector = cat.GetComponent<CatActionSelector>();
			interlude.catAnimation = cat.GetComponent<CatAnimation>();
			interlude.catMovement = cat.GetComponent<CatMovement>();
			interlude.deathCanvasPrefab = Prefabs.Build("Prefabs/DeathScenes/DeathCanvas");
			InterludeModels();

			Character(character, house, interlude, cameraEvents, firefly, cat);
		}

		/// <summary>The house with its rooms, graph, lights and props, the firefly and the cat, and the camera rig (the
		/// menu scene builds it as well). The character, made after, is wired by Character.</summary>
		public static HouseController House(out SimpleCameraEventsController cameraEvents, out GameObject firefly, out GameObject cat)
		{
			GameObject root = Make("House");
			HouseController house = root.AddComponent<HouseController>();
			house.pathController = root.AddComponent<PathfindingController>();
			house.lightsController = root.AddComponent<LightsController>();
			house.elementsController = Auto(root.AddComponent<ElementsController>(), "firefly", "cat");
			foreach (FieldInfo f in typeof(ElementsController).GetFields().Where(f => f.FieldType == typeof(SpriteRenderer)))
				((SpriteRenderer)f.GetValue(house.elementsController)).sprite = new Sprite(f.Name);

			Transform roomsRoot = Make("Rooms", root.transform).transform;
			house.allRooms = RoomNames().Select(r => Room(r, roomsRoot)).ToArray();

			Transform graph = Make("Graph", root.transform).transform;
			house.pathController.graphNodes = RoomNames().Select(r =>
			{
				NodeConfiguration node = Make("Node_" + r, graph).AddComponent<NodeConfiguration>();
				int[] box = RoomBox(Room(r));
				node.transform.position = new Vector3((box[1] + box[2]) / 2, box[0], 0);
				node.nodeIndex = (int)Room(r);
				node.enabledForConfig = Enumerable.Repeat(true, 8).ToArray();
				return node;
			}).ToArray();
			foreach (NodeConfiguration node in house.pathController.graphNodes)
				node.neighbors = connections.Where(c => c.Contains((RoomEnum)node.nodeIndex))
					.Select(c => house.pathController.graphNodes[(int)c.First(r => r != (RoomEnum)node.nodeIndex)]).ToArray();

			Transform lights = Make("Lights", root.transform).transform;
			Type lightName = typeof(LightsController).GetNestedType("LightName", BindingFlags.NonPublic);
			house.lightsController.lightsArray = Enum.GetNames(lightName).Select(n => Make("Light_" + n, lights).AddComponent<Light>()).ToArray();

			firefly = Firefly();
			cat = Cat();
			house.elementsController.firefly = firefly;
			house.elementsController.cat = cat;
			cameraEvents = CameraRig();
			return house;
		}

		/// <summary>The rooms' names in RoomEnum order (CORE is the main room again, NO_ROOM no room).</summary>
		static string[] RoomNames()
		{
			return Enum.GetNames(typeof(RoomEnum)).Where(n => n != "CORE" && n != "NO_ROOM").OrderBy(n => (int)Room(n)).ToArray();
		}

		static RoomEnum Room(string name) { return (RoomEnum)Enum.Parse(typeof(RoomEnum), name); }

		/// <summary>A room of its RoomEnum name, with its trigger elements (collider off until the room activates it).</summary>
		static BaseRoom Room(string id, Transform parent)
		{
			string className = string.Concat(id.Split('_').Select(w => w[0] + w.Substring(1).ToLowerInvariant()));
			Type type = typeof(BaseRoom).Assembly.GetType(className);
			BaseRoom room = (BaseRoom)Make(className, parent).AddComponent(type);
			int[] box = RoomBox(Room(id));
			FieldInfo[] fields = type.GetFields().Where(f => typeof(TriggerElement).IsAssignableFrom(f.FieldType)).ToArray();
			FieldInfo[] spread = fields.Where(f => !doorways.ContainsKey(className + "." + f.Name) && !spots.ContainsKey(className + "." + f.Name)).ToArray();
			foreach (FieldInfo f in fields)
			{
				string key = className + "." + f.Name;
				int y = box[0], x, endX;
				string clip = "NoAnimation";
				if (doorways.ContainsKey(key))
				{
					(RoomEnum from, int at, int end, string doorClip) = doorways[key];
					y = RoomBox(from)[0];
					x = at;
					endX = end;
					clip = doorClip;
				}
				else if (spots.ContainsKey(key)) x = endX = spots[key];
				else x = endX = box[1] + 70 + (box[2] - box[1] - 140) * Array.IndexOf(spread, f) / Math.Max(1, spread.Length - 1);

				GameObject go = Make(f.Name, room.transform);
				go.transform.position = new Vector3(x, y, 0);
				TriggerElement element = (TriggerElement)go.AddComponent(f.FieldType);
				BoxCollider2D trigger = go.AddComponent<BoxCollider2D>();
				trigger.size = new Vector2(24, 40);
				trigger.isTrigger = true;
				trigger.enabled = false;
				element.trigger = trigger;
				CustomCharacterAnimationTrigger animationTrigger = go.AddComponent<CustomCharacterAnimationTrigger>();
				animationTrigger.animationToPlay = clip;
				if (element is TriggerElementWithEndPosition)
				{
					TriggerElementWithEndPosition withEnd = (TriggerElementWithEndPosition)element;
					withEnd.endTransform = Make("End", go.transform).transform;
					withEnd.endTransform.position = new Vector3(endX, box[0], 0);
					animationTrigger.triggerElementEndPosition = withEnd;
				}
				f.SetValue(room, element);
			}
			return room;
		}

		static GameObject Firefly()
		{
			GameObject go = Make("Firefly");
			SteeringBehavior steering = go.AddComponent<SteeringBehavior>();
			steering.movement = go.AddComponent<SteeringMovement>();
			GameObject body = Make("FireflyBody", go.transform);
			steering.fireflyBody = body.AddComponent<SpriteRenderer>();
			steering.fireflyBody.sprite = new Sprite("Firefly");
			body.AddComponent<FireflyFader>().minAlpha = 0.2f;
			Auto(steering, "character");
			Arrays(steering);
			return go;
		}

		static GameObject Cat()
		{
			GameObject go = Make("Cat");
			go.AddComponent<SpriteRenderer>().sprite = new Sprite("Cat");
			go.AddComponent<AudioSource>();
			Animator animator = go.AddComponent<Animator>();
			animator.runtimeAnimatorController = Controller("Cat", new[] { "Idle1", "Idle2", "Walk", "Run" },
				new[] { "Licking", "Stretch", "SitDown", "GetUp", "HeaterEnd" }, a => a.GetComponent<InterludeCatAnimationEvents>().AnimationEvent(InterludeAnimationEvent.EventID.FINISHED));
			go.AddComponent<InterludeCatAnimationEvents>();
			CatAnimation catAnimation = go.AddComponent<CatAnimation>();
			catAnimation.catAnimator = animator;
			CatMovement catMovement = go.AddComponent<CatMovement>();
			catMovement.catAnimation = catAnimation;
			CatActionSelector selector = go.AddComponent<CatActionSelector>();
			selector.catAnimation = catAnimation;
			selector.catMovement = catMovement;
			selector.MIN_TIME_ACTION_DURATION = 2;
			selector.MAX_TIME_ACTION_DURATION = 5;
			selector.MIN_DELTA_MOVEMENT = 40;
			selector.MAX_DELTA_MOVEMENT = 150;
			selector.AWARENESS_DISTANCE = 60;
			selector.actionPool = new[] { "Licking", "Stretch", "SitDown" };
			ScriptableActionConfiguration heater = ScriptableObject.CreateInstance<ScriptableActionConfiguration>();
			heater.endAnimation = "HeaterEnd";
			selector.catActions = new[] { heater };
			GameObject heaterGo = Make("Heater", go.transform.parent);
			heaterGo.transform.position = new Vector3(-180, -22, 0);
			TriggerElement heaterElement = heaterGo.AddComponent<TriggerElement>();
			heaterElement.trigger = heaterGo.AddComponent<BoxCollider2D>();
			heaterElement.trigger.isTrigger = true;
			heaterElement.trigger.enabled = false;
			selector.heaterElement = heaterElement;
			foreach (RoomEnum room in new[] { RoomEnum.MAIN_ROOM, RoomEnum.OFFICE, RoomEnum.ATTIC, RoomEnum.GREENHOUSE, RoomEnum.KITCHEN })
			{
				string name = room == RoomEnum.MAIN_ROOM ? "mainRoom" : room.ToString().ToLowerInvariant();
				int[] box = RoomBox(room);
				Set(selector, name + "LeftMarker", Marker(name + "LeftMarker", box[1] + 20, box[0]));
				Set(selector, name + "RightMarker", Marker(name + "RightMarker", box[2] - 20, box[0]));
			}
			return go;
		}

		static Transform Marker(string name, float x, float y)
		{
			Transform t = Make(name).transform;
			t.position = new Vector3(x, y, 0);
			return t;
		}

		/// <summary>The camera rig: events controller, follow and guided cameras, boundary, interactive switch; the
		/// boundaries and targets in BoundaryId and TargetId order.</summary>
		static SimpleCameraEventsController CameraRig()
		{
			GameObject go = Make("CameraRig");
			SmoothCharacterCamera follow = go.AddComponent<SmoothCharacterCamera>();
			CameraGuided guided = go.AddComponent<CameraGuided>();
			go.AddComponent<CameraBoundary>();
			InteractiveCameraController interactive = go.AddComponent<InteractiveCameraController>();
			interactive.cameraCharacter = follow;
			interactive.cameraGuided = guided;
			interactive.cameraSpots = new Transform[0];
			SimpleCameraEventsController events = go.AddComponent<SimpleCameraEventsController>();
			events.boundariesArray = Enum.GetNames(typeof(BoundaryId)).Select(n =>
			{
				GameObject b = Make("Boundary_" + n, go.transform);
				b.transform.position = new Vector3(50, -600, 0);
				BoxCollider2D box = b.AddComponent<BoxCollider2D>();
				box.size = new Vector2(1400, 2000);
				box.enabled = false;
				return b;
			}).ToArray();
			events.targetsArray = Enum.GetNames(typeof(TargetId)).Select(n =>
			{
				Transform t = Make("Target_" + n, go.transform).transform;
				string room = RoomNames().FirstOrDefault(r => n.StartsWith(r.Split('_')[0])) ?? "MAIN_ROOM";
				int[] box = RoomBox(Room(room));
				t.position = new Vector3((box[1] + box[2]) / 2, box[0], 0);
				return t;
			}).ToArray();
			return events;
		}

		/// <summary>The character, tagged Player, and the references to it of the house, camera, firefly and cat.</summary>
		static void Character(GameObject go, HouseController house, InterludeController interlude, SimpleCameraEventsController cameraEvents, GameObject firefly, GameObject cat)
		{
			go.tag = "Player";
			go.transform.position = deskPosition;
			go.AddComponent<SpriteRenderer>().sprite = new Sprite("Character");
			BoxCollider2D body = go.AddComponent<BoxCollider2D>();
			body.size = new Vector2(10, 40);
			Animator animator = go.AddComponent<Animator>();
			animator.runtimeAnimatorController = CharacterController();
			go.AddComponent<InterludeCharacterAnimationEvents>();
			go.AddComponent<CharacterFalling>();
			CharacterAnimation animation = Auto(go.AddComponent<CharacterAnimation>(), "charAnimator", "sacredBookOnTable");
			animation.charAnimator = animator;
			animation.sacredBookOnTable = house.elementsController.sacredBookTable;
			CharacterMovement movement = go.AddComponent<CharacterMovement>();
			movement.charAnimation = animation;
			CharacterActionSelector selector = go.AddComponent<CharacterActionSelector>();
			selector.charMovement = movement;
			selector.charAnimation = animation;
			selector.house = house;
			selector.taskListToReachTarget = new List<ActionTask>();

			interlude.characterActionSelector = selector;
			interlude.characterMovement = movement;
			cameraEvents.targetsArray[(int)TargetId.CHARACTER].SetParent(go.transform, false);
			cameraEvents.targetsArray[(int)TargetId.CHARACTER].localPosition = Vector3.zero;
			cameraEvents.GetComponent<SmoothCharacterCamera>().target = cameraEvents.targetsArray[(int)TargetId.CHARACTER];
			firefly.GetComponent<SteeringBehavior>().character = go;
			cat.GetComponent<CatActionSelector>().characterTransform = go.transform;
		}

		/// <summary>Arrays the inspector leaves empty; perimeters as two corners.</summary>
		static void Arrays(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields().Where(f => f.FieldType.IsArray && f.GetValue(c) == null))
				f.SetValue(c, f.FieldType == typeof(Transform[]) ? new[] { Make(f.Name + "TopLeft", c.transform).transform, Make(f.Name + "BottomRight", c.transform).transform } : Array.CreateInstance(f.FieldType.GetElementType(), 0));
		}

		// ---- placeholder animator controllers ----

		/// <summary>Stands for a clip's sprite: the state shows a frame named after it.</summary>
		public class ClipFrame : StateMachineBehaviour
		{
			public string frame;
			public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
			{
				SpriteRenderer r = animator.GetComponent<SpriteRenderer>();
				if (r != null) r.sprite = new Sprite(frame);
			}
		}

		/// <summary>Looping states and clips that end with onEnd.</summary>
		static RuntimeAnimatorController Controller(string name, string[] loops, string[] clips, Action<Animator> onEnd)
		{
			RuntimeAnimatorController c = new RuntimeAnimatorController(name);
			foreach (string s in loops) c.AddState(s, 1, true, null, null, Frame(s));
			foreach (string s in clips) c.AddState(s, 2, false, null, onEnd, Frame(s));
			return c;
		}

		static ClipFrame Frame(string state)
		{
			ClipFrame f = ScriptableObject.CreateInstance<ClipFrame>();
			f.frame = state;
			return f;
		}

		static void Event(Animator a, InterludeAnimationEvent.EventID id)
		{
			a.GetComponent<InterludeCharacterAnimationEvents>().AnimationEvent(id);
		}

		/// <summary>The character's states: walking cycles and idles loop; doorways end moving the character through;
		/// actions end with FINISHED (the pantry one opens the pantry for good, the death one shows the death menu).</summary>
		static RuntimeAnimatorController CharacterController()
		{
			RuntimeAnimatorController c = Controller("Character",
				new[] { "Idle", "AtDesk", "Walk", "WalkWithBook", "Crawl", "Run", "WalkStealth", "WalkHard", "WalkFast", "SlowWalk1", "SlowWalk2", "WalkFreeze", "RunFinal", "WalkMirror", "WalkWithRemote", "WalkLookAround" },
				new[] { "WorkAtDesk", "StandUp", "LookAround", "SearchBookshelf", "LookInMirror", "LookAtLight", "SearchFloor", "SitOnSofa" },
				a => Event(a, InterludeAnimationEvent.EventID.FINISHED));
			foreach (string s in new[] { "OpenDoor", "ClimbStairs", "GoDownStairs" })
				c.AddState(s, 1, false, null, a => Event(a, InterludeAnimationEvent.EventID.FINISHED_AND_FORCE_END_POSITION), Frame(s));
			c.AddState("OpenPantry", 2, false, null, a =>
			{
				a.GetComponent<InterludeCharacterAnimationEvents>().ActivatePersistentElementsEvent(InterludeElementEventID.KITCHEN_PANTRY);
				Event(a, InterludeAnimationEvent.EventID.FINISHED);
			}, Frame("OpenPantry"));
			c.AddState("DeathByFluorescent", 3, false, null, a =>
			{
				a.GetComponent<InterludeCharacterAnimationEvents>().DeathAnimationFinishedEvent();
				Event(a, InterludeAnimationEvent.EventID.FINISHED);
			}, Frame("DeathByFluorescent"));
			return c;
		}

		/// <summary>
		/// The interlude machines the interlude assets name (Resources "Animators/..."), filled once: Entry waits for
		/// StartExecution (or, resuming a disruption, RandomIndex 1 goes straight to Wander); Start works at the desk;
		/// Choose draws Wander or CatBlock; each block fires MoveNextState back to Choose. The end machine works at the
		/// desk and ends the interlude.
		/// </summary>
		static void InterludeModels()
		{
			RuntimeAnimatorController model = Resources.Load<RuntimeAnimatorController>("Animators/INTERLUDE_1");
			if (model.states.Count == 0)
			{
				InterludeStateBehaviour start = Block<InterludeStateBehaviour>("1_START_POOL", 1, 2);
				start.isStartState = true;
				InterludeStateBehaviour wander = Block<InterludeStateBehaviour>("1_ACTION_POOL", 2, 3);
				DisruptInterludeBehaviour disrupt = ScriptableObject.CreateInstance<DisruptInterludeBehaviour>();
				disrupt.initialTransitionID = 1;
				disrupt.initialPositionAfterDisrupt = deskPosition;
				RandomizerBehavior choose = ScriptableObject.CreateInstance<RandomizerBehavior>();
				choose.infinite = true;
				choose.useNonRepeatingRandom = true;
				choose.randomizerId = "INTERLUDE_1";
				choose.numItems = 2;
				model.AddState("Entry", 0.1f)
					.AddState("Start", 1, true, null, null, ScriptableObject.CreateInstance<InterludeStartAtDeskBehaviour>(), start)
					.AddState("Choose", 0.1f, false, null, null, choose)
					.AddState("Wander", 1, true, null, null, wander, disrupt)
					.AddState("CatBlock", 1, true, null, null, Block<InterludeCatStateBehaviour>("1_CAT_POOL", 1, 2))
					.AddTransition("Entry", "StartExecution", "Start")
					.AddTransition("Entry", null, "Wander", "RandomIndex", 1)
					.AddTransition(null, "MoveNextState", "Choose")
					.AddTransition("Choose", null, "Wander", "RandomIndex", 0)
					.AddTransition("Choose", null, "CatBlock", "RandomIndex", 1);
			}
			RuntimeAnimatorController end = Resources.Load<RuntimeAnimatorController>("Animators/INTERLUDE_1_END");
			if (end.states.Count == 0)
			{
				InterludeStateBehaviour back = Block<InterludeStateBehaviour>("1_START_POOL", 1, 2);
				back.isStartState = true;
				back.isEndState = true;
				end.AddState("End", 1, true, null, null, back);
			}
		}

		static T Block<T>(string pool, int minActions, int maxActions) where T : StateMachineBehaviour
		{
			T b = ScriptableObject.CreateInstance<T>();
			Set(b, "actionPool", Resources.Load<ActionPool>("ScriptedData/InterludeScenes/" + pool));
			Set(b, "MIN_ACTIONS", minActions);
			Set(b, "MAX_ACTIONS", maxActions);
			return b;
		}
	}
}
