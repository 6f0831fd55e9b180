using UnityEngine;

// drives a traffic car along its lane, from one road to the next
public class AICarController : MonoBehaviour {

	Waypoint waypoint;
	float speed;
	float distance;
	bool isDriving;
	Vector3 knockVelocity;

	// startDistance is the part of the lane already behind the car
	public void AssignWaypoint (int segmentId, float speed, float startDistance, Level level) {

		waypoint = level.Waypoints[segmentId];
		this.speed = speed;
		distance = startDistance * waypoint.TotalPathLength;
		isDriving = false;
		knockVelocity = Vector3.zero;
		gameObject.layer = 9;
	}

	public void StartCar () {

		isDriving = true;
		Place ();
	}

	// hit by the player: the car leaves its lane spinning, and is no more traffic to crash into
	public void KnockOut (Vector3 velocity) {

		isDriving = false;
		knockVelocity = velocity;
		gameObject.layer = 0;
	}

	void Update () {

		transform.position = transform.position + knockVelocity * Time.deltaTime;
		knockVelocity = knockVelocity * Mathf.Max (1f - 2f * Time.deltaTime, 0);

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
