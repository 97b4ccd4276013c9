/*
 * A scrolling road made of roadParts laid end to end from startPos at partLength spacing. Each
 * Update, unless hidden or in UI state, moves every part toward the camera through updatePos;
 * updatePos2 is the same step using Time.fixedDeltaTime. When the front part has fully passed
 * RoadController.bottom, it is moved behind the last, so the parts form a ring indexed by
 * firstPartIndex. hide only sets a flag: later passing parts are left behind rather than recycled,
 * and once all have passed the object deactivates. Subclasses extend show, switchPart and both
 * update methods.
 */
using UnityEngine;

public class Road : MonoBehaviour
{
    private const int TIME_QUEEN_SCALE = 1 << 16;
    private const float ONE_OVER_TIME_QUEEN_SCALE = 1f / TIME_QUEEN_SCALE;

    public GameObject[] roadParts;
    public GameObject   tunnelDoor;

    protected bool  isShow = false;
    protected int   firstPartIndex = 0;
    /// <summary>
    /// This is a default; show replaces it with the first part's rendered z size when that part has
    /// a renderer.
    /// </summary>
    protected float partLength = 28f;
    protected bool  isNeedHide = false;
    /// <summary>
    /// Counts front parts that have passed since hide was requested. At roadParts.Length the road
    /// deactivates.
    /// </summary>
    protected int   countWaiting = 0;

    public TimeQueen timeQueen = new TimeQueen();

    void Update()
    {
        if (!isShow)
        {
            return;
        }

        if (GameState.state == GameState.State.UI)
        {
            return;
        }
        if (!GameController.isUseFixedUpdate && GameState.state != GameState.State.Pause)
        {
            updatePos();
        }
        // A part's centre trails its far edge by half a length, so this fires once the whole part
        // is below bottom. For example, partLength 28 and bottom -10 trigger when the centre drops
        // below -24.
        if (roadParts[firstPartIndex].transform.position.z < -0.5f * partLength + RoadController.bottom)
        {
            if (!isNeedHide)
            {
                switchPart();
            }
            else
            {
                waitHide();
            }
        }
    }

    public virtual void show(Vector3 startPos)
    {
        gameObject.SetActiveRecursively(true);
        if (roadParts[0].renderer)
        {
            partLength = roadParts[0].renderer.bounds.size.z;    
        }
        for (int i = 0; i < roadParts.Length; ++i)
        {
            // Part i starts at startPos + i * partLength, so part 0 is the front and
            // firstPartIndex resets to it.
            roadParts[i].transform.position = new Vector3(0f, 0f, i * partLength) + startPos;
        }
        isShow = true;
        countWaiting = 0;
        isNeedHide = false;
        firstPartIndex = 0;
    }

    public virtual void hide()
    {
        isNeedHide = true;
    }

    public Vector3 getLastAndNextPartPos()
    {
        // This gives the front part's position plus the full ring length, which is just past the
        // last part, where a following road can begin.
        return roadParts[firstPartIndex].transform.position + new Vector3(0f, 0f, roadParts.Length * partLength);
    }

    protected virtual void switchPart()
    {
        // The front part jumps by the ring's total length. With 4 parts of 28 that is 112, which
        // keeps the spacing unbroken.
        roadParts[firstPartIndex].transform.position += new Vector3(0f, 0f, roadParts.Length * partLength);
        firstPartIndex = (firstPartIndex + 1) % roadParts.Length;
    }

    protected virtual void updatePos()
    {
        for (int i = 0; i < roadParts.Length; ++i)
        {
            roadParts[i].transform.position += new Vector3(0f, 0f, -CarController.carSpeed * MySmoothDeltaTime.deltaTime);
        }
    }

    private void debutBreakDelay()
    {
        Debug.Break();
    }

    protected virtual void updatePos2()
    {
        for (int i = 0; i < roadParts.Length; ++i)
        {
            roadParts[i].transform.position += new Vector3(0f, 0f, -CarController.carSpeed * Time.fixedDeltaTime);
        }
    }

    private void waitHide()
    {
        // The front part is skipped without being moved, so it scrolls on off screen. After every
        // part has been skipped, hideImp runs.
        firstPartIndex = (firstPartIndex + 1) % roadParts.Length;
        ++countWaiting;
        if (countWaiting == roadParts.Length)
        {
            hideImp();
        }
    }

    private void hideImp()
    {
        isShow = false;
        gameObject.SetActiveRecursively(false);
    }

    // 试图用队列计算道路滑动速度
    public class TimeQueen
    {
        private const int MAX_TIME_QUEEN_LENGTH = 1 << 6;
        /// <summary>
        /// Masking wraps indices because the capacity is a power of two: next(63) = 64 &amp; 63 =
        /// 0.
        /// </summary>
        public const int BIT_NUMBER = 0x3f;
        public const int BIT_NUMBER_COUNT = 6;

        public int tail, head;
        public int[] times = new int[MAX_TIME_QUEEN_LENGTH];
        public int sum;

        public void clear()
        {
            sum = tail = head = 0;
        }

        public bool empty()
        {
            return tail == head;
        }

        public bool full()
        {
            return head == next(tail);
        }

        public int next(int index)
        {
            return (index + 1) & BIT_NUMBER;
        }

        public int front(int index)
        {
            // Adding the capacity before masking makes index 0 wrap to 63 instead of going
            // negative.
            return (index + MAX_TIME_QUEEN_LENGTH - 1) & BIT_NUMBER;
        }

        public int ave()
        {
            // The shift divides sum by 64, the capacity, not by the number of values held. For
            // example, 63 values of 64 give 4032 >> 6 = 63.
            return sum >> BIT_NUMBER_COUNT;
        }

        public void insert(int index)
        {
            // When full, the oldest value at head leaves sum before the new one is written at
            // tail, so sum always equals the total of the values held.
            if (full())
            {
                sum -= times[head];
                head = next(head);
                times[tail] = index;
                sum += index;
                tail = next(tail);
            }
            else
            {
                times[tail] = index;
                sum += index;
                tail = next(tail);
            }
        }
    }
}
