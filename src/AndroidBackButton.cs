/*
 * Handles the Escape key, which Unity reports for the Android back button: in the menu scene it
 * closes the first open panel in priority order, or quits when none is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AndroidBackButton : MonoBehaviour
{

    private void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {


            string currentScene = SceneManager.GetActiveScene().name;
            // Only the menu scene is handled; in any other scene the press does nothing.
            switch (currentScene)
            {

                case "1_MenuView":

                    // Checks run in order, so exactly one panel closes per press.
                    if (WarningChangeLanguage.instance.isShown)
                    {
                        WarningChangeLanguage.instance.OnItemClick("NO");
                    }

                    else if (Credits2Controller.instance.isShown)
                    {
                        Credits2Controller.instance.OnCloseCredits();
                    }

                    //---Only In Mobile---
                    else if (StartMenuMobileController.instance.isSectionShown)
                    {
                        StartMenuMobileController.instance.OnBackItemMobileClicked();
                    }

                    else
                    {
                        Application.Quit();
                    }

                    break;
            }



        }

    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // Regaining focus clears the shared overlay flag; losing focus leaves it unchanged.
            GoogleOverlayStatus.isActive = false;
        }
    }

    private void OnApplicationPause(bool pause)
    {

    }


}
