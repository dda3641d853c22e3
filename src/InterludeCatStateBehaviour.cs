/*
 * Runs one state of an interlude animator. On entry it copies the state's action pool into two
 * parallel arrays, hands them to the Player's CharacterActionSelector, optionally repositions the
 * character, and sets up or turns off the idle systems. On each update it polls the selector's
 * endedBlockExecution flag. When that flag is set, an ordinary state fires MoveNextState, while
 * the end state freezes the animator and reports to InterludeController. The executionEnded flag
 * makes sure that completion step runs only once per entry.
 */
using UnityEngine;

public class InterludeCatStateBehaviour : StateMachineBehaviour {
    [Header("Number of Actions")]
    public int MIN_ACTIONS = 1;
    public int MAX_ACTIONS = 2;
    
    public ActionPool actionPool;

    [Header("Configuration")]
    public bool isStartState = false;
    public bool isEndState = false;

    [Header("Idle")]
    public ActionPool idleaActionPool;
    public float idleProbabibility = 0.0f;
	public float idleMinDuration = 0.0f; 
	public float idleMaxDuration = 0.0f;

	[Header("Idle (With Random Chance)")]
    public ActionPool idleaRandomChanceActionPool;
    public float idleRandomChanceProbabibility = 0.0f;

	[Header("Position Character")]
    public Vector3 initialCharLocalPosition;
    public MovementType charMovementType;
    public bool needPositionCharacter = false;

    private int numActions;
    private bool executionEnded;

    private CharacterActionSelector characterActionSelector;
    private CharacterMovement characterMovement;

    void Awake() {
        // Requires an object tagged Player that carries both components. FindGameObjectWithTag
        // returns null when there is none, and GetComponent would then throw.
        GameObject characterGo = GameObject.FindGameObjectWithTag("Player");
        characterActionSelector = characterGo.GetComponent<CharacterActionSelector>();
        characterMovement = characterGo.GetComponent<CharacterMovement>();
    }

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Reset on each entry so that a state entered again polls the selector again instead of
        // staying finished.
        executionEnded = false;

        // Integer Random.Range excludes its upper bound, so the defaults 1 and 2 always give 1
        // action, and MIN 2 with MAX 5 gives 2, 3 or 4.
        numActions = Random.Range(MIN_ACTIONS, MAX_ACTIONS);

        // Index i of both arrays comes from pool[i]. An empty pool gives two empty arrays.
        ScriptableActionConfiguration[] scriptableActions = new ScriptableActionConfiguration[actionPool.pool.Length];
        ActionSettings[] actionSettings = new ActionSettings[actionPool.pool.Length];

        for (int i = 0; i < actionPool.pool.Length; i++) {
            scriptableActions[i] = actionPool.pool[i].actionConfig;
            actionSettings[i] = actionPool.pool[i].settings;
        }

        bool isPoolRandom = actionPool.isPoolRandom;

        if(needPositionCharacter) {
            characterMovement.ForcedInitialPosition(initialCharLocalPosition);
            characterMovement.SetMovementType(charMovementType);
        }            
        
        characterActionSelector.ConfigureActionPool(scriptableActions, actionSettings, this.GetHashCode(),
                                                    numActions, !isStartState, isPoolRandom);

        // A zero probability turns the idle system off even when a pool is assigned.
        if(idleaActionPool != null && idleProbabibility > 0.0f) {
            ScriptableActionConfiguration[] idleScriptableActions = new ScriptableActionConfiguration[idleaActionPool.pool.Length];
            ActionSettings[] idleActionSettings = new ActionSettings[idleaActionPool.pool.Length];

            for (int i = 0; i < idleaActionPool.pool.Length; i++) {
                idleScriptableActions[i] = idleaActionPool.pool[i].actionConfig;
                idleActionSettings[i] = idleaActionPool.pool[i].settings;
            }

            characterActionSelector.ConfigureIdleSystem(idleScriptableActions, idleActionSettings,
                                                        idleProbabibility, idleMinDuration, idleMaxDuration);

            // This pool is read only inside the idle branch, so it has no effect while the regular
            // idle system is disabled.
            if(idleaRandomChanceActionPool != null) {
                ScriptableActionConfiguration[] idleRandomChanceScriptableActions = new ScriptableActionConfiguration[idleaRandomChanceActionPool.pool.Length];
                ActionSettings[] idleRandomChanceActionSettings = new ActionSettings[idleaRandomChanceActionPool.pool.Length];

                for (int i = 0; i < idleaRandomChanceActionPool.pool.Length; i++) {
                    idleRandomChanceScriptableActions[i] = idleaRandomChanceActionPool.pool[i].actionConfig;
                    idleRandomChanceActionSettings[i] = idleaRandomChanceActionPool.pool[i].settings;
                }

                characterActionSelector.ConfigureRandomChanceIdleSystem(idleRandomChanceScriptableActions, idleRandomChanceActionSettings,
                                                                        idleRandomChanceProbabibility);
            }
        }
        else {
            characterActionSelector.DisableIdleSystem();
        }

        // The start state always queues the SceneEvent. Other states queue it only if
        // isIntervalForced is set at the moment of entry.
        if(isStartState || characterActionSelector.isIntervalForced) {
            EventManager.Instance.QueueEvent(new SceneEvent(0, 12));
        }
    }

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Once the final state has finished, the animator is held at speed zero on every update.
        if(executionEnded) {
            if(isEndState && animator.speed > 0.0f) {
                animator.speed = 0.0f;
            }
            return;
        }

        // Once the flag is seen, executionEnded makes every later update return early, so
        // MoveNextState is set only once per entry.
        if(characterActionSelector.endedBlockExecution) {
            executionEnded = true;

            if(!isEndState) {
                animator.SetTrigger("MoveNextState");
            }
            else {
                // The speed check means InterludeEnded is called only if the animator was still
                // running when the block finished.
                if (animator.speed > 0.0f) {
                    animator.speed = 0.0f;
                    InterludeController.instance.InterludeEnded();
                }
            }
        }
    }
}
