/*
 * Counts active tracking targets against a limit of one, remembering the handler id of the last
 * one added so that same handler can be reactivated.
 */
using UnityEngine;
using System.Collections;

namespace Scene_1 
{
	[System.Serializable]
	public class Scene_1_MaxActiveTargetManager : MonoBehaviour 
	{
		int maxTargets = 1;
		int targetsCount = 0;
	
		int lastHandlerId = 0;
		int targetIdx = -1;
	
		public void AddTarget(int handlerId)
		{
			if (targetsCount < maxTargets)
			{
				targetsCount+= 1;
				lastHandlerId = handlerId;
			}
		}
	
		public void RemoveTarget()
		{
			if (targetsCount > 0)
			{
				targetsCount --;
			}	
		}
	
		public bool CanActivateTarget(int handlerId)
		{
			// Side effect: if handler 2 was last added and the count is 1, asking for 2 drops the
			// count to 0 and returns true, while asking for 3 returns false.
			if (lastHandlerId == handlerId && targetsCount > 0)
				targetsCount--;
		
			if (targetsCount < maxTargets)
			{
				return true;	
			}
			return false;
		}
	
		public int getId()
		{
			targetIdx ++;
			return targetIdx;
		}
		
		
		private IEnumerator WaitThenDoThings( float time )
		{
			yield return new WaitForSeconds( time );
			
			if(targetsCount > 0)
			{
				targetsCount --;
			}
		}
	}
}
