/*
 * Spawns falling carbon sprites in random-sized batches at random intervals once CreateCoals is
 * called, and drops an envelope object at the same moment. Update adds up frame time and, each
 * time the randomly drawn wait has passed, calls createCarbons with a batch of 1 to 35 pieces.
 * Each piece is tweened down to local Y 71 with a random duration, rotation and sprite. Spawning
 * stops once the running total reaches at least 50, so the last batch can push the total above 50.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class CarbonController : MonoBehaviour {

	public GameObject carbonPrefab;
	public GameObject envelope;

	public Sprite[] carbonImages;

    private List<Transform> listCarbons;

    private int currentCarbons;
    private float currTime;
    private float maxTime;
    /// <summary>
    /// Spawn height in local space; every piece falls from here to local Y 71.
    /// </summary>
    private float yInitial = 220;
    /// <summary>
    /// xMin and xMax bound the random local X of each spawned piece.
    /// </summary>
    private float xMin = -100;
    private float xMax = 94;
    private int maxCarbons = 50;
    /// <summary>
    /// Seconds between batches, drawn fresh after each batch from the range minWait to maxWait.
    /// </summary>
    private float minWait = 0.05f;
    private float maxWait = 0.1f;
    /// <summary>
    /// Range for each fall tween's duration in seconds; a shorter duration gives a faster fall.
    /// </summary>
    private float minSpeed = 0.25f;
    private float maxSpeed = 0.75f;
    /// <summary>
    /// Upper bound on batch size. Update passes this value plus one because integer Random.Range
    /// excludes its maximum, which gives batches of 1 to 35.
    /// </summary>
    private int maxCarbonsCreatedAtOnce = 35;
    /// <summary>
    /// Set by CreateCoals and cleared by Update once maxCarbons is reached; nothing spawns while it
    /// is false.
    /// </summary>
    private bool creationAllowed;

    // Use this for initialization
    void Start()
    {
        listCarbons = new List<Transform>();

        maxTime = Random.Range(minWait, maxWait);

    }

    /// <summary>
    /// Starts spawning and moves the envelope down to local Y 71 after a 0.35 s delay, with a
    /// random duration taken from the same range as the pieces.
    /// </summary>
    public void CreateCoals()
    {
        creationAllowed = true;
        float randomSpeedCarbon = Random.Range(minSpeed, maxSpeed);

        envelope.transform.DOLocalMoveY(71, randomSpeedCarbon).SetEase(Ease.InQuad).SetDelay(.35f);
    }

    void createCarbons(int totalCarbons)
    {
        for (int i = 0; i < totalCarbons; i++) {
            float randomX = Random.Range(xMin, xMax);
            Vector3 destination = new Vector3(randomX, yInitial, 0f);

            GameObject carbon = Instantiate(carbonPrefab, gameObject.transform);
            carbon.transform.localPosition = destination;
            carbon.transform.SetParent(gameObject.transform);
            

            float randomSpeedCarbon = Random.Range(minSpeed, maxSpeed);
            carbon.transform.DOLocalMoveY(71, randomSpeedCarbon).SetEase(Ease.InQuad);

            SpriteRenderer carbonSprite = carbon.GetComponent<SpriteRenderer>();
            // Integer Random.Range excludes the upper bound, so the index stays inside
            // carbonImages; the array must hold at least one sprite.
            carbonSprite.sprite = carbonImages[Random.Range(0, carbonImages.Length)];

            // Integer overload, so the angle is a whole number of degrees from 0 to 359.
            float angleOpening = Random.Range(0, 360);
            carbon.transform.DOLocalRotate(new Vector3(0f, 0f, angleOpening), randomSpeedCarbon, RotateMode.Fast).SetEase(Ease.InQuad);

            // About half the pieces start with the first tint and fade to black during the second
            // half of their fall. For example, with a duration of 0.6 s the colour tween waits 0.3
            // s and then runs for 0.3 s, so it ends as the piece lands.
            if (Utils.ChancePercent(50))
            {
                carbonSprite.color = HexUtility.hexToColor("#800606");
                float colorSpeed = randomSpeedCarbon * 0.5f;

                carbonSprite.DOColor(HexUtility.hexToColor("#000000"), colorSpeed).SetDelay(colorSpeed);
            }
            else
            {
                carbonSprite.color = HexUtility.hexToColor("#000000");
            }

        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!creationAllowed) { return; }

        currTime += Time.deltaTime;

        // Example: if maxTime is 0.07, a batch spawns on the first frame where the accumulated
        // time reaches 0.07 s, and then a new wait is drawn.
        if (currTime >= maxTime)
        {
			maxTime = Random.Range (minWait, maxWait);
			currTime = 0;

            int maxCarbonsInGroup = Random.Range(1, maxCarbonsCreatedAtOnce + 1);

            createCarbons(maxCarbonsInGroup);

            currentCarbons += maxCarbonsInGroup;

            // Example: batches of 20, 25 and 10 give 55, which is at least 50, so creation stops
            // after the third batch.
            if (currentCarbons >= maxCarbons) {
                creationAllowed = false;
            }
        }
    }
}
