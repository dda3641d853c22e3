/*
 * Teletext page switcher: PagesPrefabs maps page numbers to content prefabs with a lock flag.
 * TeletextContent, as a scene singleton, swaps the shown content to the prefab of a requested
 * page. NavigateToPage changes content only for a known, unlocked page, first letting the old
 * content clean up through iTeletextContent.DestroyTVContent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class PagesPrefabs 
{

    public PagePrefab[] contentPrefabs;

    private Dictionary<int, PagePrefab> array;
    /// <summary>
    /// Must run before the other methods, which read the dictionary; a repeated page number keeps
    /// the last prefab.
    /// </summary>
    public void CreateArray()
    {
        array = new Dictionary<int, PagePrefab>();

        for (int i = 0; i < contentPrefabs.Length; i++)
            array[contentPrefabs[i].pageNumber] = contentPrefabs[i];
    }

    /// <summary>
    /// Throws for an unknown page, so callers check PageExist first.
    /// </summary>
    public PagePrefab GetPrefabAtPage(int page)
    {
        return array[page];
    }

    /// <summary>
    /// Changes the flag on the shared PagePrefab object, so contentPrefabs sees it too; unknown
    /// pages are ignored.
    /// </summary>
    public void UnlockPage(int pageNumber)
    {
        if(array.ContainsKey(pageNumber))
        {
            array[pageNumber].isLocked = false;
        }
    }

    public void LockPage(int pageNumber)
    {
        if (array.ContainsKey(pageNumber))
        {
            array[pageNumber].isLocked = true;
        }
    }

    /// <summary>
    /// False for pages that are missing or locked.
    /// </summary>
    public bool PageExist(int page)
    {
        bool ret = array.ContainsKey(page);

        if(ret)
        {
            PagePrefab pPre = array[page];
            if (pPre.isLocked)
                ret = false;
        }

        return ret;
    }
}


[System.Serializable]
public class PagePrefab
{
    public GameObject prefab;
    public int pageNumber;
    public bool isLocked;
}




public class TeletextContent : MonoBehaviour
{

    public Image imageBackgroundContent;
    public Image imageContent;
    public PagesPrefabs pagesPrefabs;
    public GameObject currentContentPrefab;

    public GameObject holderContent;

    public static TeletextContent instance;


 

    void Awake()
    {
        // A second TeletextContent destroys itself once an instance exists; the first one builds
        // the page table.
        if(FindObjectsOfType(typeof(TeletextContent)).Length > 1 && instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
           pagesPrefabs.CreateArray();
        }

    }

    public void UnlockPage(int pageNumber)
    {
        pagesPrefabs.UnlockPage(pageNumber);
    }

    public void LockPage(int pageNumber)
    {
        pagesPrefabs.LockPage(pageNumber);
    }


    public bool NavigateToPage(int page)
    {
        bool ret = false;



        if (pagesPrefabs.PageExist(page))
        {
            ret = true;

            if (currentContentPrefab != null)
            {
                // Every page prefab must carry an iTeletextContent component, since c is used
                // without a null check.
                iTeletextContent c = currentContentPrefab.GetComponent(typeof(iTeletextContent)) as iTeletextContent;

                c.DestroyTVContent();

                Destroy(currentContentPrefab);

            }


            PagePrefab pPage = pagesPrefabs.GetPrefabAtPage(page);

            GameObject go = Instantiate(pPage.prefab, new Vector3(0, 0, 0), Quaternion.identity);

            // SetParent keeps world position, so scale and local position are reset to put the
            // content at the holder's origin.
            go.transform.SetParent(holderContent.transform);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.transform.localPosition = new Vector3(0, 0, 0);
            currentContentPrefab = go;
        }

        return ret;

    }



}
