/*
 * A road strip of random length placed on one random lane. While the player's car is on it during
 * play, it calls extremeSpeedUp every frame. It scrolls toward the bottom with the road and hides
 * once its far end has passed RoadController.bottom.
 */
using UnityEngine;

public class AccelerateRoad : RoadEx
{
    public int  zScale = 10;

	public override bool show(Vector3 startPos)
    {
        if (!base.show(startPos))
        {
            return false;
        }
        // Random.Range with ints excludes the upper bound, so zScale is 5 to 19 and laneType is 0
        // to 2.
        zScale = Random.Range(5, 20);
        transform.localScale = new Vector3(1f, 1f, zScale);
        // Texture tiling follows the stretch, so zScale 10 tiles the texture ten times along the
        // strip instead of smearing it.
        renderer.material.mainTextureScale = new Vector2(1f, zScale);
        length = renderer.bounds.size.z;
        laneType = Random.Range(0, 3);
        // The position is the strip's centre, so adding half the length puts its near end at
        // startPos.z.
        transform.position = new Vector3(Lane.convertToXpos(laneType), transform.position.y, startPos.z + 0.5f * length);
        AiCreator.limitLane = laneType;
        return true;
	}

    void Update()
    {
        if (GameState.state == GameState.State.UI)
        {
            return;
        }
        if (GameState.state == GameState.State.Play && isCarIn())
        {
            carCtrl.currentCar.extremeSpeedUp();
        }
        if (!GameController.isUseFixedUpdate && GameState.state != GameState.State.Pause)
        {
            transform.position += new Vector3(0f, 0f, -CarController.carSpeed * MySmoothDeltaTime.deltaTime);
        }

        // Hiding waits until centre plus half the length, the far end, is below bottom.
        if (transform.position.z + 0.5f * length < RoadController.bottom)
        {
            hide();
        }
    }
}
