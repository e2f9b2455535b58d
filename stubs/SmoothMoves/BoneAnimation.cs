// Stand-in for SmoothMoves' BoneAnimation: plays a clip by name for its length (game time), draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	public class BoneAnimation : MonoBehaviour
	{
		public float defaultClipLength = 1f;
		public Dictionary<string, float> clipLengths = new Dictionary<string, float>();
		public string clipName;
		float endTime;

		public bool isPlaying
		{
			get { return clipName != null && Time.time < endTime; }
		}

		public bool Play(string name)
		{
			float length;
			if (!clipLengths.TryGetValue(name, out length))
				length = defaultClipLength;
			clipName = name;
			endTime = Time.time + length;
			return true;
		}

		public void CrossFade(string name)
		{
			Play(name);
		}
	}
}
