using UnityEngine;

/// <summary>
/// A full-screen texture that starts black, fades to clear while sceneStarting is true and back to
/// black once it is cleared.
/// </summary>
public class SceneFadeInOut : MonoBehaviour
{
	public float fadeSpeed = 1.5f;
	public bool sceneStarting = true;
	public GUITexture guiTexture;

	void Awake ()
	{
		guiTexture = GetComponent<GUITexture>();
		guiTexture.color = Color.black;
	}

	void Update ()
	{
		if (sceneStarting)
		{
			guiTexture.color = Color.Lerp(guiTexture.color, Color.clear, fadeSpeed * Time.deltaTime);
		}
		else
		{
			guiTexture.color = Color.Lerp(guiTexture.color, Color.black, fadeSpeed * Time.deltaTime);
		}
	}
}
