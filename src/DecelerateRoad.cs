/*
 * Reuses AccelerateRoad's random placement through show. Its own Update calls extremeSlowDown
 * instead of extremeSpeedUp while the car is on the strip in Play state.
 */
using UnityEngine;

public class DecelerateRoad : AccelerateRoad
{
	void Update()
    {
        if (GameState.state == GameState.State.UI)
        {
            return;
        }
        if (GameState.state == GameState.State.Play && isCarIn())
        {
            carCtrl.currentCar.extremeSlowDown();
        }
        if (!GameController.isUseFixedUpdate && GameState.state != GameState.State.Pause)
        {
            transform.position += new Vector3(0f, 0f, -CarController.carSpeed * MySmoothDeltaTime.deltaTime);
        }
        if (transform.position.z + 0.5f * length < RoadController.bottom)
        {
            hide();
        }
    }
}
