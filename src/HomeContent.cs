/*
 * Home page that, when started, lifts the block on navigating to other pages.
 */
using UnityEngine;
using UnityEngine.UI;


public class HomeContent : MonoBehaviour , iTeletextContent
{

    void Start()
    {
        TeletextNavigation.instance.isPagesBlockedExceptHome = false;
    }

    public void DestroyTVContent()
    {

    }
}
