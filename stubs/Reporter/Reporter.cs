// Stand-in for the Unity Logs Viewer's Reporter: keeps the lines logged through Debug; there is no renderer for OnGUIDraw to draw to.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public List<string> logs = new List<string>();

	void OnEnable()
	{
		Application.logMessageReceived += CaptureLog;
	}

	void OnDisable()
	{
		Application.logMessageReceived -= CaptureLog;
	}

	void CaptureLog(string condition, string stackTrace, LogType type)
	{
		logs.Add(type + ": " + condition);
	}

	public void OnGUIDraw() { }
}
