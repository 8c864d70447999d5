using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Shared by the tests: a fresh engine, frames, and what the log holds.
public static class Frame
{
    public const float Dt = 1f / 30f;

    public static void Run(int count)
    {
        Host.Frames(count, Dt);
    }

    public static void Seconds(float seconds)
    {
        // Rounds up, so the frames run cover at least the given time, never less.
        Host.Frames((int)System.Math.Ceiling(seconds / Dt), Dt);
    }

    public static bool Logged(string text)
    {
        foreach (string line in Debug.log)
        {
            if (line.Contains(text))
            {
                return true;
            }
        }
        return false;
    }

    // No script threw: the engine logs exceptions as errors, as Unity does.
    public static void NoExceptions()
    {
        // Any logged line containing "Exception" fails the test, whatever its level.
        foreach (string line in Debug.log)
        {
            Assert.DoesNotContain("Exception", line);
        }
    }
}
