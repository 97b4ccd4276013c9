/*
 * Adds gameplay totals into GameData.statistics: distance at slot 0, play time at slot 1, item
 * uses at slots 2 and 3, and gold spent at slot 4.
 */
using UnityEngine;

public class StatisticsSystem {

	//record the distance the player has traveled
	static public  void onDistanceUpdate(float deltaDistance) {
		GameData.statistics[0] += deltaDistance;
	}
	
	static public void onPlayTimeUpdate(float deltaTime) {
		GameData.statistics[1] += deltaTime;
	}
	
	static public void onUseItem(GameProp.Type itemType) {
		// Only Hide and Magnet items are counted. Other types change nothing.
		if(itemType == GameProp.Type.Hide) {
			GameData.statistics[2] ++;
		} else if(itemType == GameProp.Type.Magnet) {
			GameData.statistics[3] ++;
		}
	}
	
	static public void onUseGold(int count) {
		GameData.statistics[4] += count;
	}
}
