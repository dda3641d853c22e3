// The puzzle scenes of lights (13), spheres (19), maze (21), cryptex inventory (22) and final battle (27): the objects
// each puzzle's code looks up, wired as the scene would. Art is a blank placeholder named after what it shows.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		static SpriteRenderer Sprite2D(string name, Transform parent, string sprite, float x, float y, float alpha = 1)
		{
			SpriteRenderer r = Make(name, parent).AddComponent<SpriteRenderer>();
			r.transform.localPosition = new Vector3(x, y, 0);
			r.sprite = new Sprite(sprite);
			r.color = new Color(1, 1, 1, alpha);
			return r;
		}

		static Sprite[] Sprites(string prefix, int count)
		{
			Sprite[] sprites = new Sprite[count];
			for (int i = 0; i < count; i++) sprites[i] = new Sprite(prefix + i);
			return sprites;
		}

		static Button PuzzleButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
		{
			GameObject go = UI(name, parent);
			go.AddComponent<Image>().sprite = new Sprite(name);
			Button b = go.AddComponent<Button>();
			if (onClick != null) b.onClick.AddListener(onClick);
			return b;
		}

		/// <summary>
		/// Lights (puzzle_01): two halves of a fluorescent tube, each a front, a back and a handler, that the player
		/// slides up and down (left stick, right stick) until both line up. The opening demo slides both halves up past their
		/// travel (-24..24); the first push pins a half at the top, and each one-frame push then moves it three art pixels
		/// (the left half lines up three pushes down, the right one twelve).
		/// </summary>
		static void Scene13()
		{
			MainCamera();
			Transform root = Make("Puzzle01").transform;
			ControllerPuzzle01 c = root.gameObject.AddComponent<ControllerPuzzle01>();
			AlphaBlink blink = root.gameObject.AddComponent<AlphaBlink>();
			blink.to_blink = new[] { Sprite2D("GlowLeft", root, "light_glow_left", -40, 0, 0.3f), Sprite2D("GlowRight", root, "light_glow_right", 40, 0, 0.3f) };
			c.stickMovementSpeed = 360;
			foreach (string side in new[] { "left", "right" })
			{
				float x = side == "left" ? -40 : 40;
				Transform half = Make(side == "left" ? "LeftHalf" : "RightHalf", root).transform;
				Set(c, side + "_front", Sprite2D("Front", half, "light_" + side + "_front", x, -24, 0).transform);
				Set(c, side + "_back", Sprite2D("Back", half, "light_" + side + "_back", x, 39, 0).transform);
				Transform handler = Make("Handler", half).transform;
				handler.localPosition = new Vector3(x, -12, 0);
				Set(c, side + "_handler", handler);
				HalfFluorescent fluorescent = Sprite2D("Fluorescent", half, "fluorescent_" + side, x, 0, 0).gameObject.AddComponent<HalfFluorescent>();
				fluorescent.codeGO = root.gameObject;
				Set(c, "resolve_" + side, fluorescent);
			}
			GameObject hint = Make("Hint", root);
			hint.tag = "puzzle01Hint";
			hint.AddComponent<GAF.Core.GAFMovieClip>();
		}

		/// <summary>
		/// Maze (puzzle_12): the view of the mirror maze (reflection, background, glass, the character from behind),
		/// the compass, the texts, and the turn and advance buttons.
		/// </summary>
		static void Scene21()
		{
			MainCamera();
			GameObject canvas = UI("Puzzle12");
			canvas.AddComponent<Canvas>();
			ControllerPuzzle12 c = canvas.AddComponent<ControllerPuzzle12>();
			canvas.AddComponent<GamepadMirrorsController>();
			c.backgroundImage = UI("Background", canvas.transform).AddComponent<Image>();
			c.reflectionsHolder = UI("Reflections", canvas.transform).AddComponent<CanvasGroup>();
			c.mirrorGlassImage = UI("MirrorGlass", c.reflectionsHolder.transform).AddComponent<Image>();
			c.quinnReflexImage = UI("QuinnReflex", c.reflectionsHolder.transform).AddComponent<Image>();
			MirrorQuinnImage back = UI("QuinnBack", canvas.transform).AddComponent<MirrorQuinnImage>();
			back.image = back.gameObject.AddComponent<Image>();
			back.backSprite = back.image.sprite = new Sprite("quinn_back");
			back.rightSprite = new Sprite("quinn_look_right");
			back.leftSprite = new Sprite("quinn_look_left");
			c.backQuinnImage = back;
			c.hint = UI("Hint", canvas.transform);
			c.hint.AddComponent<Image>();
			c.hintImages = new[] { new Sprite("hint_1"), new Sprite("hint_2"), new Sprite("hint_3"), new Sprite("hint_4") };
			c.frontQuinnImages = new FrontQuinnImages { sprites = Sprites("quinn_reflex_", 8) };
			c.backgroundImages = new FrontQuinnImages { sprites = Sprites("background_entrance_", 15) };
			c.salidasImages = new FrontQuinnImages { sprites = Sprites("background_exit_", 15) };
			c.mirrorGlassImages = new FrontQuinnImages { sprites = Sprites("mirror_glass_", 8) };
			c.quinnImagesGirado = new QuinnImagesGirado { right = Sprites("quinn_turn_right_", 9), left = Sprites("quinn_turn_left_", 9) };
			c.brujulaRectTransform = (RectTransform)UI("Compass", canvas.transform).transform;
			c.brujulaRectTransform.gameObject.AddComponent<Image>().sprite = new Sprite("compass");
			AdvanceButton advance = PuzzleButton("AdvanceButton", canvas.transform, null).gameObject.AddComponent<AdvanceButton>();
			advance.GetComponent<Button>().onClick.AddListener(advance.OnClick);
			c.advanceButton = advance.gameObject;
			for (int i = 0; i < 2; i++)
			{
				OrientationButton turn = PuzzleButton(i == 0 ? "TurnLeftButton" : "TurnRightButton", canvas.transform, null).gameObject.AddComponent<OrientationButton>();
				turn.orientation = i == 0 ? -1 : 1;
				turn.GetComponent<Button>().onClick.AddListener(turn.OnClick);
			}
			Auto(c);
			c.fader.alpha = 0;
			c.fader.blocksRaycasts = false;
			c.fader.gameObject.AddComponent<Image>().color = Color.black;
		}

		/// <summary>
		/// Final battle (puzzle_17): the monster with its animation states (its events as the clips' ends), Quinn's
		/// speech bubbles and the player's reply button; the sentences are terms, read in the current language.
		/// </summary>
		static void Scene27()
		{
			MainCamera();
			GameObject canvas = UI("Puzzle17");
			canvas.AddComponent<Canvas>();
			GameObject monster = Sprite2D("Monster", null, "monster", 0, 20).gameObject;
			MonsterEvents events = monster.AddComponent<MonsterEvents>();
			monster.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("Monster")
				.AddState("Idle", 1, true)
				.AddState("Attack", 4, false, "Idle", a => events.OnMonsterHitsGround())
				.AddState("Hurt", 1, false, "Idle", a => events.OnMonsterAnimationEnds())
				.AddState("TakeQuinn", 1.5f, false, "Idle", a => events.OnMonsterTakesQuinn());
			FinalBattleController c = UI("FinalBattle", canvas.transform).AddComponent<FinalBattleController>();
			c.monsterAnimator = monster.GetComponent<Animator>();
			c.bubbles = new FinalBattleBubbleText[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject bubble = UI("QuinnBubble" + i, canvas.transform);
				((RectTransform)bubble.transform).sizeDelta = new Vector2(120, 20);
				bubble.AddComponent<CanvasGroup>();
				bubble.AddComponent<Image>().sprite = new Sprite("bubble");
				c.bubbles[i] = bubble.AddComponent<FinalBattleBubbleText>();
				c.bubbles[i].text = UI("Text", bubble.transform).AddComponent<Text>();
				c.bubbles[i].YShow = -30;
			}
			c.replyButton = PuzzleButton("ReplyButton", canvas.transform, c.OnReplyPressed);
			c.replyText = UI("ReplyText", c.replyButton.transform).AddComponent<Text>();
			c.quinnSentences = new[] { "Puzzle17/[QUINN_1]", "Puzzle17/[QUINN_2]", "Puzzle17/[QUINN_3]" }.Select(I2.Loc.ScriptLocalization.Get).ToArray();
			c.replySentences = new[] { "Puzzle17/[REPLY_1]", "Puzzle17/[REPLY_2]", "Puzzle17/[REPLY_3]", "Puzzle17/[REPLY_4]" }.Select(I2.Loc.ScriptLocalization.Get).ToArray();
		}

		// Spheres: each level's circles on a grid (x, y in circle steps; part 0 up, then clockwise, so a circle's part 3
		// touches the left neighbour's part 1 and its part 2 the lower neighbour's part 0), and the start sprites of each
		// circle's four parts ("pieza" + digit), a few turns away from the level's win table.
		static readonly int[][] sphereGrid = { new[] { 0, 0, -1, 0, 0, -1 }, new[] { 0, 0, -1, 0, 0, -1, -1, -1, -2, 0, 0, -2 },
			new[] { 0, 0, -1, 0, 0, -1, -1, -1, -2, 0, 0, -2, -1, -2, -2, -1 } };
		static readonly string[][] sphereStarts = { new[] { "1144", "4414", "4144" }, new[] { "4444", "2444", "4433", "4344", "2422", "3433" },
			new[] { "3333", "4351", "3425", "5541", "1141", "2225", "4524", "4154" } };

		/// <summary>
		/// Spheres (puzzle_10): three levels of four-part circles, each level's holder inactive until it is played. A
		/// circle turns a quarter to the right when clicked; the pad's d-pad moves the focus and Action1 turns.
		/// </summary>
		static void Scene19()
		{
			MainCamera();
			Transform root = Make("Puzzle10").transform;
			ControllerPuzzle10 c = root.gameObject.AddComponent<ControllerPuzzle10>();
			LookForCollider2D look = root.gameObject.AddComponent<LookForCollider2D>();
			look.layersMask = 1;
			look.startRaycastOffcast = 0;
			c.background = Sprite2D("Background", root, "background_spheres", 0, 0);
			c.backgroundAlternateImage = new Sprite("background_spheres_alternate");
			c.hintGreyAlternateImage = new Sprite("hint_grey_alternate");
			c.pieza4AlternateImage = new Sprite("pieza4_alternate");
			c.circleHint = Sprite2D("CircleHint", root, "circle_hint", 0, 0).gameObject;
			c.levelHolders = new GameObject[3];
			for (int level = 0; level < 3; level++)
			{
				GameObject holder = Make("Level" + (level + 1), root);
				holder.SetActive(false);
				LevelP10 l = level == 0 ? (LevelP10)holder.AddComponent<Level1ControllerP10>() : level == 1 ? holder.AddComponent<Level2ControllerP10>() : holder.AddComponent<Level3ControllerP10>();
				l.hintGreyAlternate = c.hintGreyAlternateImage;
				l.pieza4Alternate = c.pieza4AlternateImage;
				l.centerAlternate = new Sprite("center_alternate");
				int n = sphereStarts[level].Length;
				l.circles = new GameObject[n];
				l.hintControllers = new HintController[n];
				l.hintsGrey = new SpriteRenderer[2 * n];
				for (int i = 0; i < n; i++)
				{
					float x = 40 + 40 * sphereGrid[level][2 * i], y = 40 + 40 * sphereGrid[level][2 * i + 1];
					GameObject circle = Make("Circle" + i, holder.transform);
					circle.transform.localPosition = new Vector3(x, y, 0);
					circle.AddComponent<BoxCollider2D>().size = new Vector2(30, 30);
					CircleIntreaction turn = circle.AddComponent<CircleIntreaction>();
					turn.id = i;
					turn.type = CircleInteractionType.ROTATE_RIGHT;
					turn.piezas = new GameObject[4];
					for (int k = 0; k < 4; k++)
						turn.piezas[k] = Sprite2D("Part" + k, circle.transform, "pieza" + sphereStarts[level][i][k], k == 1 ? 10 : k == 3 ? -10 : 0, k == 0 ? 10 : k == 2 ? -10 : 0).gameObject;
					HintController hint = Make("Hint" + i, holder.transform).AddComponent<HintController>();
					hint.hintPRE = Sprite2D("HintPre", hint.transform, "hint_pre", x, y + 18);
					hint.hintPOST = Sprite2D("HintPost", hint.transform, "hint_post", x, y + 18);
					circle.AddComponent<CircleHintLink>().hintController = hint;
					l.hintControllers[i] = hint;
					l.circles[i] = circle;
					l.hintsGrey[2 * i] = Sprite2D("HintGrey" + i, holder.transform, "hint_grey", x, y - 18);
					l.hintsGrey[2 * i + 1] = Sprite2D("Center" + i, holder.transform, "Rotation_brown", x, y);
				}
				c.levelHolders[level] = holder;
			}
		}

		/// <summary>
		/// Cryptex (puzzle_16): the inventory grid of the items owned, whose cells open the item's detail panel, closed by
		/// its close button. The local variable storage serves when no story runs (then items 0-9 are owned).
		/// </summary>
		static void Scene22()
		{
			MainCamera();
			GameObject canvas = UI("Puzzle16");
			canvas.AddComponent<Canvas>();
			InventoryCryptexController c = UI("Inventory", canvas.transform).AddComponent<InventoryCryptexController>();
			c.gameObject.AddComponent<FlowVariableStorage>();
			c.itemsHolder = UI("ItemsHolder", c.transform);
			c.itemInventoryPrefab = Engine.BuildPrefab(() =>
			{
				GameObject cell = UI("InventoryItem");
				cell.AddComponent<Image>().sprite = new Sprite("item_cell");
				CryptexInventarioItem item = cell.AddComponent<CryptexInventarioItem>();
				item.itemImage = UI("ItemImage", cell.transform).AddComponent<Image>();
				item.highlight = UI("Highlight", cell.transform);
				item.highlight.AddComponent<Image>().sprite = new Sprite("item_highlight");
				item.highlight.SetActive(false);
				cell.AddComponent<Button>().onClick.AddListener(item.OnClick);
				return cell;
			});
			CryptexItemDescriptionController d = UI("ItemDescription", canvas.transform).AddComponent<CryptexItemDescriptionController>();
			d.gameObject.AddComponent<CanvasGroup>();
			d.canvas = d.gameObject;
			d.backgroundImage = d.gameObject.AddComponent<Image>();
			d.backgroundImage.sprite = new Sprite("description_background");
			d.closeImageGO = UI("CloseButton", d.transform);
			Auto(d);
			d.nameGO.AddComponent<Text>();
			d.descriptionGO.AddComponent<Text>();
			d.imageGO.AddComponent<Image>();
			d.detailBackgroundGO.AddComponent<Image>().sprite = new Sprite("detail_background");
			d.lineSeparatorGO.AddComponent<Image>().sprite = new Sprite("line_separator");
			d.closeImageGO.AddComponent<Image>().sprite = new Sprite("close");
			d.closeImageGO.AddComponent<Button>().onClick.AddListener(c.ClickCloseDetail);
			c.descriptionController = d;
		}
	}
}
