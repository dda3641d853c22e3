/*
 * Sets up the menu scene as an interlude. Start marks the info as INTERLUDE, loads the
 * INTERLUDE_MENU configuration, configures the house and camera from it, then fades in.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class MenuSceneController : MonoBehaviour {

	public HouseController houseController;
	
	[Header("Entities in Scene")]
	public CharacterActionSelector actionSelector;
    public CharacterMovement characterMovement;
    public CatActionSelector catActionSelector;

	[Header("Interlude State")]
	public HouseId currentHouseId;
	
	[Header("Interlude")]
	public Animator interludeMachine;
	
	FlowController.InterludeSceneInfo currentInterludeInfo;
	InterludeConfiguration interludeConfig;

	private void Start()
    {
        currentInterludeInfo.type = FlowController.InterludeType.INTERLUDE;

        string configurationId = "INTERLUDE_MENU";
        LoadInterludeConfiguration(configurationId, int.MaxValue);
        
        FadeController.instance.DoFadeIn(false);
    }

	private void LoadInterludeConfiguration(string interludeConfigId, int remainingSeconds){
		// The asset path is built from the id, for example
		// ScriptedData/InterludeScenes/INTERLUDE_MENU_CONFIG. A missing asset leaves null, which
		// makes the next line throw.
		interludeConfig = (InterludeConfiguration)Resources.Load("ScriptedData/InterludeScenes/" + interludeConfigId + "_CONFIG");
		houseController.ConfigureHouse(interludeConfig.house.houseId, interludeConfig.house.usePathfinding, interludeConfig.house.pathfindingConfiguration, interludeConfig.house.onlyRoomIfNotPathfinding);
		SimpleCameraEventsController.instance.SetupCameraForId(interludeConfigId, false);

		currentHouseId = interludeConfig.house.houseId;
	}
}
