/// <summary>
/// Keeps a static moving average of the last 16 frame times: each insert swaps the oldest sample
/// out of a running sum and divides by 16, so early averages are pulled toward zero.
/// </summary>
class MySmoothDeltaTime
{
    const int timeQueueCount = 16;
    const float timeQueueCount_Reciprocal = 1.0f / timeQueueCount;
    private static float[] timeQueue = new float[timeQueueCount];
    public static float deltaTime;

    private static int timeQueueIndex;
    private static float preAllOfTime;

    public static void insertDeltaTime(float time)
    {
        // For example, a sum of 0.32 with oldest 0.02 and new 0.03 becomes 0.33.
        float tmp_AllOfTime = preAllOfTime + time - timeQueue[timeQueueIndex];

        timeQueue[timeQueueIndex] = time;
        timeQueueIndex = (timeQueueIndex + 1) % timeQueueCount;
        preAllOfTime = tmp_AllOfTime;

        deltaTime = tmp_AllOfTime * timeQueueCount_Reciprocal;
    }

    public static void clear()
    {
        for (int i = 0; i < timeQueue.Length; i++)
            timeQueue[i] = 0;

        timeQueueIndex = 0;
        preAllOfTime = 0;
        deltaTime = 0;
    }
}
