/*
 * Spawns coin formations ahead on the road and pools coin objects for reuse. createGold picks a
 * pattern by type: straight lines in one or all three lanes, or shapes whose x follows an
 * AnimationCurve over the coin index. Start builds those curves, and Awake sets the static
 * instance. Each coin is taken from the pool by getGold, or instantiated from goldTemplate when
 * the pool is empty. It is then parented here, placed goldSpace apart along z and reset.
 * putBackGold returns coins to the inactive pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldCreater : MonoBehaviour
{
    public const int    goldTypeCount = 6;
    public const int    Type_OneLine = 0;
    public const int    Type_ThreeLine = 1;
    public const int    Type_S_Shape = 2;
    public const int    Type_Opposite_S_Shape = 3;
    public const int    Type_Fish = 4;
    public const int    Type_Ellipse = 5;
    /// <summary>
    /// These are the farthest x values the curve shapes reach on either side. Curve shapes use x
    /// directly rather than lane positions.
    /// </summary>
    private const float leftEdge = -5.5f;
    private const float rightEdge = 5.5f;
    /// <summary>
    /// A 20-coin line at the default spacing spans 19 * 3 = 57 units of z.
    /// </summary>
    public float        goldSpace = 3f;
    /// <summary>
    /// For curve shapes the count is also the curve's length in index units, so each shape closes
    /// at index count.
    /// </summary>
    private int         countGoldOneLine=20;
    private int         countGoldThreeLine = 15;
    private int         countGold_S_Shape = 25;
    private int         countGold_Opposite_S_Shape = 25;
    private int         countGoldEllipse = 15;
    private int         countGoldFish = 15;
    public CarController carCtrl;

    public GameObject   goldTemplate;
    public GameObject   goldEffectTemplate;
    private AnimationCurve curve_S_Shape; 
    private AnimationCurve curve_Opposite_S_Shape;
    private AnimationCurve curveEllipse_Left, curveEllipse_Right;
    private AnimationCurve curveFish_Left, curveFish_Right;

    private List<Gold>  goldStorage = new List<Gold>();
    public GameObject   goldStorageOject;

    public static GoldCreater instance;

    void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start ()
    {
        // S curve: x starts at 0, reaches rightEdge a quarter of the way, leftEdge at three
        // quarters and returns to 0. With 25 coins the peaks fall at indices 6.25 and 18.75.
        Keyframe[] keyFrames = new Keyframe[4];
        keyFrames[0] = new Keyframe(0f, 0f);
        keyFrames[1] = new Keyframe(0.25f * countGold_S_Shape, rightEdge);
        keyFrames[2] = new Keyframe(0.75f * countGold_S_Shape, leftEdge);
        keyFrames[3] = new Keyframe(countGold_S_Shape, 0f);
        curve_S_Shape = new AnimationCurve(keyFrames);

        // Mirror of the S curve, swinging to leftEdge first.
        keyFrames = new Keyframe[4];
        keyFrames[0] = new Keyframe(0f, 0f);
        keyFrames[1] = new Keyframe(0.25f * countGold_S_Shape, leftEdge);
        keyFrames[2] = new Keyframe(0.75f * countGold_S_Shape, rightEdge);
        keyFrames[3] = new Keyframe(countGold_S_Shape, 0f);
        curve_Opposite_S_Shape = new AnimationCurve(keyFrames);

        // The ellipse is two arcs from 0 out to an edge at the midpoint and back.
        // curveEllipse_Left bulges to rightEdge, curveEllipse_Right to leftEdge, and the end
        // tangents of 1 and -1 round the ends.
        keyFrames = new Keyframe[3];
        keyFrames[0] = new Keyframe(0f, 0f);
        keyFrames[0].outTangent = 1f;
        keyFrames[1] = new Keyframe(0.5f * countGoldEllipse, rightEdge);
        keyFrames[2] = new Keyframe(countGoldEllipse, 0f);
        keyFrames[2].inTangent = -1f;
        curveEllipse_Left = new AnimationCurve(keyFrames);

        keyFrames[0] = new Keyframe(0f, 0f);
        keyFrames[0].outTangent = -1f;
        keyFrames[1] = new Keyframe(0.5f * countGoldEllipse, leftEdge);
        keyFrames[2] = new Keyframe(countGoldEllipse, 0f);
        keyFrames[2].inTangent = 1f;
        curveEllipse_Right = new AnimationCurve(keyFrames);

        // 鱼型曲线
        keyFrames = new Keyframe[5];
        keyFrames[0] = new Keyframe(0f, 0f);
        keyFrames[0].outTangent = -1f;
        keyFrames[1] = new Keyframe(0.375f * countGoldFish, leftEdge);
        keyFrames[2] = new Keyframe(0.75f * countGoldFish, 0f);
        keyFrames[2].inTangent = 1;
        keyFrames[2].outTangent = 1;
        keyFrames[3] = new Keyframe(0.875f * countGoldFish, 1.375f);
        keyFrames[4] = new Keyframe(countGoldFish, 0f);
        keyFrames[4].inTangent = -1;
        curveFish_Left = new AnimationCurve(keyFrames);

        keyFrames[0] = new Keyframe(0f, 0f);
        keyFrames[0].outTangent = 1f;
        keyFrames[1] = new Keyframe(0.375f * countGoldFish, rightEdge);
        keyFrames[2] = new Keyframe(0.75f * countGoldFish, 0f);
        keyFrames[2].inTangent = -1;
        keyFrames[2].outTangent = -1;
        keyFrames[3] = new Keyframe(0.875f * countGoldFish, -1.375f);
        keyFrames[4] = new Keyframe(countGoldFish, 0f);
        keyFrames[4].inTangent = 1;
        curveFish_Right = new AnimationCurve(keyFrames);
    }
	
    void Update()
    {
    }

    /// <summary>
    /// Takes the oldest pooled coin and activates it. It returns null on an empty pool, which both
    /// creators answer by instantiating a new coin.
    /// </summary>
    public Gold getGold()
    {
        if (goldStorage.Count == 0)
        {
            return null;
        }
        Gold gold = goldStorage[0];
        goldStorage.RemoveAt(0);
        gold.gameObject.active = true;
        return gold;
    }

    /// <summary>
    /// Null is ignored. Otherwise the coin is deactivated and moved under goldStorageOject, where
    /// getGold can hand it out again.
    /// </summary>
    public void putBackGold(Gold gold)
    {
        if (gold == null)
        {
            return;
        }
        gold.gameObject.active = false;
        gold.transform.parent = goldStorageOject.transform;
        goldStorage.Add(gold);
    }

    /// <summary>
    /// The children are snapshotted into an array before destory runs on each, so reparenting done
    /// by those calls cannot shift the indices being walked. Every direct child must carry a Gold
    /// component.
    /// </summary>
    public void destroyAllGolds()
    {
        GameObject[] targetObjs = new GameObject[transform.GetChildCount()];
        for (int i = 0; i < targetObjs.Length; i++)
        {
            targetObjs[i] = transform.GetChild(i).gameObject;
        }
        for (int i = 0; i < targetObjs.Length; i++)
        {
            targetObjs[i].GetComponent<Gold>().destory(false);
        }
    }

    /// <summary>
    /// Type values outside 0 to 5 hit default and spawn nothing.
    /// </summary>
    public void createGold(int type, Vector3 startPos)
    {
        switch (type)
        {
            case Type_OneLine:
                createOneLine(startPos);
                break;
            case Type_ThreeLine:
                createThreeLine(startPos);
                break;
            case Type_S_Shape:
                create_S_Shape(startPos);
                break;
            case Type_Opposite_S_Shape:
                create_Opposite_S_Shape(startPos);
                break;
            case Type_Fish:
                createFishShape(startPos);
                break;
            case Type_Ellipse:
                createEllipse(startPos);
                break;
            default:
                break;
        }
    }

    public void createGoldEffect(Vector2 pos)
    {
    }

    private void createOneLine(Vector3 startPos)
    {
        // The line uses lane 0, 1 or 2 at random and starts at startPos.z. startPos.x is ignored.
        createOneLineImp(new Vector3(Lane.convertToXpos(Random.Range(0, 3)), 0f, startPos.z),countGoldOneLine);
    }

    private void createThreeLine(Vector3 startPos)
    {
        // Three parallel lines of 15 coins, 45 in all at the defaults.
        createOneLineImp(new Vector3(Lane.convertToXpos(Lane.Left), 0f, startPos.z), countGoldThreeLine);
        createOneLineImp(new Vector3(Lane.convertToXpos(Lane.Middle), 0f, startPos.z), countGoldThreeLine);
        createOneLineImp(new Vector3(Lane.convertToXpos(Lane.Right), 0f, startPos.z), countGoldThreeLine);
    }

    /// <summary>
    /// Coin i sits at startPos.z + i * goldSpace, so the line runs forward from startPos. y is
    /// forced to 0.
    /// </summary>
    private void createOneLineImp(Vector3 startPos, int countGold)
    {
        for (int i = 0; i < countGold; ++i)
        {
            Gold gold = getGold();
            if (gold == null)
            {
                GameObject go = Object.Instantiate(goldTemplate) as GameObject;
                gold = go.GetComponent<Gold>();
            }
            gold.transform.parent = transform;
            gold.transform.position = new Vector3(startPos.x, 0f, startPos.z + i * goldSpace);
            gold.reset();
        }
    }

    private void create_S_Shape(Vector3 startPos)
    {
        createCurveImp(curve_S_Shape, countGold_S_Shape,startPos);
    }

    private void create_Opposite_S_Shape(Vector3 startPos)
    {
        createCurveImp(curve_Opposite_S_Shape, countGold_Opposite_S_Shape, startPos);
    }

    private void createEllipse(Vector3 startPos)
    {
        // Both arcs start and end at x 0 on the same indices, so the first and last coins of the
        // two halves coincide.
        createCurveImp(curveEllipse_Left, countGoldEllipse, startPos);
        createCurveImp(curveEllipse_Right, countGoldEllipse, startPos);
    }

    private void createFishShape(Vector3 startPos)
    {
        createCurveImp(curveFish_Left, countGoldFish, startPos);
        createCurveImp(curveFish_Right, countGoldFish, startPos);
    }

    /// <summary>
    /// The loop runs count + 1 times so the last coin lands on the curve's final key at x 0. For
    /// example, 25 gives 26 coins from startPos.z to startPos.z + 75. x is the curve value itself,
    /// so startPos.x has no effect.
    /// </summary>
    private void createCurveImp(AnimationCurve curve, int count, Vector3 startPos)
    {
        for (int i = 0; i < count + 1; ++i)
        {
            Gold gold = getGold();
            if (gold == null)
            {
                GameObject go = Object.Instantiate(goldTemplate) as GameObject;
                gold = go.GetComponent<Gold>();
            }
            gold.transform.parent = transform;
            gold.transform.position = new Vector3(curve.Evaluate(i),0f, startPos.z + i * goldSpace);
            gold.reset();
        }
    }
}
