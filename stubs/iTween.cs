// Stand-in for the iTween plug-in, which no registry serves: only the call that the game makes.
using UnityEngine;

public class iTween
{
    /// <summary>
    /// Moves current toward target by a speed-sized share of the gap each frame.
    /// </summary>
    public static float FloatUpdate(float current, float target, float speed)
    {
        return current + (target - current) * speed * Time.deltaTime;
    }
}
