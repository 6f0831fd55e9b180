using UnityEngine;

// a traffic car of the level: where it starts, and its car on the scene while it is near the camera
public class AICar {

	public int CarType;
	public Vector3 StartPosition;
	public int StartingSegmentId;
	public float DefaultSpeed;
	public float StartDistance;
	public Level Level;
	public bool IsActive;
	public GameObject Car;

	public AICar (int carType, Vector3 startPosition, int startingSegmentId, float defaultSpeed, float startDistance, Level level, bool isActive) {

		CarType = carType;
		StartPosition = startPosition;
		StartingSegmentId = startingSegmentId;
		DefaultSpeed = defaultSpeed;
		StartDistance = startDistance;
		Level = level;
		IsActive = isActive;
	}
}
