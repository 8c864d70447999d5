/*
 * Gives each Animation state found at Awake an integer id, then tracks a current and a previous
 * state id that callers switch by name and read back as names. It only records ids and never plays
 * clips; subclasses read the current id through CurrentStateId.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Scene_2 {
/// <summary>
/// The AnimStateMachine
/// </summary>
[RequireComponent(typeof(Animation))]
public class Scene_2_ASMBehaviour : MonoBehaviour {

	public				AnimationClip 	defaultClip;
	public  			Animation 		anim;

	private 			Hashtable 		statesTable_;
	private 			int 			stateId_ 		= -1;
	private 			int 			oldStateId_		= -1;

	private 			string			maybeDefaultNameIs_ = "idle";

	protected virtual void Awake() {

		anim = transform.GetComponentInChildren<Animation>();
		statesTable_ = new Hashtable();

		int _index = 0;

		// Iterating an Animation yields its AnimationState entries, and the first one becomes the
		// fallback default when defaultClip is unset.
		foreach (AnimationState state in anim) {

			// Ids are the states' hash codes, so GetStateNameById has to search linearly and
			// returns an empty string when nothing matches, such as the initial -1.
			statesTable_[state.name] = state.GetHashCode();

			if (_index == 0) {

				maybeDefaultNameIs_ = state.name;
			}

			_index++;
		}

		if( defaultClip != null) {

			stateId_ = GetStateIdByName(defaultClip.name);

			Debug.LogWarning("default clip doesn't set", defaultClip);
		} else {
			
			// With no states at all the table has no "idle" entry, and unboxing the missing value
			// to int throws.
			stateId_ = (int)statesTable_[maybeDefaultNameIs_];
		}
	}

	public void SwitchAnimStateTo(string name) {
		
		if (!statesTable_.ContainsKey(name)) {			
			throw new ArgumentException("This state \"" + name + "\" doesn't exist", "name");
		}

		// The previous id is overwritten only when a current state exists, so it stays -1 until a
		// real state has been replaced.
		if ( stateId_ != -1 ) {

			oldStateId_ 	= stateId_; 
		}

		stateId_ 		= (int)statesTable_[name];
	}

	public string GetCurrentAnimStateName() {

		return GetStateNameById(this.stateId_);
	}

	public string GetOldAnimStateName() {
		
		return GetStateNameById(this.oldStateId_);
	}

	protected int CurrentStateId() {

		return this.stateId_;
	}

	/// <summary>
	/// Gets the state name by identifier.
	/// </summary>
	/// <returns>The state name by identifier.</returns>
	/// <param name="id">Identifier.</param>
	protected string GetStateNameById(int id) {
	
		foreach (DictionaryEntry key in statesTable_) {

			if ( (int)key.Value == id ) {

				return (string)key.Key;
			}
		}		

		return string.Empty;
	}

	protected int GetStateIdByName(string name) {

		return (int)statesTable_[name];
	}
}
}
