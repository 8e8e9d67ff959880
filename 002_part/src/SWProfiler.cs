/*
 * Logs the stopwatch ticks elapsed since construction, prefixed with the name; lap pauses the
 * clock only while logging, so each lap shows the running total, not the time since the last lap.
 */
using UnityEngine;
using System.Diagnostics;

public class SWProfiler
{
    public SWProfiler(string name)
    {
        sw.Start();
        this.name = name;
    }

    public void lap(string message)
    {
        sw.Stop();
        UnityEngine.Debug.Log(name + ": " + message + " " + sw.ElapsedTicks);
        sw.Start();
    }

    public void stop(string message)
    {
        sw.Stop();
        UnityEngine.Debug.Log(name + ": " + message + " " + sw.ElapsedTicks);
    }

    private string name;
    private Stopwatch sw = new Stopwatch();
}
