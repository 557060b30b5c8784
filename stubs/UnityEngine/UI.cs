// A plain stand-in for the Unity engine's UI module, which can't be had here: the controls hold
// their values; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1;
	}

	public class Button : Behaviour { }

	/// <summary>Keeps its value within minValue..maxValue.</summary>
	public class Slider : Behaviour
	{
		float current, min, max = 1;
		public bool interactable = true;

		public float minValue { get { return min; } set { min = value; this.value = current; } }
		public float maxValue { get { return max; } set { max = value; this.value = current; } }
		public float value
		{
			get { return current; }
			set { current = value < min ? min : value > max ? max : value; }
		}
	}
}
