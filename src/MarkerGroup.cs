/*
 * Gives other code this object's RectTransform, looking it up on first access and caching it;
 * RequireComponent ensures one exists.
 */
using UnityEngine;

[AddComponentMenu("MiniMap/Marker Group")]
[RequireComponent(typeof (RectTransform))]

public class MarkerGroup : MonoBehaviour {
	
	private RectTransform _rectTransform;

	public RectTransform MarkerGroupRect {
		get {
			if (!_rectTransform) {
				_rectTransform = GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}
}
