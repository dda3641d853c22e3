/*
 * Static helpers that change two story variables in FlowController's variable storage, trust and
 * bonding, each stored as a string. ChangeTrust appends the raw change to the comma-separated
 * "$trustLevelHistory" and keeps a running total in "$currentTrustLevelHistory", clamped to -3..3.
 * ChangeBonding keeps "$bonding" at zero or above. ChangeRelationAfterAwayTime applies both
 * according to how long the player was away and the character's status.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RelationModifier : MonoBehaviour
{
    static Dictionary<string, int> emotionMap;

    public static void ChangeTrust(string trustAmount)
    {
        string lastTrustLevelHistory = FlowController.instance.variableStorage.GetValue("$trustLevelHistory").stringValue;
        List <string> listOfTrust;
        if(lastTrustLevelHistory == null || lastTrustLevelHistory == string.Empty)
        {
            listOfTrust = new List<string>();
        }
        else
        {
            // Splitting the stored string gives the earlier entries, and the new raw amount is
            // appended unclamped; for example, "1,-2" plus "-1" becomes three entries.
            listOfTrust = new List<string>(Array.ConvertAll(lastTrustLevelHistory.Split(','), Convert.ToString));
        }
        listOfTrust.Add (trustAmount);

        //Actualizamos el historial
        string newTrustLevelHistory = ListHelpers.ConvertListToCommaSeparatedString(listOfTrust, true);
        FlowController.instance.variableStorage.SetValue ("$trustLevelHistory", new Yarn.Value (newTrustLevelHistory));

        //El valor del último trustLevel
        string currentTrustString = "0";
        // A missing or empty total counts as "0".
        if(FlowController.instance.variableStorage.GetValue("$currentTrustLevelHistory").stringValue == null)
        {
            //Sólo pasará la primera vez de la historia
        }
        else
        {
            currentTrustString = FlowController.instance.variableStorage.GetValue("$currentTrustLevelHistory").stringValue;
            if(currentTrustString == string.Empty)
            {
                currentTrustString = "0";
            }
        }

        //Actualizamos el valor actual
        int currentTrustValue = int.Parse(currentTrustString);
        currentTrustValue += int.Parse(trustAmount);

        // For example, a total of 2 plus "2" is 4 and is stored as 3. The history still keeps the
        // +2, and TrustController replays it with the same clamp.
        if(currentTrustValue > 3)
        {
            currentTrustValue = 3;
        }
        else if(currentTrustValue < -3)
        {
            currentTrustValue = -3;
        }
        string newCurrentTrustString = currentTrustValue.ToString();

        Debug.LogError("currentTrustString " + newCurrentTrustString);
        FlowController.instance.variableStorage.SetValue ("$currentTrustLevelHistory", new Yarn.Value (newCurrentTrustString));
    }

    public static void ChangeBonding(string bondingAmount)
    {
        // bondingAmount has to be an integer string, or int.Parse throws before anything is
        // stored.
        int intBondingAmount = int.Parse (bondingAmount);

        string bondingString = FlowController.instance.variableStorage.GetValue("$bonding").stringValue;
        int currentBonding = 0;
        if(bondingString == null)
        {
            currentBonding = 0;
        }
        else
        {
            currentBonding = int.Parse (bondingString);
        }
        

        int newBonding = currentBonding + intBondingAmount;
        // Only a floor of 0 applies; for example, 3 plus "-5" stores 0, and there is no upper cap
        // here.
        if(newBonding < 0)
        {
            newBonding = 0;
        }

        FlowController.instance.variableStorage.SetValue("$bonding", new Yarn.Value(newBonding.ToString ()));
    }

    public static void ChangeRelationAfterAwayTime(int currentChapterNumber, string comebackTime, string characterStatus)
    {
        //Cambiar el Confianza y el Vínculo dependiendo del tiempo que has estado fuera
        switch (comebackTime)
        {
            case "MEDIUM":
                ChangeTrust("-1");
                break;
            case "LONG":
                ChangeTrust("-2");
                ChangeBonding("-2");
                break;
        }

        //Depende de cómo se ha dejado al personaje se valorará mvor laConfianza
        if (comebackTime == "MEDIUM" || comebackTime == "LONG")
        {
            // Status penalties add to the time penalty. For example, "LONG" with "ANGRY" lowers
            // trust by 2 then 3 and bonding by 2 then 3; statuses not listed add nothing.
            switch (characterStatus)
            {
                //Se ha ido bien, le desperté y le miré kjhkjh
                case "LONELY":
                case "BLUE":
                case "MELANCHOLIC":
                case "DISAPPOINTED":
                case "GLOOMY":
                case "REMORSEFUL":
                case "PESSIMISTIC":
                case "THREATENED":
                case "HOPELESS":
                    //CONFIANZA -1
                    ChangeTrust("-1");
                    ChangeBonding("-1");
                    break;
                //Se ha ido mal le he dejado sola, sin explicaciones
                case "PUZZLED":
                case "LOST":
                case "HAUNTED":
                case "ALARMED":
                case "ANXIOUS":
                case "AFRAID":
                    //CONFIANZA -2
                    ChangeTrust("-2");
                    ChangeBonding("-2");
                    break;

                //Se ha ido muy mal y he pasado kjhkjh
                case "IMPATIENT":
                case "OFENDED":
                case "FRUSTRATED":
                case "REBELIOUS":
                case "BITTER":
                case "HOSTILE":
                case "ANGRY":
                case "FURIOUS":
                    //CONFIANZA -3
                    ChangeTrust("-3");
                    ChangeBonding("-3");
                    break;

                //Yo no he estado a la altura kjhkjh
                case "IGNORED":
                case "EXPOSED":
                case "UGLY":
                case "SICK":
                case "GUILTY":
                    ChangeBonding("-2");
                    break;
            }
        }
    }
}
