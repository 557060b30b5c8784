/*
 * Collects this object's children, in hierarchy order, as the waypoint list that animals index
 * into. In the editor it draws the waypoints as green spheres joined by lines.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaypointGroup : MonoBehaviour {
	 /// <summary>
	 /// Hides Component.transform with a cached reference that Start and OnDrawGizmos fill in.
	 /// </summary>
	 private new Transform transform;
	[Tooltip("True if waypoints in this group and lines between them should be drawn in editor.")]
	public bool drawWaypoints = true;
	
	[HideInInspector]
	public List<Transform> wayPoints = new List<Transform>();
	
	void Start() {
		transform = base.transform;
		// The list is cleared first so a repeated call leaves no duplicates; child order becomes
		// route order.
		wayPoints.Clear();
		for(int i=0; i<transform.childCount; i++){
			wayPoints.Add(transform.GetChild(i));
		}
	}
	
	void OnDrawGizmos () {
		if (drawWaypoints) {
			transform = base.transform;
			// The list is rebuilt on every gizmo draw, so added, removed or reordered children
			// show at once in the editor.
			wayPoints.Clear();
			for(int i=0; i<transform.childCount; i++){
				wayPoints.Add(transform.GetChild(i));
			}
			// Draw the waypoints in green wire spheres
			if (wayPoints != null && wayPoints.Count != 0) {
				for (int i = 0; i < wayPoints.Count; ++i) {
					if (wayPoints[i] != null) {
						Gizmos.color = Color.green;
						Gizmos.DrawWireSphere (wayPoints[i].position, 0.3f);
					
						// Draw lines between waypoints. Lines are red if something
						// blocks the path between the waypoints, green if not (i.e. good path).
						if (i != wayPoints.Count - 1 && wayPoints[i+1] != null && wayPoints.Count > 1) {
							if (Physics.Linecast (wayPoints[i].position, wayPoints[i+1].position)) {
								Gizmos.color = Color.red;
								Gizmos.DrawLine (wayPoints[i].position, wayPoints[i+1].position);
							}
							else {
								Gizmos.color = Color.green;
								Gizmos.DrawLine (wayPoints[i].position, wayPoints[i+1].position);
							}
						}
					}
				}
			}
		}
	}
}
