using UnityEngine;

// drives a traffic car along its lane, from one road to the next
public class AICarController : MonoBehaviour {

	Waypoint waypoint;
	float speed;
	float distance;
	bool isDriving;

	// startDistance is the part of the lane already behind the car
	public void AssignWaypoint (int segmentId, float speed, float startDistance, Level level) {

		waypoint = level.Waypoints[segmentId];
		this.speed = speed;
		distance = startDistance * waypoint.TotalPathLength;
		isDriving = false;
	}

	public void StartCar () {

		isDriving = true;
		Place ();
	}

	void Update () {

		if(!isDriving) {

			return;
		}

		distance += speed * Time.deltaTime;

		while(distance > waypoint.TotalPathLength && waypoint.Next != null) {

			distance -= waypoint.TotalPathLength;
			waypoint = waypoint.Next;
		}
		Place ();
	}

	void Place () {

		WaypointPoint point = waypoint.GetPositionOnWaypoint (distance);
		transform.position = point.position;
		transform.rotation = Quaternion.LookRotation (Vector3.Cross (point.right, Vector3.up));
	}
}
