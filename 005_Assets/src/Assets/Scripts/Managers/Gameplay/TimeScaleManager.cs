using UnityEngine;

// Owns Time.timeScale: pause, slow motion (SetScale) and the level's time mode
public static class TimeScaleManager
{
    public enum TimeMode
    {
        Normal,
        VerySlow
    }

    private const float VerySlowFactor = 0.1f;

    private static bool paused;
    private static float scale = 1f;
    private static TimeMode mode = TimeMode.Normal;

    public static TimeMode Mode
    {
        get { return mode; }
        set { mode = value; Apply(); }
    }

    public static void Pause(bool pause)
    {
        paused = pause;
        Apply();
    }

    public static void SetScale(float value)
    {
        scale = value;
        Apply();
    }

    private static void Apply()
    {
        Time.timeScale = paused ? 0f : scale * (mode == TimeMode.VerySlow ? VerySlowFactor : 1f);
    }
}
