/*
 * Keeps one shared controller that mirrors saved trophy flags for three categories. Start builds a
 * runtime array per category from its inspector list and PlayerPrefs, registers the arrays under
 * ENDINGS, ROOMS and OBJECTS, and subscribes to GiveTrophyEvent. Each event saves the trophy,
 * recounts its category, reports the count to the stats wrapper and unlocks the all-of-category
 * achievement on an exact match. Counting needs the dictionary built in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrophyController : MonoBehaviour {
    public static TrophyController instance;

    //categories
    public TrophyCategory endingCategory;
    public TrophyCategory roomCategory;
    public TrophyCategory objectCategory;

    private TrophyRuntimeData[] endingRuntime;
    private TrophyRuntimeData[] roomRuntime;
    private TrophyRuntimeData[] objectRuntime;

    /// <summary>
    /// Maps the three category keys to their runtime arrays; only RefreshTrophyDataFromPlayerPrefs
    /// fills it.
    /// </summary>
    private Dictionary<string, TrophyRuntimeData[]> trophies;

    /// <summary>
    /// Target counts; an achievement unlocks only when the achieved count equals the target
    /// exactly.
    /// </summary>
    public int totalEndings=7;
    public int totalObjects=44;
    public int totalRooms=19;

    [System.Serializable]
    public class TrophyRuntimeData
    {
        public TrophyData data;
        public bool isAchieved;
    }

    private void Awake()
    {
        // When several controllers exist and instance is already set, any one that is not instance
        // destroys its GameObject; otherwise this one becomes instance.
        if (FindObjectsOfType(typeof(TrophyController)).Length > 1 && instance != null)
        {
            if (instance != this)
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            instance = this;
        }
    }

    private void Start () {
        
        // Created before the refresh, which writes into it.
        trophies = new Dictionary<string, TrophyRuntimeData[]>();
        RefreshTrophyDataFromPlayerPrefs();

        EventManager.Instance.AddListener<GiveTrophyEvent>(OnGiveTrophy);

    }

    public void OnStartGame() {
        //Update de las estadísticas
        int totalEndings=GetTotalTrophiesAchievedForCategory("ENDINGS");
        StatsWrapper.Instance.UpdateStat("ENDINGS",totalEndings);
        int totalObjects=GetTotalTrophiesAchievedForCategory("OBJECTS");
        StatsWrapper.Instance.UpdateStat("OBJECTS",totalObjects);
        int totalRooms=GetTotalTrophiesAchievedForCategory("ROOMS");
        StatsWrapper.Instance.UpdateStat("ROOMS",totalRooms);
    }

    /// <summary>
    /// Unlocks any all-of-category achievement whose saved count already matches its target,
    /// without waiting for a new event.
    /// </summary>
    public void CheckAchievementsOnStart() {
        int totalEndings=GetTotalTrophiesAchievedForCategory("ENDINGS");
        int totalObjects=GetTotalTrophiesAchievedForCategory("OBJECTS");
        int totalRooms=GetTotalTrophiesAchievedForCategory("ROOMS");
        CheckAchievementCompleted("ENDINGS",totalEndings);
        CheckAchievementCompleted("OBJECTS",totalObjects);
        CheckAchievementCompleted("ROOMS",totalRooms);
    }


    void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<GiveTrophyEvent>(OnGiveTrophy);
        }
    }

    void OnGiveTrophy(GiveTrophyEvent e) {
        string trophyCategoryId = e.trophyCategoryId;
        // The event id is also the dictionary key below, so it must be ENDINGS, ROOMS or OBJECTS
        // or the lookup throws KeyNotFoundException.
        bool achievementAlreadyAcquired=SaveThrophy(trophyCategoryId, e.trophyNumber);
        //Actualizamos la cantidad en las estadísticas y, si procede, el logro
        int totalTrophies=GetTotalTrophiesAchievedForCategory(trophyCategoryId);
        StatsWrapper.Instance.UpdateStat(trophyCategoryId,totalTrophies);
        // With a target of 7 endings, the event that brings the count to 7 unlocks the endings
        // achievement at 100.
        CheckAchievementCompleted(trophyCategoryId,totalTrophies);
        
    }

    private void CheckAchievementCompleted(string categoryID, int totalTrophiesForCategory) {
        switch(categoryID) {
            case "ENDINGS":
                int totalEndings=this.totalEndings;
                if(totalTrophiesForCategory == totalEndings) {
                    AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Unlock_all_Endings,100);
                }
                break;
            case "OBJECTS":
                // The local named totalEndings is reused to hold the objects target here and the
                // rooms target below.
                totalEndings=this.totalObjects;
                if(totalTrophiesForCategory == totalEndings) {
                    AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Unlock_all_Objects,100);
                }
                break;
            case "ROOMS":
                totalEndings=this.totalRooms;
                if(totalTrophiesForCategory == totalEndings) {
                    AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Unlock_all_Rooms,100);
                }
                break;
        }
        
    }

    private bool SaveThrophy(string trophyCategoryId, int trophyNumber) {
        //Guardamos el logro en PlayerPrefs
        PlayerPrefsUtils.StoreTrophy(trophyCategoryId+trophyNumber);
        
        //Y en nuestra info del controlador
        bool achievementAlreadyAcquired=false;
        // Returns the previous flag, so true means the trophy was already held; any id other than
        // the ending or room name goes to the object array.
        if(trophyCategoryId ==  endingCategory.categoryName) {
            achievementAlreadyAcquired=endingRuntime[trophyNumber].isAchieved;
            endingRuntime[trophyNumber].isAchieved=true;
        }
        else if (trophyCategoryId == roomCategory.categoryName) {
            achievementAlreadyAcquired=roomRuntime[trophyNumber].isAchieved;
            roomRuntime[trophyNumber].isAchieved=true;
        }
        else {
            achievementAlreadyAcquired=objectRuntime[trophyNumber].isAchieved;
            objectRuntime[trophyNumber].isAchieved=true;
        }
        return achievementAlreadyAcquired;
    }

    private int GetTotalTrophiesAchievedForCategory(string category) {
        TrophyRuntimeData[] trophiesForCategory=trophies[category];
        int total=0;
        foreach (TrophyRuntimeData entry in trophiesForCategory)
        {
            if(entry.isAchieved) {
                total++;
            }
        }
        return total;
    }

    /// <summary>
    /// Rebuilds all three arrays, replacing in-memory flags with the values PlayerPrefs holds.
    /// </summary>
    public void RefreshTrophyDataFromPlayerPrefs() {
        //categoria endings
        endingRuntime=new TrophyRuntimeData[endingCategory.trophies.Length];
        for (int i = 0; i < endingRuntime.Length; i++)
        {
            endingRuntime[i]=new TrophyRuntimeData();
            endingRuntime[i].data.title=endingCategory.trophies[i].title;
            endingRuntime[i].data.image=endingCategory.trophies[i].image;
            // Only a stored value of 1 counts as achieved.
            endingRuntime[i].isAchieved=PlayerPrefsUtils.RetrieveTrophy(endingCategory.categoryName+i)==1;
        }

        //categoria room
        roomRuntime=new TrophyRuntimeData[roomCategory.trophies.Length];
        for (int i = 0; i < roomRuntime.Length; i++)
        {
            roomRuntime[i]=new TrophyRuntimeData();
            roomRuntime[i].data.title=roomCategory.trophies[i].title;
            roomRuntime[i].data.image=roomCategory.trophies[i].image;
            roomRuntime[i].isAchieved=PlayerPrefsUtils.RetrieveTrophy(roomCategory.categoryName+i)==1;
        }

        //categoria object
        objectRuntime=new TrophyRuntimeData[objectCategory.trophies.Length];
        for (int i = 0; i < objectRuntime.Length; i++)
        {
            objectRuntime[i]=new TrophyRuntimeData();
            objectRuntime[i].data.title=objectCategory.trophies[i].title;
            objectRuntime[i].data.image=objectCategory.trophies[i].image;
            objectRuntime[i].isAchieved=PlayerPrefsUtils.RetrieveTrophy(objectCategory.categoryName+i)==1;
        }

        trophies["ENDINGS"]=endingRuntime;
        trophies["ROOMS"]=roomRuntime;
        trophies["OBJECTS"]=objectRuntime;
    }

    public TrophyCategory GetEndingsCategory() {
        return endingCategory;
    }

    public TrophyCategory GetRoomsCategory() {
        return roomCategory;
    }

    public TrophyCategory GetObjectsCategory() {
        return objectCategory;
    }

    public bool HasCompletedGameOnce() {
        int totalEndings=GetTotalTrophiesAchievedForCategory("ENDINGS");
        bool hasCompletedAtLeastOneEnding=false;

        if(totalEndings>0) {
            hasCompletedAtLeastOneEnding=true;
        }

        return hasCompletedAtLeastOneEnding;
    }


    /// <summary>
    /// Returns the live array, so a caller's edits change controller state until the next refresh
    /// replaces the array.
    /// </summary>
    public TrophyRuntimeData[] GetTrophiesForEndingCategory() {
        return endingRuntime;
    }

    public TrophyRuntimeData[] GetTrophiesForRoomCategory() {
        return roomRuntime;
    }

    public TrophyRuntimeData[] GetTrophiesForObjectCategory() {
        return objectRuntime;
    }



}
