/*
 * Activation only toggles the assigned 2D collider's enabled flag. Rooms also queue moves toward
 * that collider's position.
 */
using UnityEngine;

public class TriggerElement : BaseElement
{
    public Collider2D trigger;

    public override void ActivateElement(){

        trigger.enabled = true;
        
    }
    
    public override void DeactivateElement(){
    
        trigger.enabled = false;
        
    }
}
