using UnityEngine;

/// <summary>
/// The items that open under an item of the start menu; they slide in one after another.
/// </summary>
public class StartMenuChilds : MonoBehaviour
{
	public ItemButton[] childs;
	public float delayBetweenChilds = 0.05f;

	public void SetupChilds()
	{
		for (int i = 0; i < childs.Length; i++)
		{
			childs[i].gameObject.SetActive(false);
		}
	}

	public void ShowChilds()
	{
		for (int i = 0; i < childs.Length; i++)
		{
			childs[i].ShowAnimateWithDelay(i * delayBetweenChilds);
		}
	}

	public void HideChilds()
	{
		for (int i = 0; i < childs.Length; i++)
		{
			childs[i].HideChilds();
			childs[i].gameObject.SetActive(false);
		}
	}
}
