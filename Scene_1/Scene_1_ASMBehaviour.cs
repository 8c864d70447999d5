/*
 * Tracks which animation state of a child Animation is current and which was previous, identifying
 * each state by the hash code of its AnimationState object, kept in a name-to-id table built in
 * Awake.
 */
using UnityEngine;
using System.Collections;

namespace Scene_1 
{
public class Scene_1_ASMBehaviour : MonoBehaviour 
{
	public AnimationClip	defaultClip;
	public Animation 		anim;
	
	/// <summary>
	/// Filled once in Awake from the states the child Animation has at that time.
	/// </summary>
	private Hashtable 	statesTable_ = null;
	private int			stateId_ = -1;
	private int			oldStateId_ = -1;
	private string		maybeDefaultNameIs_ = "idle";
	
	protected virtual void Awake()
	{
		anim			= transform.GetComponentInChildren<Animation>();
		statesTable_	= new Hashtable();

		int i = 0;
		foreach ( AnimationState state in anim )
		{
			statesTable_[state.name]  	= state.GetHashCode();
			// The first state enumerated becomes the fallback default when no defaultClip is
			// assigned.
			if (i == 0)
			{
				maybeDefaultNameIs_		= state.name;
			}
			i+=1;
		}
		
		if ( defaultClip != null )
		{
			stateId_ = GetStateIdByName(defaultClip.name);	
			Debug.LogWarning("default clip doesn't set", defaultClip); 
		}
		else
		{
			stateId_ = (int)statesTable_[maybeDefaultNameIs_];
		}
	}
	
	public void	SwitchAnimStateTo(string name)
	{
		if ( !statesTable_.ContainsKey(name)){ 
			throw ( new System.ArgumentException("This state \"" + name + "\" doesn't exist", "name") ); }
		
		// oldStateId_ keeps the state before the switch: with current a, switching to b leaves old
		// a and current b.
		if (stateId_ != -1) {
			oldStateId_ = stateId_;
		}
		
		stateId_ = (int)statesTable_[name];	
	}
	
	public string	GetCurrentAnimStateName()	{ return GetStateNameById(stateId_); }
	public string	GetOldAnimStateName()		{ return GetStateNameById(oldStateId_); }
	protected int 			CurrentStateId()	{ return stateId_; }
		
	protected string  GetStateNameById(int id)
	{
		foreach(DictionaryEntry kvp in statesTable_)
		{
			if ((int)kvp.Value == id){
				return (string)kvp.Key;
			}
		}
		
		// Returned when no state has the id, such as for oldStateId_ before the first switch, when
		// it is still -1.
		return string.Empty;
	}
	
	protected int  GetStateIdByName(string name)
	{
		return (int)statesTable_[name];	
	}
}
}
