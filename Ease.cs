using UnityEngine;

public class Ease
{
    public enum Easing
    {
        Linear,
        OutBack,
        BackOut,
        Hard,
    }

    // t is used as given (not clamped): 0 -> from, 1 -> to
    public static Vector3 EaseByType(Easing e, Vector3 from, Vector3 to, float t)
    {
        // Linear when e matches no case.
        float k = t;

        switch (e)
        {
            case Easing.OutBack:
            case Easing.BackOut:
                // back-out: overshoots past 'to' (s = 1.70158) and settles
                t -= 1f;
                // Worked values: t=0 gives k=(-1)(-2.70158+1.70158)+1=0, and t=1 gives k=1.
                k = t * t * (2.70158f * t + 1.70158f) + 1f;
                break;

            case Easing.Hard:
                // hard: quick start, ease-out cubic
                t = 1f - t;
                // At t=0.5, k=1-0.125=0.875.
                k = 1f - t * t * t;
                break;
        }

        return from + (to - from) * k;
    }
}
