/*
 * Random helpers. getRandomNums draws distinct integers by rejection after reseeding Unity's
 * generator from the clock. isProbabilityTrue turns a probability into a whole-percent roll.
 */
using System;
using UnityEngine;
public class MathUtil
{
    // 获取count个[min, max)范围内的随机数
    public static int[] getRandomNums(int min, int max, int count)
    {
        if (count < 1)
        {
            return null;
        }
        // The range holds fewer than count values, so count distinct ones could not be found.
        if (max - min < count)
        {
            return null;
        }
        long time = DateTime.Now.Ticks;
        // The tick count is truncated to int, and every call reseeds the shared generator.
        UnityEngine.Random.seed = (int)time;
        int[] nums = new int[count];
        // i advances only when the inner scan reaches j == i with no match. A duplicate breaks out
        // early and the draw is retried.
        for (int i = 0; i < count;)
        {
            int randomNum = UnityEngine.Random.Range(min, max);
            for (int j = 0; j < i + 1; ++j)
            {
                if (j == i)
                {
                    nums[i++] = randomNum;
                    break;
                }
                else if (nums[j] == randomNum)
                {
                    break;
                }
            }
        }
        return nums;
    }

    public static bool isProbabilityTrue(float p)
    {
        int maxValue = 100;
        // A roll of 0 to 99 is compared with p * 100. For p = 0.3 the result is true for rolls 0
        // to 29, 30 times in 100. p >= 1 is always true and p <= 0 never.
        float num = p*maxValue;
        return UnityEngine.Random.Range(0, maxValue) < num;
    }
}
