	using UnityEngine;

	[System.Serializable]
	public class CarLapCounterHandler : MonoBehaviour {

	private int numberOfCounters = Base_GameLogic_NEW.maxNoOfMarkers;				// Total number of counters
		
	private int lastMarkerPassed = -1;			// Last marker the user passed through
	public int totalMarks = -1;				// Total marker's passed through
		
	private bool hasPassedFirstMarker = false;	// Has the user passed the first marker?
	
	private int currentLap;						// Lap counter (for UI)
	private int lapsCompleted;
	private int highestLap;

	private bool movingForward = true;			// if the user goes backwards in the loop, they get false for movingForward
	
	private CarBaseLogic Script__CarLogic;
	
	public int markUp;							//mark to replate total marks i believe to solve 12th checkpoint issues
	
	//Called by Base logic Awake function to initialise the instance
	public virtual void Initialise () {
		Script__CarLogic = (CarBaseLogic) transform.parent.GetComponent(typeof(CarBaseLogic));
	}
	
	//Called by CarBaseLogic, this is part of the hit marker.
	public virtual void hitTrigger(int markerHit)
	{
		UpdateLapCount(markerHit);
		
		if(Script__CarLogic!=null)
		{
			// Respawn point is the last marker passed, so lastMarkerPassed must be a valid index
			// into lapMarkerTransform.
			Script__CarLogic.setRespawnPoint(GameManager.lapMarkerTransform[this.lastMarkerPassed]);
               
	            string sendMessage = null;
	            //we are sending the player and there lap count to the next player this is helpful for calcualitng winners etc you can ignore it
	            sendMessage = Script__CarLogic.getCarID() + ";" + this.totalMarks;
	            if(NetService.isConnected && Script__CarLogic.isLocalPlayer)
	                NetService.BroadcastMessageToEveryone(Script__CarLogic,"SetCarRaceProgress",sendMessage,true);
	            else
	                Script__CarLogic.SetCarRaceProgress(sendMessage);
		}
	}
	
	//this is the function that takes the number of markers and increments them as you can see, it decides what 
	//lap you are on, it has stipulations for when you are going forwards or backwards
	public virtual void UpdateLapCount(int thisMarker) {
		// Lap logic assumes markers 0..12 in a loop; marker 0 after 12 is the lap line.
		if (hasPassedFirstMarker) {
		
			// if we are between 12 and 0, then we should change MovingForward status (not for 0-1 as this is to cover the start)
			if (thisMarker==12 && lastMarkerPassed==0) 
			{
				movingForward = false;
			}
				
			// Movement is 12-0 with no direction, so there must be corrections for 12-0 and 0-1
			else if (thisMarker==0) {
				if(lastMarkerPassed==12) {
				
					// A lap counts only when the car was moving forward; a reverse-then-return
					// crossing just restores the forward state.
					if(movingForward) {
						highestLap++;
						markUp++;
					} 
						 
					movingForward = true;										
					currentLap = highestLap;
							
					// we need to update the total count when we get to zero...
					RecalculateTotal(thisMarker);
				}
				else if(lastMarkerPassed==1) // someone is cheating
				{
					movingForward = false; // a little trick to stop people going the wrong way
				}
			}
			
			else if (thisMarker > lastMarkerPassed && movingForward) {
				// update the total counter now...
				RecalculateTotal(thisMarker);
				movingForward = true;
			}
		} 
		else {
			// Counting starts once the car first hits any marker from 0 to 3.
			if (thisMarker >= 0 && thisMarker < 4) {
				hasPassedFirstMarker = true;
			}
		}
		lastMarkerPassed = thisMarker;
	}
	
	//same here, recalculats the marker count and uses it to add extedd xounters if they move forwards
	public virtual void RecalculateTotal(int thisMarker) {
		// Total is 12 per lap plus the offset; for example highestLap 2, last marker 5 and markUp
		// 2 gives 31. Coming from marker 12 the marker term is dropped.
		if(lastMarkerPassed!=12)
			totalMarks = (highestLap *(12)) + (lastMarkerPassed + markUp);
		else
			totalMarks = (highestLap*(12)) + markUp; 
	}
	}
