/*
 * Fourth colour riddle: like the third, it shuffles the four starting sprites so the red image's
 * sprite lands on a random slot. It also resizes each image and sets its vertical position to fit
 * the new sprite. Pressing the colour of that slot completes riddle 4.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Riddle4Content : BasicRiddleContent, iTeletextContent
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

        // Read before shuffling, so sprites[0] is the red image's starting sprite, which
        // correctValue 0 selects.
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


        // Range 0..3 with four slots uses every index once, so each image gets a different sprite.
        List<int> list = GetNumbersAtPositions(posCorrecta, correctValue, minNumber, maxNumber - 1, totalPostions);


        for (int i = 0; i < list.Count; i++)
        {
            int value = list[i];

            Sprite spriteTemp = sprites[value];

            float width = spriteTemp.bounds.size.x;
            float height = spriteTemp.bounds.size.y;

            images[i].sprite = sprites[value];

            RectTransform re = images[i].GetComponent<RectTransform>();

            // The image takes the sprite's bounds size so a swapped sprite keeps its own
            // proportions.
            re.sizeDelta = new Vector2(width, height);

            float imageY = -63.5f;//circleType

            // Only an exact bounds height of 27 gets y -59; every other height uses -63.5.
            if (height == 27)//triangleType
            {
                imageY = -59f;
            }



            re.anchoredPosition = new Vector2(re.anchoredPosition.x, imageY);





        }






    }


    /// <summary>
    /// Success only for the colour chosen in Start; every other button calls DoFailRiddle.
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
            PuzzleTeletextController.instance.DoCompleteRiddle(4);
        }
        else
        {
            PuzzleTeletextController.instance.DoFailRiddle();
        }



    }


    /// <summary>
    /// Detaches the ColorButtonEvent handler before TeletextContent destroys this page, skipping it
    /// when EventManager.Instance is null.
    /// </summary>
    public void DestroyTVContent()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<ColorButtonEvent>(OnColorButtonEvent);
        }
    }


}
