/*
 * Second colour riddle: 4 sits on a random button, the other three show distinct values from
 * 3..12, and pressing the matching colour completes riddle 2.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;



public class Riddle2Content : BasicRiddleContent, iTeletextContent
{

    public Text redText;
    public Text greenText;
    public Text yellowText;
    public Text blueText;
    public Text[] texts;
    public BUTTON_COLOR colorCorrect;

    private int correctValue = 4;

    // Use this for initialization
    void Start()
    {
        EventManager.Instance.AddListener<ColorButtonEvent>(OnColorButtonEvent);

        // Slot index 0..3 maps to red, green, yellow, blue here and in SetColorCorrect, which
        // keeps the shown value and the winning colour aligned.
        texts = new Text[4];
        texts[0] = redText;
        texts[1] = greenText;
        texts[2] = yellowText;
        texts[3] = blueText;


        int totalPostions = 4;
        int posCorrecta = UnityEngine.Random.Range(0, totalPostions);

        colorCorrect = SetColorCorrect(posCorrecta);

        int minNumber = 3;
        int maxNumber = 12;


        // Example: posCorrecta 1 puts 4 on the green text and sets colorCorrect to GREEN.
        List<int> list = GetNumbersAtPositions(posCorrecta, correctValue, minNumber, maxNumber, totalPostions);

        for (int i = 0; i < list.Count; i++)
        {
            int value = list[i];
            Text text = texts[i];

            text.text = value.ToString();
        }




    }


    /// <summary>
    /// Any colour other than colorCorrect counts as a failure; there is no neutral press.
    /// </summary>
    private void OnColorButtonEvent(ColorButtonEvent e)
    {
        BUTTON_COLOR buttonClicked = e.buttonColorID;


        bool success = false;

        if (buttonClicked == colorCorrect)
        {
            success = true;
        }

        if (success)
        {
            PuzzleTeletextController.instance.DoCompleteRiddle(2);


        }
        else
        {
            PuzzleTeletextController.instance.DoFailRiddle();
        }



    }


    /// <summary>
    /// Unsubscribes from ColorButtonEvent when TeletextContent replaces this page, unless the
    /// EventManager instance is null.
    /// </summary>
    public void DestroyTVContent()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<ColorButtonEvent>(OnColorButtonEvent);
        }
    }
}
