/*
 * Moves the player's car each frame while LevelController's gameState is Playing. Steer changes
 * the side offset and switches to the matching lane's Waypoint, and Drive advances along it and
 * hands on to Next. CheckCoins and CheckCrashes then test a sphere around the car against layer 11
 * and layer 9 and report each find to LevelController. Start needs an active object named
 * LevelController, and AssignParticles must be called before any crash or ProjectileCar so the
 * effect prefabs are set. A thrown car falls under its own gravity until it drops to y 0, whatever
 * the game state.
 */
using UnityEngine;

// the player's car: drives along the road while the run is on, steered across the lanes by tilt or touch
public class CarController : MonoBehaviour {

	public float speed = 50f;
	public float crashRadius = 2.5f;
	public float coinRadius = 2.5f;

	[HideInInspector]
	public Waypoint playerWaypoint;
	[HideInInspector]
	public float distanceCoveredOnSegment;

	LevelController levelController;
	GameObject flare, softCrashEffect, mediumCrashEffect, hardCrashEffect;

	// metres to the right of the middle of the road
	float sideOffset;
	float steerSpeed, damage, health;
	bool isTilt;
	Vector3 thrownVelocity;
	bool isThrown;

	public void AssignParticles (GameObject flarePrefab, GameObject softCrash, GameObject mediumCrash, GameObject hardCrash) {

		flare = flarePrefab;
		softCrashEffect = softCrash;
		mediumCrashEffect = mediumCrash;
		hardCrashEffect = hardCrash;
	}

	void Start () {

		levelController = GameObject.Find ("LevelController").GetComponent<LevelController> ();

		// the stats of the car Go has saved, from 1 to 10
		steerSpeed = 4f + PlayerPrefs.GetInt ("agility");
		damage = PlayerPrefs.GetInt ("damage");
		// Kept at 1 or more because CheckCrashes divides by it.
		health = Mathf.Max (PlayerPrefs.GetInt ("health"), 1);
		isTilt = PlayerPrefs.GetInt ("controlType", 0) == (int)ControlType.DeviceTilt;

		ResetCar ();
	}

	public void ResetCar () {

		isThrown = false;
		sideOffset = 0;
		distanceCoveredOnSegment = 0;
		// Lanes / 2 is integer division, so 3 lanes start the car in lane index 1 of the first
		// road, and 4 lanes in index 2.
		playerWaypoint = levelController.level.Waypoints[levelController.level.Lanes / 2];
		Place ();
	}

	// health is gone: the car flies off the road and drives no more
	public void ProjectileCar () {

		isThrown = true;
		// With speed 50 the car leaves at 25 forward and 12 upward, and Update then pulls it down
		// by 9.81 each second.
		thrownVelocity = transform.forward * speed * 0.5f + Vector3.up * 12f;
		Instantiate (flare, transform.position, Quaternion.identity);
	}

	void Update () {

		if(isThrown) {

			thrownVelocity.y -= 9.81f * Time.deltaTime;
			transform.position = transform.position + thrownVelocity * Time.deltaTime;
			transform.rotation = Quaternion.Euler (360f * Time.deltaTime, 0, 0) * transform.rotation;
			// The flight ends once the car is at or below y 0.
			isThrown = transform.position.y > 0;
			return;
		}

		if(levelController.gameState != GameState.Playing) {

			return;
		}

		Steer ();
		Drive ();
		CheckCoins ();
		CheckCrashes ();
	}

	void Steer () {

		float direction = isTilt ? Mathf.Clamp (Input.acceleration.x * 2f, -1f, 1f) : 0;

		if(!isTilt && Input.GetMouseButton (0)) {

			direction = Input.mousePosition.x < Screen.width / 2f ? -1f : 1f;
		}

		// The car stays one metre inside the road's edge: 3 lanes of 4 metres give edge 5, so
		// sideOffset stays within -5 to 5.
		float edge = levelController.level.Lanes * levelController.level.LaneWidth / 2f - 1f;
		sideOffset = Mathf.Clamp (sideOffset + direction * steerSpeed * Time.deltaTime, -edge, edge);

		// the car follows the lane it is on, at the same part of the road
		int lane = Mathf.Clamp (Mathf.FloorToInt (sideOffset / levelController.level.LaneWidth + levelController.level.Lanes / 2f), 0, levelController.level.Lanes - 1);
		// Id - Lane is the Id of this road's lane 0, so this lookup needs each road's lanes stored
		// one after another in Waypoints, in lane order.
		Waypoint laneWaypoint = levelController.level.Waypoints[playerWaypoint.Id - playerWaypoint.Lane + lane];
		// Keeps the same fraction of the road: 30 metres into a 60 metre lane becomes 25 metres
		// into a 50 metre one.
		distanceCoveredOnSegment *= laneWaypoint.TotalPathLength / playerWaypoint.TotalPathLength;
		playerWaypoint = laneWaypoint;
	}

	void Drive () {

		float distance = speed * Time.deltaTime;
		distanceCoveredOnSegment += distance;
		levelController.UpdateMileage (distance / 1000f);

		// At most one hand-over happens per frame, and at the end of the last road the run ends
		// instead.
		if(distanceCoveredOnSegment > playerWaypoint.TotalPathLength) {

			if(playerWaypoint.Next == null) {

				levelController.CheckReachLevelEnd ();
				levelController.EndGame ();
				return;
			}
			distanceCoveredOnSegment -= playerWaypoint.TotalPathLength;
			playerWaypoint = playerWaypoint.Next;
		}
		Place ();
	}

	void Place () {

		WaypointPoint point = playerWaypoint.GetPositionOnWaypoint (distanceCoveredOnSegment);
		// Offset is the lane's own distance from the middle of the road, so subtracting it leaves
		// the car at sideOffset from the middle, whichever lane it follows.
		transform.position = point.position + point.right * (sideOffset - playerWaypoint.Offset);
		transform.rotation = Quaternion.LookRotation (Vector3.Cross (point.right, Vector3.up));
	}

	void CheckCoins () {

		// 2048 is 1 << 11, the coins' layer. Each coin found is deactivated so it is not counted
		// again in the next frame.
		foreach(Collider coin in Physics.OverlapSphere (transform.position, coinRadius, 2048)) {

			coin.gameObject.SetActive (false);
			levelController.UpdateCoin (1);
			levelController.CheckCollectedCoins ();
		}
	}

	// a car straight ahead is a hard crash, one hit from the side a soft one
	void CheckCrashes () {

		// 512 is 1 << 9, the traffic layer. KnockOut moves the car to layer 0, so each car is
		// crashed into only once.
		foreach(Collider other in Physics.OverlapSphere (transform.position, crashRadius, 512)) {

			Vector3 toOther = other.transform.position - transform.position;
			float straightness = Vector3.Dot (toOther.normalized, transform.forward);
			// A car dead ahead (dot 0.95) gives 3, one at about 45 degrees (dot 0.7) gives 2, and
			// one beside or behind gives 1.
			int hardness = straightness > 0.9f ? 3 : straightness > 0.5f ? 2 : 1;

			GameObject effect = (GameObject)Instantiate (hardness == 3 ? hardCrashEffect : hardness == 2 ? mediumCrashEffect : softCrashEffect, other.transform.position, Quaternion.identity);
			Destroy (effect, 2f);

			other.GetComponent<AICarController> ().KnockOut (transform.forward * speed * 0.5f + toOther.normalized * 10f);

			// A damage stat of 0 earns no money. The hit costs hardness * 20 / health percent, so
			// a hard crash with health 5 costs 12.
			levelController.UpdateMoney (50f * hardness * damage);
			levelController.CheckNumberOfCarCrashes ();
			levelController.DamageCar (hardness * 20f / health);
		}
	}
}
