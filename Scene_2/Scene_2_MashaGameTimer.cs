/*
 * A timer with two modes that share startTime and isStarted. StartTimer counts maxTime down by
 * frame time, and StartDirectTimer counts up from the start moment. Update advances whichever mode
 * is running and keeps timeFromStartAtStop current, so GetReverseTime still reports elapsed time
 * after StopTimer zeroes timeFromStart.
 */
using UnityEngine;

namespace Scene_2 {
	public class Scene_2_MashaGameTimer : MonoBehaviour {

		bool isDirectTimer = false;
		float startTime;
		float timeFromStart = 0;
		float maxTime;
		bool isStarted = false;
		public bool isDebugEnabled = true;
		float timeFromStartAtStop = 0;

		void Awake() 
		{
		}

		void Update() {
			if(!isDirectTimer){
				// The countdown stops advancing once maxTime reaches zero or below. isStarted
				// stays true, so isEnded reports true.
				if(isStarted && maxTime > 0) {
					 maxTime -= Time.deltaTime;
					 timeFromStart = Time.time - startTime;	
					 timeFromStartAtStop = timeFromStart;
					 // Caches the formatted countdown, so GetTime still has a value after
					 // ResetTimer clears isStarted.
					 stopAnualTime = GetTime();
				}
			}else {
				if(isDirectTimer) {
					 timeFromStart = Time.time - startTime;
					 timeFromStartAtStop = timeFromStart;
				}
			}
		}

		private void OnGUI() {
			if(isDebugEnabled) {
				GUI.Label(new Rect(400,25,100,30), GetTime());
			}
		}

		public void StartTimer(int time) {
			// A repeated StartTimer call while running is ignored. StartDirectTimer has no such
			// guard and restarts counting from the current time.
			if(!isStarted) {
				startTime = Time.time;
				maxTime = time;
				isStarted = true;
			}
		}

		public void StartDirectTimer() {
			isDirectTimer = true;
			startTime = Time.time;
			isStarted = true;		
		}

		public void ResetTimer() {
			isStarted = false;
			isDirectTimer = false;
			timeFromStart = 0;
		}

		string stopAnualTime = string.Empty;
		public void StopTimer() {
			if(isDirectTimer) {
				stopAnualTime = GetDirectTime();
			}else{
				stopAnualTime = GetTime();
			}
			isStarted = false;
			maxTime = 0;
			timeFromStart = 0;
			isDirectTimer = false;
		}

		public string GetDirectTime() {
			// The cast applies before the division, so 125.7 s gives 125 / 60 = 2 and 125 % 60 =
			// 5, shown as "02:05".
			int minutes = (int)timeFromStart / 60;
			int seconds = (int)timeFromStart % 60;
			
			string time = string.Format("{0:00}:{1:00}", minutes, seconds);
			
			return time;
		}

		public  string GetTime() {
			string time;
			if(isStarted) {
				// The countdown can overshoot by one frame. A value of -0.3 casts to 0 and shows
				// "00:00".
				int minutes = (int)maxTime / 60;
				int seconds = (int)maxTime % 60;
				
				time = string.Format("{0:00}:{1:00}", minutes, seconds);
			}else{
				time = stopAnualTime;
			}
			return time;		
		}

		public string GetReverseTime() {
			int minutes = (int)timeFromStartAtStop / 60;
			int seconds = (int)timeFromStartAtStop % 60;
			
			string time = string.Format("{0:00}:{1:00}", minutes, seconds);
			
			return time;
		}

		public float GetTimeFromStart() {
			return timeFromStart;
		}

		/// <summary>
		/// Becomes false again after StopTimer or ResetTimer, because both clear isStarted.
		/// </summary>
		public bool isEnded() {
			if(isStarted && maxTime <= 0)
				return true;
			return false;
		}
	}
}
