/*
 * Shared base for the colour riddles: picks the values shown on the four buttons and maps the
 * correct slot to its button colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BasicRiddleContent : MonoBehaviour {

	/// <summary>
	/// Puts correctValue at index posCorrecta and random values in minNumber..maxNumber everywhere
	/// else; the +1 makes Random.Range's int maximum inclusive. Each of those values differs from
	/// every value already picked. The reroll loop ends only if the range still holds an unused
	/// value.
	/// </summary>
	protected List<int> GetNumbersAtPositions(int posCorrecta, int correctValue, int minNumber, int maxNumber, int maxPositions)
	{
		List<int> list = new List<int>();

		list.Add(correctValue);

		List<int> positions = new List<int>();

		for (int i = 0; i < maxPositions; i++)
		{


			if (i != posCorrecta)
			{
				int fakeNumber = Random.Range(minNumber, maxNumber + 1);

				while (list.IndexOf(fakeNumber) != -1)
				{
					fakeNumber = Random.Range(minNumber, maxNumber + 1);
				}

				list.Add(fakeNumber);
				positions.Add(fakeNumber);

			}
			else
			{
				positions.Add(correctValue);

			}

		}




		return positions;
	}

    /// <summary>
    /// Slots 0..3 are red, green, yellow and blue; any other index falls back to blue.
    /// </summary>
    protected BUTTON_COLOR SetColorCorrect(int posCorrecta)
    {

        BUTTON_COLOR bColor;

        switch (posCorrecta)
        {

            case 0:
                bColor = BUTTON_COLOR.RED;
                break;
            case 1:
                bColor = BUTTON_COLOR.GREEN;
                break;

            case 2:
                bColor = BUTTON_COLOR.YELLOW;
                break;

            case 3:
                bColor = BUTTON_COLOR.BLUE;
                break;

            default:
                bColor = BUTTON_COLOR.BLUE;
                break;


        }


        return bColor;
    }
}
