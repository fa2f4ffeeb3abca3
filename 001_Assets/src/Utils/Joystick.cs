using System.Collections.Generic;
using UnityEngine;

namespace Utils.Joystick
{
	// The player's controls by name, as the battle screen's buttons and the on-screen stick set them:
	// "move" (x turn, y forward), "attack", "sprint", "jump"
	public static class Joystick
	{
		private static Dictionary<string, Vector4> s_values = new Dictionary<string, Vector4>();

		public static void SetValue(string name, Vector4 value)
		{
			s_values[name] = value;
		}

		public static Vector4 GetValue(string name)
		{
			Vector4 value;
			s_values.TryGetValue(name, out value);
			return value;
		}
	}
}
