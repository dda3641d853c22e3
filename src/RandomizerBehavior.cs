/*
 * Each time its state is entered, sets the animator's RandomIndex, and sets ExitState instead once
 * a block limit is reached. Indices come either from RandomizationController under a per-id key or
 * from Random.Range.
 */
using UnityEngine;

public class RandomizerBehavior : StateMachineBehaviour {
    [Header("Number of Blocks")]
    public bool infinite;
    public int MIN_BLOCKS = 5;
    public int MAX_BLOCKS = 10;
    
    [Header("Randomization Configuration")]
    public bool useNonRepeatingRandom;
    public string randomizerId;
    public int numItems;
    
    private int numBlocks;
    private int randomizedBlocks;
    private string randomizerArray;

    private bool resetRandomizer;

    void Awake() {
        // Integer Random.Range excludes the maximum, so the defaults give 5 to 9 blocks. Nothing
        // in this class resets the limit or the counter later.
        numBlocks = Random.Range(MIN_BLOCKS, MAX_BLOCKS);
        randomizedBlocks = 0;
        // The prefixed id is the key under which RandomizationController keeps this randomizer's
        // state.
        randomizerArray = "DONT_SAVE" + randomizerId;

        resetRandomizer = false;
    }

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if(!infinite && randomizedBlocks >= numBlocks) {
            animator.SetTrigger("ExitState");
        }
        else {
            int randomIndex;

            if(useNonRepeatingRandom) {
                // ForceReset runs only on this instance's first non-repeating pick.
                if(!resetRandomizer) {
                    RandomizationController.instance.ForceReset(randomizerArray, numItems);
                    resetRandomizer = true;
                }

                RandomizationController.instance.AddIfNecessaryAndRandomize(randomizerArray, numItems);
                randomIndex = RandomizationController.instance.GetNaturalElementForId(randomizerArray);
            }
            else {
                // Yields 0 to numItems - 1 and may repeat the previous index.
                randomIndex = Random.Range(0, numItems);
            }

            randomizedBlocks++;
            animator.SetInteger("RandomIndex", randomIndex);
        }
    }
}
