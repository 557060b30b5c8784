using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the level's time down and shows it as minutes:seconds. At 0 it stops and sets timeOver.
/// </summary>
public class Timer : MonoBehaviour
{
	public static float timeLeft;
	public static bool timeOver;
	Text timerText;

	void Start ()
	{
		timerText = GetComponent<Text>();
	}

	void Update ()
	{
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			timeLeft = 0;
			timeOver = true;
		}
		timerText.text = Mathf.FloorToInt(timeLeft / 60) + ":" + Mathf.FloorToInt(timeLeft % 60).ToString("00");
	}
}
