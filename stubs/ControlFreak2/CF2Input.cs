// A stand-in for the touch-controls kit's input class, which can't be had here: it answers from the
// engine stand-in's Input.
using UnityEngine;

namespace ControlFreak2
{
	public static class CF2Input
	{
		public static bool GetKeyDown(KeyCode key) { return Input.GetKeyDown(key); }
	}
}
