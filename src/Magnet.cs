/*
 * A magnet pickup that scrolls toward the car and hides once past RoadController.bottom. On
 * overlapping the current car during Play or Recover, it adds and immediately uses one Magnet
 * prop, plays a sound and hides. show must run first: it activates the magnet on a random lane and
 * reads the car's size for the overlap test.
 */
using UnityEngine;

public class Magnet : MonoBehaviour
{
    private const float length = 1.2f;
    /// <summary>
    /// The overlap test runs only once the magnet's z is below this, skipping it while the magnet
    /// is far ahead.
    /// </summary>
    private const float distanceToCarForCollision = 10f;
    private GameController  gameCtrl;
    private float   carZLength, carXLength;

    void Awake()
    {
        gameCtrl = GameController.instance;
    }

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (GameState.state == GameState.State.UI || GameState.state == GameState.State.Pause)
        {
            return;
        }
        transform.position += new Vector3(0f, 0f, -CarController.carSpeed * MySmoothDeltaTime.deltaTime);
        // hide does not end this Update, so the collision check below still runs in the same
        // frame.
        if (transform.position.z < RoadController.bottom)
        {
            hide();
        }

        // 车撞到了这个物体
        if (transform.position.z < distanceToCarForCollision && isCarCollsion())
        {
            if (GameState.state == GameState.State.Play || GameState.state == GameState.State.Recover)
            {
                gameCtrl.gameProp.buyProp(GameProp.Type.Magnet, 1);
                gameCtrl.gameProp.useProp(GameProp.Type.Magnet);
                hide();
                AudioController.playSound(AudioName.GetMagnet);
            }
        }
	}

    private bool isCarCollsion()
    {
        Vector3 carPos = gameCtrl.carCtrl.currentCar.transform.position;
        Vector3 thisPos = transform.position;
        // Axis-aligned box overlap: centres must be closer than half the summed sizes on both x
        // and z. For example, a car 2 wide gives an x limit of (1.2 + 2) / 2 = 1.6.
        return Mathf.Abs(carPos.x - thisPos.x) < (length + carXLength) / 2f && Mathf.Abs(carPos.z - thisPos.z) < (length + carZLength) / 2f;
    }

    public void show(float startPos)
    {
        gameObject.SetActiveRecursively(true);
        transform.position = new Vector3(Lane.convertToXpos(Random.Range(0, 3)), 0f, startPos);
        carZLength = gameCtrl.carCtrl.currentCar.renderer.bounds.size.z;
        carXLength = gameCtrl.carCtrl.currentCar.renderer.bounds.size.x;
    }

    public void hide()
    {
        gameObject.SetActiveRecursively(false);
    }
}
