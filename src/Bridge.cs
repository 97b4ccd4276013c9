/*
 * Extends Road with sea planes that move in step with the road parts. The planes scroll by the
 * same per-frame or fixed-step distance as the parts. Each time the front part wraps, the sea
 * plane at firstPlaneIndex jumps forward by the whole ring length, so the planes keep partLength
 * spacing.
 */
using UnityEngine;

public class Bridge : Road
{
    public  GameObject[]    seaPlanes;
    int     firstPlaneIndex;

    protected override void updatePos()
    {
        base.updatePos();
        for (int i = 0; i < seaPlanes.Length; ++i)
        {
            seaPlanes[i].transform.position += new Vector3(0f, 0f, -CarController.carSpeed * MySmoothDeltaTime.deltaTime);
        }
    }

    protected override void updatePos2()
    {
        base.updatePos2();
        for (int i = 0; i < seaPlanes.Length; ++i)
        {
            seaPlanes[i].transform.position += new Vector3(0f, 0f, -CarController.carSpeed * Time.fixedDeltaTime);
        }
    }

    protected override void switchPart()
    {
        base.switchPart();
        // With 4 planes and partLength 28, the front plane moves 112 forward, landing just behind
        // the last plane.
        seaPlanes[firstPlaneIndex].transform.position += new Vector3(0f, 0f, seaPlanes.Length * partLength);
        firstPlaneIndex = (firstPlaneIndex + 1) % seaPlanes.Length;
    }

    public override void show(Vector3 startPos)
    {
        base.show(startPos);
        for (int i = 0; i < seaPlanes.Length; ++i)
        {
            // This runs after base.show, so partLength is already measured from the road parts.
            seaPlanes[i].transform.position = new Vector3(0f, 0f, i * partLength) + startPos;
        }
        firstPlaneIndex = 0;
    }
}
