/*
 * Waits for a "BossDefeated" mission event, then sends sig_MissionFinished once and removes
 * itself; OnMissionInit re-arms the finished flag.
 */
using UnityEngine;

public class MissionKillBoss: MonoBehaviour
{
	bool finished;

	public MissionKillBoss ()
	{
	}

	void OnMissionInit ()
	{
		finished = false;
	}
	void OnMissionEvent (MissionControl.EventFrame evt)
	{
		if (evt.eventName == "BossDefeated") {
			
			if (!finished) {
				finished = true;
                gameObject.SendMessage("sig_MissionFinished");
                Destroy (this);
			}
		}
	}
}
