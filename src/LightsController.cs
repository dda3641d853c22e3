/*
 * Sets up the scene's lights from an inspector-filled array of Light components, which a private
 * enum indexes by position. ConfigureLightsForHouseConfiguration kills running tweens, switches
 * every light off and then turns on the groups listed for the given HouseId through small per-area
 * helpers, all of which go through GetLight and ConfigureLight. OnLightsEvent, subscribed in
 * Start, changes single lights at runtime, often fading them with DOTween. The number keys 5 and 6
 * shift one shared intensity value and write it to every light. Start must have run before events
 * arrive, because it stores the computer light's original transform used to undo the monitor
 * shift.
 */
using DG.Tweening;
using UnityEngine;

public class LightsController : MonoBehaviour
{
    #region Enums

    /// <summary>
    /// Each name's ordinal is the index GetLight reads from lightsArray, so COMPUTER (ordinal 5) is
    /// lightsArray[5]. New names must be appended after FURNACE (ordinal 75, so a full array holds
    /// 76 entries), because inserting one in the middle shifts every later index and points the
    /// code at the wrong lights.
    /// </summary>
    private enum LightName
    {
        MAIN_ROOM_1, MAIN_ROOM_2, MAIN_ROOM_3, MAIN_ROOM_4,
        FLUORESCENT,
        COMPUTER,
        BATH_ROOM,
        OFFICE_1, OFFICE_2, OFFICE_3,
        ATTIC,
        BATH_ROOM_YELLOW,
        OFFICE_4,
        MAIN_ROOM_5,
        OFFICE_LIGHT_POINT, OFFICE_LIGHT_POINT_2,
        GREENHOUSE,
        ATTIC_2,
        MOON,
        WALL, ATTIC_TUNNEL,
        LEFT_EXT_HOUSE,
        KITCHEN,
        TOBOGGAN,
        KITCHEN_RIGHT,
        KITCHEN_RIGHT_FOCUS,
        KITCHEN_LEFT_FOCUS,
        CELLAR_MAIN,
        CELLAR_TORCH,
        LIVINGROOM_MAIN,
        LIVINGROOM_FOCUS,
        HALL_MAIN,
        FOUNTAIN_MAIN, FOUNTAIN_FOCUS,
        DUNES_MAIN, DUNES_FOCUS,
        SAUNA_MAIN,
        GYM_MAIN,
        GARBAGE_MAIN,
        MIRRORS_LEFT, MIRRORS_RIGHT,
        MIRRORS_DOOR,
        PRAYER_1, PRAYER_2,
        MIRRORS_GENERAL, MIRRORS_MIRROR_1, MIRRORS_MIRROR_2, MIRRORS_MIRROR_3, MIRRORS_MIRROR_4,
        BASEMENT_GENERAL, BASEMENT_GENERAL_2, BASEMENT_GENERAL_3, BASEMENT_GENERAL_4,
        TUNNEL_1, TUNNEL_2, TUNNEL_3, TUNNEL_4, TUNNEL_5,
        HATCH,
        TUNNEL_FIRE_1, TUNNEL_FIRE_2, TUNNEL_FIRE_3,
        MONSTER_DEN,
        GARBAGE_DEATH,
        GARBAGE_FOCUS,
        HALL_FOCUS,
        CANDLES_LIGHT,
        BASEMENT_LIGHTBULB_1, BASEMENT_LIGHTBULB_2, BASEMENT_LIGHTBULB_3, BASEMENT_LIGHTBULB_4, BASEMENT_LIGHTBULB_5,
        TUNNEL_6, TUNNEL_7,
        MONSTER_DEN_BLUE,
        FURNACE,
    }

    #endregion

    #region Classes

    /// <summary>
    /// Intensity values handed to Light.intensity. Several are shared across unrelated areas, so
    /// changing one constant changes every light that uses it, e.g. Fluorescent also sets the
    /// toboggan and dunes main lights.
    /// </summary>
    private class LightIntensity
    {
        public const float superLowLight = 0.25f;
        public const float lowLight = 0.75f;
        public const float lowLight2 = 1f;
        public const float mediumLowLight = 1.25f;
        public const float mediumAlternateLight = 1.6f;
        public const float mediumLight = 2.5f;
        public const float mediumPlusLight = 3.5f;
        public const float highLight = 5f;
        public const float superHighLight = 8f;
        public const float garbageLight = 23.3f;
        public const float Fluorescent = 4.21f;
        public const float BathroomYellow = 3.45f;
        public const float ComputerMainRoom = 6.5f;
        public const float OfficeLightPoint = 20f;
        public const float OfficeLightPoint2 = 10f;
        public const float wallLight = 6f;
        public const float kitchenLight = 4.5f;
        public const float kitchenFocusLight = 2f;
        public const float cellarMainLight = 8f;
        public const float cellarTorchLight = 8f;
        public const float livingRoomFocusLight = 25.4f;
        public const float fountainBase = 8f;
        public const float fountainFocus = 3f;
        public const float basementGeneral = 7f;
        public const float tunnelLights = 18f;
        public const float garbageFocusLight = 40f;
        public const float hallFocalLight = 50f;
    }


    #endregion

    #region Inspector Data

    /// <summary>
    /// Entries are looked up by LightName ordinal, so reordering the array in the inspector
    /// silently swaps which physical light each helper changes. Entries may be null or the array
    /// may be shorter than the enum; GetLight and ConfigureLight skip those.
    /// </summary>
    [Header("Attention: This array should keep its order!")]
    public Light[] lightsArray;

    #endregion

    #region My Variables

    /// <summary>
    /// Running value for the key-driven adjustment, seeded in Start from the first light's
    /// intensity and then grown or shrunk in steps; it does not follow intensities set by the house
    /// configuration.
    /// </summary>
    private float lightIntensity;
    /// <summary>
    /// Captured once in Start so MONITOR_RESTORED can undo the offset applied by FIST_HIT_MONITOR.
    /// </summary>
    private Vector3 originalComputerLightPosition;
    private Quaternion originalComputerLightRotation;

    /// <summary>
    /// Colour given to the computer light whenever LightMainRoom runs, with components in the 0..1
    /// range Color expects.
    /// </summary>
    private static readonly Color greenComputer = new Color(0.13f, 0.79f, 0.6f, 1f);
    /// <summary>
    /// Colours parsed once at class load through HexUtility and then reused by the helpers below;
    /// some are shared by several areas, such as prayersCandlesColor for the prayer light, the
    /// basement bulbs and the furnace.
    /// </summary>
    private static readonly Color yellowBathroom = HexUtility.hexToColor("F5FF0097");
    private static readonly Color redDeath = HexUtility.hexToColor("FBA1000B");
    private static readonly Color kitchenColor = HexUtility.hexToColor("F8F6BB");
    private static readonly Color cellarColor = HexUtility.hexToColor("FFF820");
    private static readonly Color hallFocusColor = HexUtility.hexToColor("38CEC2");
    private static readonly Color prayersCandlesColor = HexUtility.hexToColor("FDFF5A");
    private static readonly Color tunnelFireColor = HexUtility.hexToColor("FCB309");
    private static readonly Color monsterDenColor = HexUtility.hexToColor("9EF7FF");

    private int totalLightsArray; //Control Variable
    /// <summary>
    /// Step for one key press before scaling in ChangeLightIntensity; key 5 subtracts it and key 6
    /// adds it.
    /// </summary>
    private float K_DELTA_INTENSITY = 0.3f;

    #endregion

    #region Mono

    private void Awake()
    {
        totalLightsArray = lightsArray.Length;
    }

    void Start()
    {
        // Requires lightsArray[0] to be assigned. Its current intensity becomes the starting point
        // for ChangeLightIntensity.
        lightIntensity = lightsArray[0].intensity;
        // Reads the array directly rather than through GetLight, so the array must reach the
        // COMPUTER index (5) and that entry must be set, or Start throws before the listener below
        // is added.
        originalComputerLightPosition = lightsArray[(int)LightName.COMPUTER].gameObject.transform.localPosition;
        originalComputerLightRotation = lightsArray[(int)LightName.COMPUTER].gameObject.transform.localRotation;

        // Added after the transform capture so that no monitor event can run before the original
        // pose is known.
        EventManager.Instance.AddListener<InterludeLightsEvent>(OnLightsEvent);
    }

    void OnDestroy()
    {
        // The manager instance may already be gone when this object is destroyed, so removal only
        // happens while it still exists.
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<InterludeLightsEvent>(OnLightsEvent);
        }
    }

    void Update()
    {
        // GetKeyDown fires once per press, so holding the key changes intensity by one step only.
        // Key 5 wins if both keys go down in the same frame.
        if (Input.GetKeyDown(KeyCode.Alpha5))
            ChangeLightIntensity(-K_DELTA_INTENSITY);
        else if (Input.GetKeyDown(KeyCode.Alpha6))
            ChangeLightIntensity(K_DELTA_INTENSITY);
    }

    #endregion

    #region My Public Methods

    /// <summary>
    /// Resets every light and then turns on the groups for one house layout. The reset comes first
    /// so that each case only lists what should be lit; anything not named stays disabled at zero
    /// intensity. Every layout, including those that end in an empty case or default, starts from
    /// the main room at lowLight without the fluorescent.
    /// </summary>
    public void ConfigureLightsForHouseConfiguration(HouseId configuration)
    {
        for (int i = 0; i < lightsArray.Length; i++)
        {
            // Kills tweens still running on the light, such as the endless yoyo loops from
            // SetDeathLights or pending ShowLight fades, so they cannot overwrite the values set
            // next.
            if (lightsArray[i] != null) lightsArray[i].DOKill();
            // Null entries still reach ConfigureLight, which returns early for them; non-null ones
            // end disabled, white, at intensity 0.
            ConfigureLight(lightsArray[i], false, Color.white);
        }

        // Baseline that later cases may override by calling LightMainRoom again; the last call
        // decides the final intensity and whether the fluorescent is on.
        LightMainRoom(LightIntensity.lowLight, false);

        switch (configuration)
        {
            case HouseId.HOUSE_CHAPTER_1:
            case HouseId.HOUSE_BRIGHTNESS:
                break;

            case HouseId.HOUSE_CHAPTER_3:
                LightBathroom();
                break;

            case HouseId.HOUSE_DEATH_CAT_ATTACK:
                // Only the white bathroom light is lit here, at lowLight (0.75); the yellow one
                // stays off.
                ConfigureLight(GetLight(LightName.BATH_ROOM), true, Color.white, LightIntensity.lowLight);
                break;
            case HouseId.HOUSE_BATHROOM:
                ConfigureLight(GetLight(LightName.FLUORESCENT), true, Color.white, LightIntensity.Fluorescent);
                LightBathroom();
                break;
            case HouseId.HOUSE_DEATH_ABYSS:
                LightLeftExteriorHouse();
                break;
            case HouseId.HOUSE_DEATH_ON_MONITOR:
            case HouseId.HOUSE_INTERLUDE_2:
                // No intensity is passed, so ConfigureLight's default of 0 applies: the yellow
                // bathroom light is enabled and tinted but gives no light until something raises
                // its intensity.
                ConfigureLight(GetLight(LightName.BATH_ROOM_YELLOW), true, yellowBathroom);
                ConfigureLight(GetLight(LightName.FLUORESCENT), true, Color.white, LightIntensity.Fluorescent);
                break;

            case HouseId.HOUSE_PEELING_WALLPAPER:
                LightMainRoom(LightIntensity.mediumLowLight, true);
                break;

            case HouseId.HOUSE_INTERLUDE_1:
                ConfigureLight(GetLight(LightName.FLUORESCENT), true, Color.white, LightIntensity.Fluorescent);
                break;

            case HouseId.HOUSE_MENU:
                break;

            case HouseId.HOUSE_MAIN_ROOM_ONLY:
                break;

            case HouseId.HOUSE_DS_RED:
                // Order matters: the bathroom and main room must be lit at their base values
                // before SetDeathLights starts tweens that move them toward red and pulse their
                // intensity.
                LightBathroom();
                LightMainRoom(LightIntensity.mediumLowLight, true);
                // With these arguments the colour fade starts after 2 s and lasts 4 s, and the
                // pulsing starts at 2 + 4 = 6 s with each half-cycle lasting 2 s.
                SetDeathLights(4f, 2f, 2f);
                break;

            case HouseId.HOUSE_1: //fundido a negro del flashback
                // These three office lights get the default intensity of 0, so they are enabled
                // but dark.
                ConfigureLight(GetLight(LightName.OFFICE_1), true, Color.white);
                ConfigureLight(GetLight(LightName.OFFICE_2), true, Color.white);
                ConfigureLight(GetLight(LightName.OFFICE_3), true, Color.white);
                break;

            case HouseId.HOUSE_FLUORESCENT_BLINK:
                // Fluorescent at superHighLight (8) instead of its usual 4.21.
                ConfigureLight(GetLight(LightName.FLUORESCENT), true, Color.white, LightIntensity.superHighLight);
                break;

            case HouseId.HOUSE_FULL_LIGHTS:
            case HouseId.HOUSE_FIRST_FLOOR: //first floor presentation, clouds in cellar, kitchen, living room, corridor, gym, showers, main garbage
            case HouseId.HOUSE_FIRST_FLOOR_WALKING_BOOK:
                LightBathroom();
                LightMainRoom(LightIntensity.mediumAlternateLight, true);
                LightOffice(LightIntensity.mediumAlternateLight);
                break;
            case HouseId.HOUSE_FULL_LIGHTS_WITH_DESK:
            case HouseId.HOUSE_INTERLUDE_4_5:
            case HouseId.HOUSE_BATHROOM_TO_DESK:
                LightBathroom();
                LightMainRoom(LightIntensity.lowLight, true);
                break;
            case HouseId.HOUSE_FIREPLACE_TO_ATTIC:
                LightBathroom();
                LightMainRoom(LightIntensity.mediumAlternateLight, true);
                // Passing false leaves both office light points off while the four office lights
                // come on.
                LightOffice(LightIntensity.mediumAlternateLight, false);
                break;
            case HouseId.HOUSE_ATTIC:
                // Intensity 0 keeps the five main-room lights enabled but dark; the computer light
                // inside LightMainRoom still comes on green at 6.5.
                LightMainRoom(0f, false);
                LightAttic();
                LightGreenhouse();
                break;
            case HouseId.HOUSE_ATTIC_PERSECUTION:
                LightMainRoom(0f, false);
                LightAttic();
                LightGreenhouse();
                LightMoon();
                LightLeftExteriorHouse();
                break;
            case HouseId.HOUSE_FULL_OFFICE:
                LightBathroom();
                LightMainRoom(LightIntensity.mediumAlternateLight, true);
                LightOffice(LightIntensity.mediumAlternateLight);
                break;
            case HouseId.HOUSE_FIRST_FLOOR_AND_ATTIC: //arrives to the attic
                LightMainRoom(LightIntensity.mediumAlternateLight, true);
                LightOffice(LightIntensity.mediumAlternateLight);
                LightAttic();
                LightGreenhouse();
                LightMoon();
                LightLeftExteriorHouse();
                break;
            case HouseId.HOUSE_ROOFTOP_TO_WALL:
                // Only the second office light point is lit here, without the rest of the office.
                ConfigureLight(GetLight(LightName.OFFICE_LIGHT_POINT_2), true, Color.white, LightIntensity.OfficeLightPoint2);
                LightMainRoom(0f, false);
                LightAttic();
                LightGreenhouse();
                LightMoon();
                LightWall();
                LightToboggan();
                break;
            case HouseId.HOUSE_PLUS_WALL:
                LightBathroom();
                LightMainRoom(LightIntensity.mediumAlternateLight, true);
                LightOffice(LightIntensity.mediumAlternateLight);
                LightAttic();
                LightGreenhouse();
                LightWall();
                LightLeftExteriorHouse();
                LightToboggan();
                break;
            case HouseId.HOUSE_PLUS_KITCHEN:
                LightBathroom();
                LightMainRoom(LightIntensity.mediumAlternateLight, true);
                LightOffice(LightIntensity.mediumAlternateLight);
                LightWall();
                LightLeftExteriorHouse();
                LightToboggan();
                LightKitchen();
                break;
            case HouseId.HOUSE_PLUS_CELLAR:
                LightKitchen();
                LightCellar();
                break;
            case HouseId.HOUSE_FLOOR_MINUS_2:
                LightKitchen();
                LightCellar();
                LightLivingRoom();
                break;
            case HouseId.HOUSE_PLUS_LIVINGROOM:
                LightKitchen();
                LightLivingRoom();
                break;
            case HouseId.HOUSE_PLUS_HALL:
                LightLivingRoom();
                LightHall();
                break;
            case HouseId.HOUSE_PLUS_DUNES_ENTER_GYM:
                LightHall();
                LightDunes();
                LightSauna();
                break;
            case HouseId.HOUSE_PLUS_DUNES:
                LightHall();
                LightDunes();
                break;
            case HouseId.HOUSE_PLUS_FOUNTAIN:
                LightHall();
                LightFountain();
                break;
            case HouseId.HOUSE_PLUS_FOUNTAIN_ENTER_PRAYER:
                LightHall();
                LightFountain();
                LightPrayer();
                break;
            case HouseId.HOUSE_PLUS_GARBAGE:
                LightGarbage();
                break;

            case HouseId.HOUSE_PLUS_GARBAGE_FROM_GYM:
                LightGarbage();
                LightSauna();
                break;

            case HouseId.HOUSE_PLUS_GARBAGE_FROM_PRAYER:
                LightGarbage();
                LightPrayer();
                break;

            case HouseId.HOUSE_PLUS_PRAYER:
                LightGarbage();
                LightPrayer();
                break;
            case HouseId.HOUSE_PLUS_GYM:
                LightSauna();
                break;
            case HouseId.HOUSE_PLUS_MIRRORS:
                LightGarbage();
                LightMirrors();
                break;
            case HouseId.HOUSE_PLUS_BASEMENT:
                LightBasement();
                break;
            case HouseId.HOUSE_PLUS_BASEMENT_PLUS_FURNITURE:
                LightBasement();
                LightFurnace();
                break;
            case HouseId.HOUSE_PLUS_TUNNEL:
                LightTunnel();
                break;
            case HouseId.HOUSE_KIDNAPPER_MAINROOM:
                LightMainRoom(LightIntensity.mediumLowLight, true);
                break;
            default:
                break;
        }
    }

    #endregion

    #region My Private Methods

    /// <summary>
    /// Tweens the bathroom and all five main-room lights to redDeath over duration seconds after
    /// delay seconds, then, once that fade has ended, loops their intensity toward 3.5 and back
    /// forever. The lights must already exist, because GetLight's result is used without a null
    /// check.
    /// </summary>
    void SetDeathLights(float duration, float delay, float intensityDuration)
    {
        GetLight(LightName.BATH_ROOM).DOColor(redDeath, duration).SetDelay(delay);
        GetLight(LightName.MAIN_ROOM_1).DOColor(redDeath, duration).SetDelay(delay);
        GetLight(LightName.MAIN_ROOM_2).DOColor(redDeath, duration).SetDelay(delay);
        GetLight(LightName.MAIN_ROOM_3).DOColor(redDeath, duration).SetDelay(delay);
        GetLight(LightName.MAIN_ROOM_4).DOColor(redDeath, duration).SetDelay(delay);
        GetLight(LightName.MAIN_ROOM_5).DOColor(redDeath, duration).SetDelay(delay);

        // Moves the pulse start to the end of the colour fade, so the intensity loop begins only
        // once the lights are fully red.
        delay += duration;

        float intensity = 3.5f;
        // Loops of -1 repeat forever. These tweens keep running until something kills them, which
        // the reset at the start of each house configuration does.
        GetLight(LightName.MAIN_ROOM_1).DOIntensity(intensity, intensityDuration).SetLoops(-1, LoopType.Yoyo).SetDelay(delay);
        // Yoyo loops play forward and then backward, so each full pulse takes two times
        // intensityDuration.
        GetLight(LightName.MAIN_ROOM_2).DOIntensity(intensity, intensityDuration).SetLoops(-1, LoopType.Yoyo).SetDelay(delay);
        GetLight(LightName.MAIN_ROOM_3).DOIntensity(intensity, intensityDuration).SetLoops(-1, LoopType.Yoyo).SetDelay(delay);
        GetLight(LightName.MAIN_ROOM_4).DOIntensity(intensity, intensityDuration).SetLoops(-1, LoopType.Yoyo).SetDelay(delay);
        GetLight(LightName.MAIN_ROOM_5).DOIntensity(intensity, intensityDuration).SetLoops(-1, LoopType.Yoyo).SetDelay(delay);
        GetLight(LightName.BATH_ROOM).DOIntensity(intensity, intensityDuration).SetLoops(-1, LoopType.Yoyo).SetDelay(delay);
    }

    /// <summary>
    /// Applies one runtime lighting change per event. Most cases take their lights straight from
    /// GetLight and use them without a null check, so the named lights must be present in the array
    /// when these events fire.
    /// </summary>
    private void OnLightsEvent(InterludeLightsEvent e)
    {
        switch (e.eventID)
        {
            case InterludeLightsEvent.EventID.COMPUTER_DISCONNECT:
                // Switches the light off and resets it to white at intensity 0; a later
                // LightMainRoom call restores the green colour and 6.5 intensity.
                ConfigureLight(GetLight(LightName.COMPUTER), false, Color.white);
                break;

            case InterludeLightsEvent.EventID.COMPUTER_MALFUNCTION:
                // A new LightEffector is added each time this event arrives; enabled and
                // forceActive are set right after creation.
                LightEffector computerEffector = GetLight(LightName.COMPUTER).gameObject.AddComponent<LightEffector>();
                computerEffector.enabled = true;
                computerEffector.forceActive = true;
                break;

            case InterludeLightsEvent.EventID.BATHROOM_ON: //From WC to Computer
                // The yellow light fades from 0 to 3.45 over 2 s at once; the white light waits 1
                // s and then rises to 1.25 over 3 s, so both finish at the same time.
                ShowLight(GetLight(LightName.BATH_ROOM_YELLOW), 2f, 0f, LightIntensity.BathroomYellow);
                ShowLight(GetLight(LightName.BATH_ROOM), 3f, 1f, LightIntensity.mediumLowLight);
                break;

            case InterludeLightsEvent.EventID.OFFICE_ON:
                // The light point starts at 3.5 s and the four office lights at 4.5 s. The sound
                // below is delayed by the same 3.5 s, so it plays as the first light begins to
                // rise.
                ShowLight(GetLight(LightName.OFFICE_LIGHT_POINT), 3f, 3.5f, LightIntensity.OfficeLightPoint);
                ShowLight(GetLight(LightName.OFFICE_1), 2f, 4.5f, LightIntensity.lowLight);
                ShowLight(GetLight(LightName.OFFICE_2), 2f, 4.5f, LightIntensity.lowLight);
                ShowLight(GetLight(LightName.OFFICE_3), 2f, 4.5f, LightIntensity.lowLight);
                ShowLight(GetLight(LightName.OFFICE_4), 2f, 4.5f, LightIntensity.lowLight);

                GeneralAudioHolder.instance.PlayDelayedEffect(3.5f, "switchOn");
                break;

            case InterludeLightsEvent.EventID.FIST_HIT_MONITOR:
                // Turns the light 32.3 degrees about the negative x axis relative to its stored
                // rotation and moves it to fixed local x and y, keeping the original z so only the
                // on-screen offset changes.
                GetLight(LightName.COMPUTER).gameObject.transform.localRotation = originalComputerLightRotation * Quaternion.AngleAxis(32.3f, Vector3.left);
                GetLight(LightName.COMPUTER).gameObject.transform.localPosition = new Vector3(-25.5f, -24.4f, originalComputerLightPosition.z);
                break;

            case InterludeLightsEvent.EventID.MONITOR_RESTORED:
                // Puts back the exact pose captured in Start, undoing FIST_HIT_MONITOR.
                GetLight(LightName.COMPUTER).gameObject.transform.localRotation = originalComputerLightRotation;
                GetLight(LightName.COMPUTER).gameObject.transform.localPosition = originalComputerLightPosition;
                break;

            case InterludeLightsEvent.EventID.TURN_OFF_STAIR_LIGHT:
                // Fades to 0 over 1 s but leaves the component enabled.
                GetLight(LightName.OFFICE_LIGHT_POINT_2).DOIntensity(0f, 1f);
                break;

            case InterludeLightsEvent.EventID.WALKING_STAIRS_UP_TO_ATTIC:
                // Both fade in over 2 s; ATTIC starts 2 s later, as ATTIC_2 finishes.
                ShowLight(GetLight(LightName.ATTIC_2), 2f, 0, LightIntensity.highLight);
                ShowLight(GetLight(LightName.ATTIC), 2f, 2, LightIntensity.highLight);
                break;

            case InterludeLightsEvent.EventID.LIVINGROOM_TV_OFF:
                ConfigureLight(GetLight(LightName.LIVINGROOM_FOCUS), false, Color.white);
                break;

            case InterludeLightsEvent.EventID.LIVINGROOM_TV_ON_SNOW:
                // Same intensity LightLivingRoom uses, so TV_OFF followed by this event returns
                // the focus light to its configured state.
                ConfigureLight(GetLight(LightName.LIVINGROOM_FOCUS), true, Color.white, LightIntensity.livingRoomFocusLight);
                break;

        }
    }

    /// <summary>
    /// Lights the four office lights at the given intensity and, unless hasStairsLights is false,
    /// the two office light points at their own fixed intensities (20 and 10).
    /// </summary>
    private void LightOffice(float intensity, bool hasStairsLights = true)
    {
        ConfigureLight(GetLight(LightName.OFFICE_1), true, Color.white, intensity);
        ConfigureLight(GetLight(LightName.OFFICE_2), true, Color.white, intensity);
        ConfigureLight(GetLight(LightName.OFFICE_3), true, Color.white, intensity);
        ConfigureLight(GetLight(LightName.OFFICE_4), true, Color.white, intensity);

        if (hasStairsLights)
        {
            ConfigureLight(GetLight(LightName.OFFICE_LIGHT_POINT), true, Color.white, LightIntensity.OfficeLightPoint);
            ConfigureLight(GetLight(LightName.OFFICE_LIGHT_POINT_2), true, Color.white, LightIntensity.OfficeLightPoint2);
        }
    }

    /// <summary>
    /// Sets all five main-room lights to one intensity and colour white; the fluorescent is only
    /// turned on when asked, and the computer light is always turned on green at 6.5 whatever
    /// intensity is passed.
    /// </summary>
    private void LightMainRoom(float intensity, bool hasFluorescent)
    {
        ConfigureLight(GetLight(LightName.MAIN_ROOM_1), true, Color.white, intensity);
        ConfigureLight(GetLight(LightName.MAIN_ROOM_2), true, Color.white, intensity);
        ConfigureLight(GetLight(LightName.MAIN_ROOM_3), true, Color.white, intensity);
        ConfigureLight(GetLight(LightName.MAIN_ROOM_4), true, Color.white, intensity);
        ConfigureLight(GetLight(LightName.MAIN_ROOM_5), true, Color.white, intensity);

        if (hasFluorescent)
            ConfigureLight(GetLight(LightName.FLUORESCENT), true, Color.white, LightIntensity.Fluorescent);

        // Comes after the loop-free main-room lines so calling this helper again, as several cases
        // do, still leaves the computer light green.
        ConfigureLight(GetLight(LightName.COMPUTER), true, greenComputer, LightIntensity.ComputerMainRoom);
    }

    private void LightBathroom()
    {
        ConfigureLight(GetLight(LightName.BATH_ROOM), true, Color.white, LightIntensity.mediumLowLight);
        ConfigureLight(GetLight(LightName.BATH_ROOM_YELLOW), true, yellowBathroom, LightIntensity.BathroomYellow);
    }

    private void LightAttic()
    {
        ConfigureLight(GetLight(LightName.ATTIC), true, Color.white, LightIntensity.highLight);
        ConfigureLight(GetLight(LightName.ATTIC_2), true, Color.white, LightIntensity.highLight);
        ConfigureLight(GetLight(LightName.ATTIC_TUNNEL), true, Color.white, LightIntensity.highLight);
    }

    private void LightWall()
    {
        ConfigureLight(GetLight(LightName.WALL), true, Color.white, LightIntensity.wallLight);
    }

    private void LightToboggan()
    {
        ConfigureLight(GetLight(LightName.TOBOGGAN), true, Color.white, LightIntensity.Fluorescent);
    }

    private void LightKitchen()
    {
        ConfigureLight(GetLight(LightName.KITCHEN), true, kitchenColor, LightIntensity.kitchenLight);
        ConfigureLight(GetLight(LightName.KITCHEN_RIGHT), true, kitchenColor, LightIntensity.kitchenLight);
        ConfigureLight(GetLight(LightName.KITCHEN_RIGHT_FOCUS), true, kitchenColor, LightIntensity.kitchenFocusLight);
        ConfigureLight(GetLight(LightName.KITCHEN_LEFT_FOCUS), true, kitchenColor, LightIntensity.kitchenFocusLight);
    }

    private void LightGreenhouse()
    {
        ConfigureLight(GetLight(LightName.GREENHOUSE), true, Color.white, LightIntensity.highLight);
    }

    private void LightMoon()
    {
        ConfigureLight(GetLight(LightName.MOON), true, Color.white, LightIntensity.highLight);
    }

    private void LightLeftExteriorHouse()
    {
        ConfigureLight(GetLight(LightName.LEFT_EXT_HOUSE), true, Color.white, LightIntensity.lowLight2);
    }

    private void LightCellar()
    {
        // The main cellar light reuses the kitchen colour; only the torch uses cellarColor.
        ConfigureLight(GetLight(LightName.CELLAR_MAIN), true, kitchenColor, LightIntensity.cellarMainLight);
        ConfigureLight(GetLight(LightName.CELLAR_TORCH), true, cellarColor, LightIntensity.cellarTorchLight);
    }

    private void LightLivingRoom()
    {
        ConfigureLight(GetLight(LightName.LIVINGROOM_MAIN), true, Color.white, LightIntensity.superHighLight);
        ConfigureLight(GetLight(LightName.LIVINGROOM_FOCUS), true, Color.white, LightIntensity.livingRoomFocusLight);
    }

    private void LightHall()
    {
        // Several helpers from here on pass literal intensities instead of LightIntensity
        // constants, so changing a constant does not affect them.
        ConfigureLight(GetLight(LightName.HALL_MAIN), true, Color.white, 10f);
        ConfigureLight(GetLight(LightName.HALL_FOCUS), true, hallFocusColor, LightIntensity.hallFocalLight);
    }

    private void LightFountain()
    {
        ConfigureLight(GetLight(LightName.FOUNTAIN_MAIN), true, Color.white, 6f);
        ConfigureLight(GetLight(LightName.FOUNTAIN_FOCUS), true, Color.white, 8f);
    }
    private void LightDunes()
    {
        ConfigureLight(GetLight(LightName.DUNES_MAIN), true, Color.white, LightIntensity.Fluorescent);
        ConfigureLight(GetLight(LightName.DUNES_FOCUS), true, Color.white, 3f);
    }
    private void LightSauna()
    {
        ConfigureLight(GetLight(LightName.SAUNA_MAIN), true, Color.white, 8f);
    }
    private void LightGarbage()
    {
        ConfigureLight(GetLight(LightName.GARBAGE_MAIN), true, Color.white, LightIntensity.highLight);
        ConfigureLight(GetLight(LightName.GARBAGE_DEATH), true, Color.white, LightIntensity.garbageLight);
        ConfigureLight(GetLight(LightName.GARBAGE_FOCUS), true, Color.white, LightIntensity.garbageFocusLight);

    }

    private void LightPrayer()
    {
        ConfigureLight(GetLight(LightName.PRAYER_1), true, Color.white, LightIntensity.highLight);
        // The second prayer light reuses the garbage focus value (40) with the candle colour, and
        // the candle light reuses the cellar colour and main cellar intensity (8).
        ConfigureLight(GetLight(LightName.PRAYER_2), true, prayersCandlesColor, LightIntensity.garbageFocusLight);
        ConfigureLight(GetLight(LightName.CANDLES_LIGHT), true, cellarColor, LightIntensity.cellarMainLight);
    }
    private void LightMirrors()
    {
        ConfigureLight(GetLight(LightName.MIRRORS_LEFT), true, Color.white, 4.5f);
        ConfigureLight(GetLight(LightName.MIRRORS_RIGHT), true, Color.white, 4.5f);
        ConfigureLight(GetLight(LightName.MIRRORS_GENERAL), true, Color.white, 4.5f);
        ConfigureLight(GetLight(LightName.MIRRORS_DOOR), true, Color.white, 4.5f);

        ConfigureLight(GetLight(LightName.MIRRORS_MIRROR_1), true, Color.white, 7f);
        ConfigureLight(GetLight(LightName.MIRRORS_MIRROR_2), true, Color.white, 7f);
        ConfigureLight(GetLight(LightName.MIRRORS_MIRROR_3), true, Color.white, 7f);
        ConfigureLight(GetLight(LightName.MIRRORS_MIRROR_4), true, Color.white, 7f);
    }

    private void LightBasement()
    {
        ConfigureLight(GetLight(LightName.BASEMENT_GENERAL), true, Color.white, 10f);
        ConfigureLight(GetLight(LightName.BASEMENT_GENERAL_2), true, Color.white, LightIntensity.basementGeneral);
        ConfigureLight(GetLight(LightName.BASEMENT_GENERAL_3), true, Color.white, 10f);
        ConfigureLight(GetLight(LightName.BASEMENT_GENERAL_4), true, Color.white, 10f);

        // The monster den light and the blue den light are lit together with the basement, not in
        // a separate helper.
        ConfigureLight(GetLight(LightName.MONSTER_DEN), true, Color.white, 25.4f);

        // LightFurnace is only called after this helper, in HOUSE_PLUS_BASEMENT_PLUS_FURNITURE.
        ConfigureLight(GetLight(LightName.MONSTER_DEN_BLUE), true, monsterDenColor, 8f);

        ConfigureLight(GetLight(LightName.BASEMENT_LIGHTBULB_1), true, prayersCandlesColor, 10f);
        ConfigureLight(GetLight(LightName.BASEMENT_LIGHTBULB_2), true, prayersCandlesColor, 10f);
        ConfigureLight(GetLight(LightName.BASEMENT_LIGHTBULB_3), true, prayersCandlesColor, LightIntensity.basementGeneral);
        ConfigureLight(GetLight(LightName.BASEMENT_LIGHTBULB_4), true, prayersCandlesColor, 10f);
        ConfigureLight(GetLight(LightName.BASEMENT_LIGHTBULB_5), true, prayersCandlesColor, LightIntensity.basementGeneral);
    }

    private void LightFurnace()
    {
        ConfigureLight(GetLight(LightName.FURNACE), true, prayersCandlesColor, LightIntensity.basementGeneral);
    }

    private void LightTunnel()
    {
        // Five tunnel lights use 8 while TUNNEL_6, TUNNEL_7 and the three fire lights use
        // tunnelLights (18).
        ConfigureLight(GetLight(LightName.TUNNEL_1), true, Color.white, 8f);
        ConfigureLight(GetLight(LightName.TUNNEL_2), true, Color.white, 8f);
        ConfigureLight(GetLight(LightName.TUNNEL_3), true, Color.white, 8f);
        ConfigureLight(GetLight(LightName.TUNNEL_4), true, Color.white, 8f);
        ConfigureLight(GetLight(LightName.TUNNEL_5), true, Color.white, 8f);
        ConfigureLight(GetLight(LightName.TUNNEL_6), true, Color.white, LightIntensity.tunnelLights);
        ConfigureLight(GetLight(LightName.TUNNEL_7), true, Color.white, LightIntensity.tunnelLights);

        ConfigureLight(GetLight(LightName.TUNNEL_FIRE_1), true, tunnelFireColor, LightIntensity.tunnelLights);
        ConfigureLight(GetLight(LightName.TUNNEL_FIRE_2), true, tunnelFireColor, LightIntensity.tunnelLights);
        ConfigureLight(GetLight(LightName.TUNNEL_FIRE_3), true, tunnelFireColor, LightIntensity.tunnelLights);

        // The hatch light is part of the tunnel set.
        ConfigureLight(GetLight(LightName.HATCH), true, Color.white, 20f);
    }

    /// <summary>
    /// Turns a light on and fades it in from zero: it is enabled immediately but stays dark for
    /// delay seconds, then rises to intensity over time seconds. The light must not be null.
    /// </summary>
    private void ShowLight(Light light, float time, float delay, float intensity)
    {
        light.enabled = true;
        // Forcing 0 makes the tween start from darkness even if the light was already lit or
        // mid-fade.
        light.intensity = 0; //low
        light.DOIntensity(intensity, time).SetDelay(delay);
    }

    /// <summary>
    /// Sets enabled, intensity and colour in one step. The default intensity is 0, so a call that
    /// enables a light without passing an intensity leaves it on but dark. It does not stop running
    /// tweens; callers that need that call DOKill first, as the reset loop does.
    /// </summary>
    private void ConfigureLight(Light light, bool enabled, Color lightColor, float lightIntensity = 0f)
    {
        if (light == null) return; //we don't yet have all the lights in every scene;
        light.enabled = enabled;
        light.intensity = lightIntensity;
        light.color = lightColor;
    }

    private void ChangeLightIntensity(float deltaChange)
    {
        // The step is scaled before it is added; e.g. with a start of 1, a scale of 1 and key 6
        // pressed twice the value goes 1.3, then 1.6. Nothing here clamps it, so repeated presses
        // of key 5 can drive it below zero.
        lightIntensity += deltaChange * PerfectPixel.scale;
        // Writes the same value to every entry, replacing all per-light intensities set by the
        // house configuration. Every entry must be non-null, since this loop does not skip nulls
        // the way ConfigureLight does.
        for (int i = 0; i < lightsArray.Length; ++i)
        {
            lightsArray[i].intensity = lightIntensity;
        }
    }

    /// <summary>
    /// Maps a name to its array entry by ordinal. Names past the end of a shorter array return null
    /// instead of throwing: with 30 entries KITCHEN (22) resolves but HALL_MAIN (31) returns null.
    /// Entries that exist but are unassigned also come back null.
    /// </summary>
    private Light GetLight(LightName lightID)
    {
        int lightIndex = (int)lightID;
        if (lightIndex >= lightsArray.Length) return null;
        Light l = lightsArray[lightIndex];
        return l;
    }

    #endregion
}
