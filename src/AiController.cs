using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The traffic: cars made from the templates appear in lanes far ahead, drive slower than the
/// player so it closes on them, count as passed once fully behind it, and go back to a pool
/// once behind the road's bottom.
/// </summary>
public class AiController : MonoBehaviour
{
	/// <summary>
	/// Traffic car templates, each with a renderer whose bounds give its size.
	/// </summary>
	public GameObject[]		templates;
	
	/// <summary>
	/// One traffic car: its object, its own speed and whether the player has passed it.
	/// </summary>
	class AiCar
	{
		public GameObject	obj;
		public float		speed;
		public bool			isPassed;
	}
	
	// Traffic appears this far ahead, out of sight, short of where the road extras appear
	// (RoadController's 200).
	const float				createZ = 180.0f;
	const float				roadExShowZ = 200.0f;
	// A traffic car drives at this share of the player's base speed, so the player always gains.
	const float				minSpeedRate = 0.3f;
	const float				maxSpeedRate = 0.5f;
	
	private List<AiCar>		cars = new List<AiCar>();
	private List<GameObject> pool = new List<GameObject>();
	private AiCreator		creator = new AiCreator();
	
	void Update()
	{
		if (GameState.state == GameState.State.Null || GameState.state == GameState.State.UI || GameState.state == GameState.State.Pause)
		{
			return;
		}
		
		Car car = GameController.instance.carCtrl.currentCar;
		float carBack = car.transform.position.z - 0.5f * car.renderer.bounds.size.z;
		
		for (int i = cars.Count - 1; i >= 0; i--)
		{
			AiCar ai = cars[i];
			ai.obj.transform.position += new Vector3(0.0f, 0.0f, (ai.speed - CarController.carSpeed) * MySmoothDeltaTime.deltaTime);
			
			float z = ai.obj.transform.position.z;
			float halfLength = 0.5f * ai.obj.renderer.bounds.size.z;
			
			if (!ai.isPassed && z + halfLength < carBack)
			{
				ai.isPassed = true;
				EventManager.onPassCar();
			}
			
			if (z + halfLength < RoadController.bottom)
			{
				recycle(i);
			}
		}
		
		// No new traffic in the tunnel.
		if (GameState.state == GameState.State.Play && !RoadController.isInTunnel && creator.isTimeToCreate(RoadController.distance))
		{
			foreach (int lane in creator.getRowLanes())
			{
				createCar(lane, car.currentBaseSpeed);
			}
		}
	}
	
	/// <summary>
	/// True if a traffic car overlaps the player's car.
	/// </summary>
	public bool isCollide(Car car)
	{
		foreach (AiCar ai in cars)
		{
			if (car.isOverlap(ai.obj.transform.position, ai.obj.renderer.bounds.size))
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// A road block may appear (in a side lane, from RoadController's 200 ahead) only where no
	/// traffic is.
	/// </summary>
	public bool isCanCreateBlock()
	{
		foreach (AiCar ai in cars)
		{
			Vector3 pos = ai.obj.transform.position;
			if (Lane.inLane(pos.x) != Lane.Middle && pos.z + 0.5f * ai.obj.renderer.bounds.size.z > roadExShowZ)
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// The tunnel starts clear: traffic not yet in sight goes.
	/// </summary>
	public void onTunnelEnter()
	{
		recycleAhead(-1);
	}
	
	/// <summary>
	/// A new level: rows come closer together (and drive faster, with the player's base speed).
	/// </summary>
	public void onSwitchRoad()
	{
		creator.setLevel(RoadController.countLevel);
	}
	
	/// <summary>
	/// Traffic out of sight in the blocked lane would run into the block: it goes.
	/// </summary>
	public void onRoadBlockEnter()
	{
		recycleAhead(AiCreator.limitLane);
	}
	
	/// <summary>
	/// The block's lane limits are lifted by the block itself.
	/// </summary>
	public void onRoadBlockExit() {}
	
	void createCar(int lane, float baseSpeed)
	{
		GameObject obj;
		if (pool.Count > 0)
		{
			int index = Random.Range(0, pool.Count);
			obj = pool[index];
			pool.RemoveAt(index);
			obj.SetActiveRecursively(true);
		}
		else
		{
			obj = (GameObject)Instantiate(templates[Random.Range(0, templates.Length)]);
			obj.transform.parent = transform;
		}
		obj.transform.position = new Vector3(Lane.convertToXpos(lane), 0.0f, createZ);
		
		AiCar ai = new AiCar();
		ai.obj = obj;
		ai.speed = baseSpeed * Random.Range(minSpeedRate, maxSpeedRate);
		cars.Add(ai);
	}
	
	void recycle(int index)
	{
		cars[index].obj.SetActiveRecursively(false);
		pool.Add(cars[index].obj);
		cars.RemoveAt(index);
	}
	
	/// <summary>
	/// Recycles the traffic beyond sight (RoadController.top) in one lane, or in all for -1.
	/// </summary>
	void recycleAhead(int lane)
	{
		for (int i = cars.Count - 1; i >= 0; i--)
		{
			Vector3 pos = cars[i].obj.transform.position;
			if (pos.z > RoadController.top && (lane == -1 || Lane.inLane(pos.x) == lane))
			{
				recycle(i);
			}
		}
	}
	
	public void reset()
	{
		for (int i = cars.Count - 1; i >= 0; i--)
		{
			recycle(i);
		}
		
		creator.reset();
	}
	
	///////////////////////////////////////////////////////////////////////////
	/// Game state.
	///////////////////////////////////////////////////////////////////////////
	
	public void init() {}
	public void play()
	{
		reset();
	}
	public void pause() {}
	public void resume() {}
	public void retry()
	{
		reset();
	}
	public void backToMenu() {}
	public void gameOver() {}
	
	///////////////////////////////////////////////////////////////////////////
	/// Game state event.
	///////////////////////////////////////////////////////////////////////////
	public void onUIEnter() {}
	public void onPrepareEnter() {}
	public void onPlayEnter() {}
	public void onCrashEnter() {}
	public void onRecoverEnter() {}
	public void onOverEnter() {}
	public void onPauseEnter() {}
	
	public void onUIExit() {}
	public void onPrepareExit() {}
	public void onPlayExit() {}
	public void onCrashExit() {}
	public void onRecoverExit() {}
	public void onOverExit() {}
	public void onPauseExit() {}
}
