using UnityEngine;

/// <summary>
/// The buttons that open under an item of the death menu (the yes and no of exit).
/// </summary>
public class DeathMenuChilds : MonoBehaviour
{
	public GameObject[] childs;
	[HideInInspector] public bool submenuActive;

	void Awake()
	{
		HideChilds();
	}

	public void ShowChilds()
	{
		SetActive(true);
	}

	public void HideChilds()
	{
		SetActive(false);
	}

	private void SetActive(bool active)
	{
		submenuActive = active;
		foreach (GameObject child in childs)
		{
			child.SetActive(active);
		}
	}
}
