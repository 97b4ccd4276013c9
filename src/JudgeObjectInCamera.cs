/*
 * Each Update sets isRendering to whether OnWillRenderObject, which Unity calls before a camera
 * renders this object, has run since the previous Update.
 */
using UnityEngine;

public class JudgeObjectInCamera : MonoBehaviour
{
    public  bool    isRendering = false;
    private float   lastTime = 0f;
    private float   curTime = 0f;

    void Update()
    {
        isRendering = curTime != lastTime;
        lastTime = curTime;
    }

    void OnWillRenderObject()
    {
        curTime = Time.time;
    }
}
