using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Decides when a row of traffic appears and in which lanes. The road extras close lanes through
/// the statics: limitLane takes no new traffic, and while isTwoLanes (a road block) a row is one
/// car, so one of the two open lanes always stays free.
/// </summary>
public class AiCreator
{
	/// <summary>
	/// The lane no new traffic goes into; -1 for none.
	/// </summary>
	public static int limitLane = -1;
	/// <summary>
	/// True while only two lanes are open.
	/// </summary>
	public static bool isTwoLanes = false;
	
	// Road distance between rows: shorter at each level, down to the minimum.
	const float firstGap = 70.0f;
	const float gapStepPerLevel = 10.0f;
	const float minGap = 30.0f;
	// From level 2 on, this share of the rows holds two cars.
	const float twoCarsProbability = 0.3f;
	
	int level;
	float gap;
	float nextDistance;
	
	public void reset()
	{
		limitLane = -1;
		isTwoLanes = false;
		setLevel(1);
		nextDistance = gap;
	}
	
	public void setLevel(int newLevel)
	{
		level = newLevel;
		gap = Mathf.Max(minGap, firstGap - gapStepPerLevel * (level - 1));
	}
	
	/// <summary>
	/// True once the road has run a gap since the last row.
	/// </summary>
	public bool isTimeToCreate(float distance)
	{
		if (distance < nextDistance)
		{
			return false;
		}
		
		nextDistance = distance + gap;
		
		return true;
	}
	
	/// <summary>
	/// The lanes of the next row, never limitLane, and always leaving a lane free.
	/// </summary>
	public List<int> getRowLanes()
	{
		List<int> lanes = new List<int>();
		for (int i = Lane.Left; i <= Lane.Right; i++)
		{
			if (i != limitLane)
			{
				lanes.Add(i);
			}
		}
		
		int count = 1;
		if (!isTwoLanes && level >= 2 && MathUtil.isProbabilityTrue(twoCarsProbability))
		{
			count = 2;
		}
		
		List<int> row = new List<int>();
		for (int i = 0; i < count; i++)
		{
			int index = Random.Range(0, lanes.Count);
			row.Add(lanes[index]);
			lanes.RemoveAt(index);
		}
		
		return row;
	}
}
