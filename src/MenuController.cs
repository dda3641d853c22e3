/*
 * Empty MonoBehaviour; its parameterless constructor does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public MenuController()
    {
    }
}
