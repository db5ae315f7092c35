/*
 * Tracks progress for each robot design in arrays sized by SelreriaManager.ROBOT_VARIETY: shipped
 * counts, ownership, and two badges per design, each paired with a flag that records the player
 * has seen it. No method here ever clears a flag. HaveUnread, IsCheckBadge and GetLevel derive
 * display state by comparing each earned flag with its seen flag.
 */
using UnityEngine;

[System.Serializable]
public class DesignData
{
	public int[]  shippedQuantites;
	public int    totalShippedQuantity;
	
	public bool[] possessions;
	public bool[] checkDesign;
	
	public bool[] shippingBadge;
	public bool[] checkShippingBadge;
	public bool[] unifyBadge;
	public bool[] checkUnifyBadge;
	
	public DesignData()
	{
		shippedQuantites = new int[SelreriaManager.ROBOT_VARIETY];
		possessions      = new bool[SelreriaManager.ROBOT_VARIETY];
		checkDesign      = new bool[SelreriaManager.ROBOT_VARIETY];
		
		shippingBadge    = new bool[SelreriaManager.ROBOT_VARIETY];
		unifyBadge       = new bool[SelreriaManager.ROBOT_VARIETY];
		
		checkShippingBadge		 = new bool[SelreriaManager.ROBOT_VARIETY];
		checkUnifyBadge          = new bool[SelreriaManager.ROBOT_VARIETY];
	}
	
	/// <summary>
	/// Every index or robotId argument in this class must be in 0..ROBOT_VARIETY-1, because the
	/// arrays are indexed directly and an out-of-range value throws.
	/// </summary>
	public virtual void IncreaseShippedQuantity( int robotId )
	{
		shippedQuantites[robotId]++;
		totalShippedQuantity++;
	}
	
	/// <summary>
	/// Returns true only the first time a design is acquired, so callers can react to a new design
	/// once; later calls change nothing and return false.
	/// </summary>
	public virtual bool UpdatePossession( int index )
	{
		if( possessions[index] == false ) {
			possessions[index] = true;
			return true;
		}
		return false;
	}
					 
	public virtual void CheckNewDesign( int index )
	{
		checkDesign[index] = true;
	}
	
	public virtual void AchieveShippingBadge( int index )
	{
		shippingBadge[index] = true;
	}

	public virtual void AchieveUnifyBadge( int index )
	{
		unifyBadge[index] = true;
	}

	public virtual bool HaveUnread()
	{
		for(int i =0; i < possessions.Length; i++) {
			if( possessions[i] && !checkDesign[i] ) {
				return true;
			}
		}
		for(int j = 0; j < shippingBadge.Length; j++) {
			if( shippingBadge[j] && !checkShippingBadge[j] ) {
				return true;
			}
		}
		for(int k = 0; k < unifyBadge.Length; k++) {
			if( unifyBadge[k] && !checkUnifyBadge[k] ) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns false while either earned badge is still unchecked; a badge that has not been earned
	/// counts as checked.
	/// </summary>
	public virtual bool IsCheckBadge( int index )
	{
		if( ( shippingBadge[index] && !checkShippingBadge[ index ] ) ||
			( unifyBadge[index] && !checkUnifyBadge[index] ) ) {
			return false;
		} else {
			return true;
		}
	}
	
	/// <summary>
	/// Counts earned badges, giving 0, 1 or 2; for example, unify earned and shipping not earned
	/// gives 1.
	/// </summary>
	public virtual int GetLevel( int index )
	{
		int level = 0;
		if( unifyBadge[index] ) level++;
		if( shippingBadge[index] ) level++;
		return level;
	}
	
	public virtual bool IsHavingDesign( int index )
	{
		return possessions[index];
	}

	public virtual void CheckShippingBadge( int index )
	{
		checkShippingBadge[index] = true;
	}

	public virtual void CheckUnifyBadge( int index )
	{
		checkUnifyBadge[index] = true;
	}
	
	public virtual bool IsComplete()
	{
		for( int i = 0; i < possessions.Length; i++ ) {
			if( !possessions[i] ) return false;
		}
		return true;
	}
}
