using UnityEngine;
using UnityEngine.UI;

public class HomeRiddlesContent : MonoBehaviour , iTeletextContent
{

    public Image quinnImage;
    public Text E_Number;
    public Text X_Number;
    public Text I_Number;
    public Text T_Number;

    public Text E_NumberLabel;
    public Text X_NumberLabel;
    public Text I_NumberLabel;
    public Text T_NumberLabel;

    public Text E_Letter;
    public Text X_Letter;
    public Text I_Letter;
    public Text T_Letter;


    /// <summary>
    /// Needs at least four entries, one tick per riddle in E, X, I, T order.
    /// </summary>
    public Image[] tickerImages;

    private Text[] exitNumbers;
    private Text[] exitLetters;

    private int[] pagesNumbers;

    private Text[] labelTexts;

    /// <summary>
    /// Indexed by the completed count, so that count must stay within 0..4.
    /// </summary>
    private float[] quinnsPosition;

    private RectTransform quinnsRectTransform;
    private Color completedColor;
    private Color unCompletedColor;
    private int totalRiddlesCompleted;
    private int totalRiddles = 4;

    void Awake()
    {
        quinnsPosition = new float[5];
        quinnsPosition[0] = -50;
        quinnsPosition[1] = -20;
        quinnsPosition[2] = 10;
        quinnsPosition[3] = 40;
        quinnsPosition[4] = 70;

        exitNumbers = new Text[4];
        exitNumbers[0] = E_Number;
        exitNumbers[1] = X_Number;
        exitNumbers[2] = I_Number;
        exitNumbers[3] = T_Number;

        exitLetters = new Text[4];
        exitLetters[0] = E_Letter;
        exitLetters[1] = X_Letter;
        exitLetters[2] = I_Letter;
        exitLetters[3] = T_Letter;


        pagesNumbers = new int[4];
        pagesNumbers[0] = 105;
        pagesNumbers[1] = 214;
        pagesNumbers[2] = 353;
        pagesNumbers[3] = 727;


        labelTexts = new Text[4];
        labelTexts[0] = E_NumberLabel;
        labelTexts[1] = X_NumberLabel;
        labelTexts[2] = I_NumberLabel;
        labelTexts[3] = T_NumberLabel;





        // Red marks done or current riddles; the blue marks riddles not reached yet.
        completedColor = new Color32(255, 0, 0, 255);
        unCompletedColor = new Color32(0, 52, 165, 255);

        quinnsRectTransform = quinnImage.GetComponent<RectTransform>();

        totalRiddlesCompleted = PuzzleTeletextController.instance.totalRiddlesCompleted;

    }
    void Start()
    {
        // Reads the count again at Start so the position and texts use the value current when the
        // page appears; it goes into anchoredPosition.x and y is kept.
        totalRiddlesCompleted = PuzzleTeletextController.instance.totalRiddlesCompleted;

        float posY = quinnsPosition[totalRiddlesCompleted];

        quinnsRectTransform.anchoredPosition = new Vector2(posY, quinnsRectTransform.anchoredPosition.y);

        SetUpTexts();

    }

    private void SetUpTexts()
    {
        for (int i = 0; i < totalRiddles; i++)
        {

            Text numberText = exitNumbers[i];
            Text labelText = labelTexts[i];
            Image ticker = tickerImages[i];
            Text letterText = exitLetters[i];
            string pageNumber = pagesNumbers[i].ToString();

            if (i < totalRiddlesCompleted)
            {
                numberText.color = completedColor;
                labelText.color = completedColor;
                letterText.color = completedColor;
                numberText.text = "OK";
                ticker.enabled = true;
            }
            else if (i == totalRiddlesCompleted)
            {
                numberText.color = completedColor;
                labelText.color = completedColor;
                letterText.color = completedColor;
                numberText.text = pagesNumbers[i].ToString();
                ticker.enabled = false;
            }
            else if (i > totalRiddlesCompleted)
            {
                numberText.color = unCompletedColor;
                labelText.color = unCompletedColor;
                letterText.color = unCompletedColor;
                numberText.text = "???";
                ticker.enabled = false;

            }

        }

    }


    public void DestroyTVContent()
    {

    }


}
