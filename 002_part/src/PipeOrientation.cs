/*
 * Stores the axis a pipe connector runs along, set by Pipe.
 */
using UnityEngine;

public class PipeOrientation : MonoBehaviour
{
    public Axis axis;

    public enum Axis
    {
        Y,
        X,
        Z
    }

    public PipeOrientation() : base() { }

    public void SetOrientation(Axis dir)
    {
        axis = dir;
    }
}
