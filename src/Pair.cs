/*
 * A value type holding two ints, which the constructor sets together.
 */
using UnityEngine;

public struct Pair
{
    public int first;
    public int second;

    public Pair(int f, int s)
    {
        first = f;
        second = s;
    }
}
