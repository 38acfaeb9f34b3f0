// Stand-in for the Unity engine: an animator holds its speed and the triggers set; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed = 1f;

		List<string> triggers = new List<string>();

		// No state machine consumes the trigger: it stays set
		public void SetTrigger(string name)
		{
			if (!triggers.Contains(name))
			{
				triggers.Add(name);
			}
		}

		// As in Unity, reads a trigger parameter too
		public bool GetBool(string name)
		{
			return triggers.Contains(name);
		}
	}
}
