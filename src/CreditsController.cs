/*
 * Holds a fixed, ordered list of credit groups, each a title with names, and plays them through
 * two CreditSentence components. For each group it types the title, types and erases each name in
 * turn, then erases the title. After the last group it calls FlowController. Each step is a
 * handshake: the coroutine clears a flag, starts a write or delete, and yields every frame until
 * CreditSentence calls back. The callback sets the flag chosen by the sentence's type. The static
 * instance set in Awake is how those callbacks reach this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One heading and the names shown under it, in list order.
/// </summary>
[System.Serializable]
public class CreditGroup {
    public string title;
    public List<string> components = new List<string>();
}

/// <summary>
/// Groups in the order they are shown.
/// </summary>
[System.Serializable]
public class Credits {
    public List<CreditGroup> creditsGroup = new List<CreditGroup>();
}

public class CreditsController : MonoBehaviour {
    public CreditSentence titleSentence;
    public CreditSentence componentSentence;
    public GameObject titleMarker;
    public GameObject componentMarker;
    public static CreditsController instance;

    private Credits credits;
    private int currentGroup;
    private int currentComponent;
    private int totalGroups;
    /// <summary>
    /// isSentenceFinished is set by callbacks from NAME-type sentences and isComponentFinished by
    /// any other type. The types assigned to titleSentence and componentSentence must follow this
    /// or the waits never end.
    /// </summary>
    private bool isSentenceFinished;
    private bool isComponentFinished;

    void Awake() {
        // A duplicate is destroyed only if more than one controller exists and instance is already
        // set. Otherwise this one becomes the instance and starts the credits at once.
        if (FindObjectsOfType(typeof(CreditsController)).Length > 1 && instance != null) {
            Destroy(gameObject);
        }
        else {
            instance = this;
            Initialize();
        }
    }

    private void Initialize() {
        credits = new Credits();
        // The name-line marker stays hidden until a title has been written.
        componentMarker.SetActive(false);


        CreditGroup gameBy = new CreditGroup {
            title = "Game by"
        };
        gameBy.components.Add("BRIGHTLOOP TEAM");
        credits.creditsGroup.Add(gameBy);

        CreditGroup publishedBy = new CreditGroup {
            title = "Published by"
        };
        publishedBy.components.Add("NORTHGATE PUBLISHING");
        credits.creditsGroup.Add(publishedBy);

        CreditGroup writtenBy = new CreditGroup {
            title = "Written by"
        };
        writtenBy.components.Add("MARTA SOLANO");
        credits.creditsGroup.Add(writtenBy);

        CreditGroup artLead = new CreditGroup {
            title = "Lead Art and Design"
        };
        artLead.components.Add("JON ARRIETA");
        credits.creditsGroup.Add(artLead);

        CreditGroup devLead = new CreditGroup {
            title = "Lead Development"
        };
        devLead.components.Add("PAU REVERTE");
        credits.creditsGroup.Add(devLead);

        CreditGroup soundtrack = new CreditGroup {
            title = "Soundtrack"
        };
        soundtrack.components.Add("LEO FALKEN");
        credits.creditsGroup.Add(soundtrack);

        CreditGroup concept = new CreditGroup {
            title = "Concept Art"
        };
        concept.components.Add("ADRIA ROMERO");
        concept.components.Add("ORIOL VIDAL");
        credits.creditsGroup.Add(concept);

        CreditGroup animation = new CreditGroup {
            title = "Animation"
        };
        animation.components.Add("MARIO LOZANO");
        animation.components.Add("JON ARRIETA BASTIDA");
        credits.creditsGroup.Add(animation);

        CreditGroup artist = new CreditGroup {
            title = "Pixel Artists"
        };
        artist.components.Add("ORIOL VIDAL");
        artist.components.Add("JORDI CAMPS");
        artist.components.Add("ERIK VANDER");
        credits.creditsGroup.Add(artist);

        CreditGroup dev = new CreditGroup {
            title = "Development"
        };
        dev.components.Add("RAUL ESPINOSA");
        dev.components.Add("HUGO MARTIN");
        dev.components.Add("NIL ROVIRA");
        credits.creditsGroup.Add(dev);

        CreditGroup sound = new CreditGroup {
            title = "Sound Design"
        };
        sound.components.Add("SOUNDWELL STUDIO");
        credits.creditsGroup.Add(sound);

        CreditGroup jap = new CreditGroup {
            title = "Japanese Localizers"
        };
        jap.components.Add("TOMAS HERRERO");
        jap.components.Add("KENJI MORITA");
        jap.components.Add("HARUTO SAEKI");
        jap.components.Add("JIN PARK");
        credits.creditsGroup.Add(jap);

        CreditGroup chinese = new CreditGroup {
            title = "Chinese Localizers"
        };
        chinese.components.Add("LANTERN LOCALIZATION GROUP");
        credits.creditsGroup.Add(chinese);

        CreditGroup korean = new CreditGroup {
            title = "Korean Localizers"
        };
        korean.components.Add("SORA LEE");
        korean.components.Add("JIN PARK");
        credits.creditsGroup.Add(korean);

        CreditGroup russian = new CreditGroup {
            title = "Russian Localizer"
        };
        russian.components.Add("OLGA MIRONOVA");
        credits.creditsGroup.Add(russian);

        CreditGroup portuguese = new CreditGroup {
            title = "Portuguese Localizer"
        };
        portuguese.components.Add("MARTA SOLANO");
        credits.creditsGroup.Add(portuguese);

        CreditGroup french = new CreditGroup {
            title = "French Localizer"
        };
        french.components.Add("CELINE DUBOIS");
        credits.creditsGroup.Add(french);

        CreditGroup german = new CreditGroup {
            title = "German Localizer"
        };
        german.components.Add("JONAS WEBER");
        credits.creditsGroup.Add(german);

        CreditGroup support = new CreditGroup {
            title = "With the support of"
        };
        support.components.Add("HARBOR VENTURE FUND");
        support.components.Add("GAME HUB ACCELERATOR");
        support.components.Add("REGIONAL ARTS INSTITUTE");
        support.components.Add("REGIONAL GOVERNMENT - ARTS OFFICE");
        credits.creditsGroup.Add(support);

        CreditGroup thanks = new CreditGroup {
            title = "Thanks to NORTHGATE PUBLISHING crew"
        };
        thanks.components.Add("PIERRE MOREAU");
        thanks.components.Add("LUC BERNARD");
        thanks.components.Add("MAXIME FONTAINE");
        thanks.components.Add("THEO GIRARD");
        thanks.components.Add("KARIM BENALI");
        credits.creditsGroup.Add(thanks);

        CreditGroup special = new CreditGroup {
            title = "And special thanks to"
        };
        special.components.Add("OWEN HARRIS");
        special.components.Add("EMRE YILMAZ");
        special.components.Add("JIN PARK");
        special.components.Add("DIEGO NAVARRO");
        special.components.Add("ELENA RUIZ CABRERA");
        credits.creditsGroup.Add(special);


        // Group and name counters start at 0 and the group count is cached before the coroutine
        // starts.
        currentGroup = 0;
        totalGroups = credits.creditsGroup.Count;
        currentComponent = 0;
        isSentenceFinished = false;
        isComponentFinished = false;
        StartCoroutine(DoCredits());
    }

    IEnumerator DoCredits() {
        // Waits one second before the first title. With no groups, it goes straight from here to
        // CreditsEnded.
        yield return new WaitForSeconds(1);
        while (currentGroup < totalGroups) {
            //Print title sentence
            CreditGroup group = credits.creditsGroup[currentGroup];
            // Cleared before starting the write so the wait below blocks until this write's
            // callback arrives.
            isSentenceFinished = false;
            titleSentence.DoWriteSentence(group.title);

            while (!isSentenceFinished) {
                yield return null;
            }
            int totalComponents = group.components.Count;
            // The name counter restarts at 0 for each group. A group with no names has its title
            // written and then erased straight away.
            int currentComponent = 0;
            // Moves the visible marker from the title line to the name line before names are
            // typed.
            titleMarker.SetActive(false);
            componentMarker.SetActive(true);
            GeneralAudioHolder.instance.PlayEffect("tecla_enter", 1, false, 1);
            yield return new WaitForSeconds(0.5f);

            while (currentComponent < totalComponents) {
                //Print component sentence
                isComponentFinished = false;
                string component = group.components[currentComponent];
                componentSentence.DoWriteSentence(component);

                while (!isComponentFinished) {
                    yield return null;
                }

                //Erase component sentence
                isComponentFinished = false;
                componentSentence.DoDeleteSentence();

                while (!isComponentFinished) {
                    yield return null;
                }
                currentComponent++;
            }
            // Restores the title marker before the title is erased.
            componentMarker.SetActive(false);
            titleMarker.SetActive(true);

            //Erase title sentence
            isSentenceFinished = false;
            titleSentence.DoDeleteSentence();
            while (!isSentenceFinished) {
                yield return null;
            }
            currentGroup++;
        }

        FlowController.instance.CreditsEnded();
    }

    /// <summary>
    /// Print and delete callbacks set the same flags. The coroutine tells them apart only by which
    /// call it is currently waiting on.
    /// </summary>
    public void OnFinishedPrintSentence(CREDIT_TYPE type) {
        if (type == CREDIT_TYPE.NAME) {
            isSentenceFinished = true;
        }
        else {
            isComponentFinished = true;
        }
    }

    public void OnFinishedDeleteSentence(CREDIT_TYPE type) {
        if (type == CREDIT_TYPE.NAME) {
            isSentenceFinished = true;
        }
        else {
            isComponentFinished = true;
        }
    }

    void Start () {
		
	}
}
