using UnityEngine;
using System.Collections.Generic;

public struct WaypointPoint {

	public Vector3 position;
	public Vector3 right;
}

// one lane of one road; a car goes on to the Next one at its end
public class Waypoint {

	public int Id;
	public int Lane;
	public float Offset;
	public float TotalPathLength;
	public Road Road;
	public Waypoint Next;
	public List<float> aiCarSpawnDistances = new List<float>();

	public Waypoint (int id, Road road, int lane, float offset) {

		Id = id;
		Road = road;
		Lane = lane;
		Offset = offset;

		// a lane on the inside of a bend is shorter
		TotalPathLength = road.Length - road.Turn * Mathf.Deg2Rad * offset;
	}

	// a distance past the end carries on along the next lanes, or straight on after the last road
	public WaypointPoint GetPositionOnWaypoint (float distance) {

		if(distance > TotalPathLength && Next != null) {

			return Next.GetPositionOnWaypoint (distance - TotalPathLength);
		}

		float roadDistance = distance * Road.Length / TotalPathLength;
		return new WaypointPoint { position = Road.PointAt (roadDistance, Offset), right = Quaternion.Euler (0, Road.HeadingAt (roadDistance), 0) * Vector3.right };
	}
}
