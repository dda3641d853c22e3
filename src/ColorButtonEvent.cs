/*
 * Event carrying which coloured button was pressed; the riddle pages listen for it.
 */
using UnityEngine;


public class ColorButtonEvent : GameStandardEvent
{
    public BUTTON_COLOR buttonColorID;

    public ColorButtonEvent(BUTTON_COLOR buttonColorID)
    {
        this.buttonColorID = buttonColorID;
    }
}
