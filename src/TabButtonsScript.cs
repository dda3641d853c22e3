using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chat and inventory tabs: a press on one shows its panel and hides the other. The pressed
/// tab's button stops being interactable until the other tab is chosen.
/// </summary>
public class TabButtonsScript : MonoBehaviour
{
    public Button chatButton;
    public Button inventoryButton;
    public GameObject chatPanel;
    public GameObject inventoryPanel;

    public void ChatButtonPressed() {
        GeneralAudioHolder.instance.PlayEffect("tab_change");
        HideInventory();
    }

    public void InventoryButtonPressed() {
        GeneralAudioHolder.instance.PlayEffect("tab_change");
        chatPanel.SetActive(false);
        inventoryPanel.SetActive(true);
        inventoryButton.interactable = false;
        chatButton.interactable = true;
    }

    public void HideInventory() {
        inventoryPanel.SetActive(false);
        chatPanel.SetActive(true);
        inventoryButton.interactable = true;
        chatButton.interactable = false;
    }
}
