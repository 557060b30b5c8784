using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types a message into its Text a letter at a time. It counts unscaled time, so the briefing
/// still appears while time is frozen.
/// </summary>
public class TextTyper : MonoBehaviour
{
	public Text text;
	public float letterPause = 0.03f;
	string message = "";
	int shown;
	float elapsed;

	public void Messenger (string msg)
	{
		message = msg;
		shown = 0;
		elapsed = 0;
		text.text = "";
	}

	void Update ()
	{
		elapsed += Time.unscaledDeltaTime;
		while (elapsed >= letterPause && shown < message.Length)
		{
			elapsed -= letterPause;
			shown++;
			text.text = message.Substring(0, shown);
		}
	}
}
