/*
 * Animates one material property every frame. A source value is chosen by func: a slow smoothed
 * swing, a 0–10 sawtooth, sin or cos of time, or raw time. It is then scaled by waveSpeed and
 * written, as type selects, as a texture offset, one vector component, a float, or a sin/cos pair.
 * Time only advances while a material is set and the game is not paused.
 */
using UnityEngine;

public class TextureScroll : MonoBehaviour
{
    public enum Type : byte
    {
        TextureOffset,
        Vector,
        Float,
        Circle
    }

    public enum Axes : byte
    {
        X,
        Y,
        Z,
        W
    }

    public enum Func : byte
    {
        None,
        Sin,
        Cos,
        Time
    }

    /// <summary>
    /// Scales time into 60-second periods; GetFloat moves to a new target each time time * timeFreq
    /// crosses an integer.
    /// </summary>
    protected const float timeFreq = 1.0f / 60;

    public Material material;
    public string propertyName = "_MainTex";

    public Type type;
    public Axes axes = Axes.X;
    public Func func;
    public bool oneWay;

    public float prevValue, nextValue;
    public float waveSpeed;

    /// <summary>
    /// Alternates between 0 and 1 to choose whether the next target is +1 or -1.
    /// </summary>
    protected int swich;
    protected float time;
    /// <summary>
    /// The large negative start makes the first GetFloat call see a period change and seed its
    /// targets.
    /// </summary>
    protected float prevTime = -100000;

    protected void Update()
    {
        if (material != null)
        {
            if (Inventory.isPaused) return;

            time += Time.deltaTime;

            float value = 0;

            switch (func)
            {
                case Func.None:
                    value = !oneWay ? GetFloat() : GetOneDirectionFloat();
                    break;
                case Func.Sin:
                    value = Mathf.Sin(time);
                    break;
                case Func.Cos:
                    value = Mathf.Cos(time);
                    break;
                case Func.Time:
                    value = time;
                    break;
            }

            switch (type)
            {
                case Type.TextureOffset:
                    value *= waveSpeed;

                    switch (axes)
                    {
                        case Axes.X:
                            material.SetTextureOffset(propertyName, new Vector4(value, 0, 0, 0));
                            break;
                        case Axes.Y:
                            material.SetTextureOffset(propertyName, new Vector4(0, value, 0, 0));
                            break;
                        case Axes.Z:
                            material.SetTextureOffset(propertyName, new Vector4(0, 0, value, 0));
                            break;
                        case Axes.W:
                            material.SetTextureOffset(propertyName, new Vector4(0, 0, 0, value));
                            break;
                    }

                    break;
                case Type.Vector:
                    value *= waveSpeed;

                    switch (axes)
                    {
                        case Axes.X:
                            material.SetVector(propertyName, new Vector4(value, 0, 0, 0));
                            break;
                        case Axes.Y:
                            material.SetVector(propertyName, new Vector4(0, value, 0, 0));
                            break;
                        case Axes.Z:
                            material.SetVector(propertyName, new Vector4(0, 0, value, 0));
                            break;
                        case Axes.W:
                            material.SetVector(propertyName, new Vector4(0, 0, 0, value));
                            break;
                    }

                    break;
                case Type.Float:
                    material.SetFloat(propertyName, value * waveSpeed);
                    break;
                // Uses value as an angle, with x = sin and y = cos, both times waveSpeed, and z
                // and w zero, so the vector traces a circle of radius waveSpeed.
                case Type.Circle:
                    material.SetVector(propertyName, new Vector4(Mathf.Sin(value) * waveSpeed, Mathf.Cos(value) * waveSpeed));
                    break;
            }
        }
    }

    protected float GetOneDirectionFloat()
    {
        // Wraps to 0 at 10 seconds, dropping any excess, and writes the shared time field so the
        // ramp restarts from zero.
        if (time >= 10)
            time = 0f;

        return time;
    }

    protected float GetFloat()
    {
        int ntime = (int)(time * timeFreq);
        int ntimePrev = (int)(prevTime * timeFreq);

        // On the first call nextValue is forced to -1, so the first swing starts from -1 and heads
        // to +1.
        if (prevTime < 0) nextValue = -1;

        if (ntime != ntimePrev)
        {
            prevValue = nextValue;

            if (swich == 0)
            {
                nextValue = 1f;
                swich = 1;
            }
            else if (swich == 1)
            {
                nextValue = -1f;
                swich = 0;
            }
        }

        prevTime = time;

        // rem is the fraction of the current 60-second period. At time 90, ntime is 1 and rem is
        // 0.5, and the second swing runs from +1 to -1, so the result is SmoothStep(1, -1, 0.5) =
        // 0.
        float rem = time * timeFreq - ntime;

        return Mathf.SmoothStep(prevValue, nextValue, rem);
    }
}
