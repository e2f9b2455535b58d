using UnityEngine;

public class MissionKillBoss: MonoBehaviour
{
	bool status;

	public MissionKillBoss ()
	{
	}

	void OnMissionInit ()
	{
		status = false;
	}
	void OnMissionEvent (MissionControl.EventFrame evt)
	{
		if (evt.eventName == "BossDefeated") {
			
			// The flag makes only the first BossDefeated event finish the mission, even if more
			// arrive before the component is destroyed.
			if (!status) {
				status = true;
                gameObject.SendMessage("sig_MissionFinished");
                Destroy (this);
			}
		}
	}
}
