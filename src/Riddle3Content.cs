/*
 * Third colour riddle with pictures: the four images' starting sprites are shuffled so the red
 * image's starting sprite lands on a random slot. Pressing that slot's colour completes riddle 3.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Riddle3Content : BasicRiddleContent, iTeletextContent
{

    public Image redImage;
    public Image greenImage;
    public Image yellowImage;
    public Image blueImage;

    Sprite[] sprites;
    Image[] images;
    Sprite correctSprite;
    public BUTTON_COLOR colorCorrect;

    private int correctValue = 0;


    void Start()
    {
        EventManager.Instance.AddListener<ColorButtonEvent>(OnColorButtonEvent);

        // Captured before any image is changed, so index 0 holds the red image's starting sprite,
        // the correct answer.
        sprites = new Sprite[4];
        sprites[0] = redImage.sprite;
        sprites[1] = greenImage.sprite;
        sprites[2] = yellowImage.sprite;
        sprites[3] = blueImage.sprite;

       

        correctSprite = redImage.sprite;

        images = new Image[4];
        images[0] = redImage;
        images[1] = greenImage;
        images[2] = yellowImage;
        images[3] = blueImage;


        int totalPostions = 4;
        int posCorrecta = UnityEngine.Random.Range(0, totalPostions);

        colorCorrect = SetColorCorrect(posCorrecta);


        int minNumber = 0;
        int maxNumber = totalPostions;


        // Values run 0..3 with correctValue 0, so the distractors are 1, 2 and 3 in random order
        // and the result is a permutation of the four sprite indices.
        List<int> list = GetNumbersAtPositions(posCorrecta, correctValue, minNumber, maxNumber - 1, totalPostions);


        for (int i = 0; i < list.Count; i++)
        {
            int value = list[i];

            // Example: posCorrecta 2 gives the yellow image the red image's sprite and sets
            // colorCorrect to YELLOW.
            images[i].sprite = sprites[value];
        }






    }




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
            PuzzleTeletextController.instance.DoCompleteRiddle(3);
        }
        else
        {
            PuzzleTeletextController.instance.DoFailRiddle();
        }



    }


    /// <summary>
    /// Removes the ColorButtonEvent listener when the page is torn down, if EventManager.Instance
    /// is not null.
    /// </summary>
    public void DestroyTVContent()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<ColorButtonEvent>(OnColorButtonEvent);
        }
    }


}
