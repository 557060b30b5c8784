using UnityEngine;

/// <summary>
/// The rifle: while Zooming, its camera takes the field of view of the current zoom step, else the
/// one it had at Start. The crosshair shows while showCrosshairImg is true; Start sets it again, as
/// the static flag outlives a scene load.
/// </summary>
public class Gun : MonoBehaviour
{
	public float[] ZoomFOVLists;
	public int IndexZoom;
	public bool Zooming;
	public GameObject crosshairImg;
	public static bool showCrosshairImg = true;

	Camera cam;
	float normalFOV;

	void Start ()
	{
		cam = GetComponentInChildren<Camera>();
		normalFOV = cam.fieldOfView;
		showCrosshairImg = true;
	}

	void Update ()
	{
		if (Zooming)
		{
			cam.fieldOfView = ZoomFOVLists[IndexZoom];
		}
		else
		{
			cam.fieldOfView = normalFOV;
		}
		crosshairImg.SetActive(showCrosshairImg);
	}
}
