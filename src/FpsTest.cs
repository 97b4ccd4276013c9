/*
 * Shows the frame rate during play as colored text (red below 20, yellow below 40, green
 * otherwise), pausing the editor and enabling the profiler on slow frames and recording the lowest
 * rate seen after ten seconds.
 */
using UnityEngine;

public class FpsTest : MonoBehaviour
{
    public int fps = 0;
    public int minFps = 0;
    public float runtimeMemery = 0;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (GameState.state == GameState.State.Play)
        {
            // Rate from the last frame alone, not averaged; a 0.025 s frame gives 40.
            fps = (int)(1.0f / Time.deltaTime);
            guiText.text = "frame:" + fps.ToString();
            if (fps < 20)
            {
                //debug break
                Invoke("debutBreakDelay", 0.1f);
                //open profiler
                Profiler.enabled = true;
                //red
                guiText.material.color = Color.red;
            }
            else if (fps < 40)
            {
                //yellow
                guiText.material.color = Color.yellow;
                // Yellow frames only pause after ten seconds, ignoring startup hitches, and
                // IsInvoking stops a second pause being queued.
                if (Time.time > 10f)
                {
                    //debug break
                    if (!IsInvoking("debutBreakDelay"))
                    {
                        Invoke("debutBreakDelay", 0.1f);
                    }
                    //open profiler
                    Profiler.enabled = true;
                }
            }
            else
            {
                //green
                guiText.material.color = Color.green;
            }

            // Zero means no minimum recorded yet.
            if ((minFps == 0 || fps < minFps) && Time.time > 10f)
            {
                minFps = fps;
            }
        }
    }
    void debutBreakDelay()
    {
        Debug.Break();
    }

}
