/*
 * Vehicle that hands its BoatMotor a reference back to itself after the base start-up.
 */
using UnityEngine;

public class Boat : Vehicle
{
    protected override void Start()
    {
        base.Start();
        GetComponent<BoatMotor>().boat = this;    
    }
}
