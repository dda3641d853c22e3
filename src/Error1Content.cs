/*
 * Error page that, when started, blocks navigation to every page except home.
 */
using UnityEngine;
using UnityEngine.UI;


public class Error1Content : MonoBehaviour  , iTeletextContent


{

    void Start()
    {
        TeletextNavigation.instance.isPagesBlockedExceptHome = true;
    }

    public void DestroyTVContent()
    {

    }


}
