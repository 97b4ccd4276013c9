/*
 * The float counterpart of Pair, holding two public float fields.
 */
using UnityEngine;

public struct Pairf
{
    public float first;
    public float second;
    public Pairf(float f, float s)
    {
        first = f;
        second = s;
    }
}
