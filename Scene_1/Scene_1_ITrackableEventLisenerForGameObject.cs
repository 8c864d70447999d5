namespace Scene_1
{
	/// <summary>    
	/// Interface for handling AR events.
	/// </summary>
	public interface Scene_1_ITrackableEventLisenerForGameObject 
	{
		/// <summary>
		/// Called when the trackable becomes active; paired with OnTrackableIsDeactivated.
		/// </summary>
		void OnTrackableIsActivated();
		void OnTrackableIsDeactivated();
	}
}
