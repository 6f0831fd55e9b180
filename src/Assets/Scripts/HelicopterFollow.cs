/*
 * Moves a helicopter object to trail the player car along the car's current waypoint path, and
 * holds the gun logic that can damage that car. Start caches the transform and start pose, finds
 * the car by the name LevelController gives it, and launches FollowIt. FollowIt smooths a target
 * point into toPos, eases the transform toward it and turns it to face the car. The firing block
 * raycasts along the nose with a small random spread; on a hit near the car it plays effects and
 * calls LevelController.DamageCar. Reset puts the helicopter back at its start pose and restarts
 * the firing delay.
 */
using UnityEngine;
using System.Collections;

public class HelicopterFollow : MonoBehaviour {
	public GameObject bulletPrefab;
	public GameObject hitPrefab;
	public AudioSource gunSoundClip;
	public AudioSource bulletHitClip;
	public AudioSource engine;
	public ParticleSystem[] tarrots;
	Transform followCharacter;
	Transform t;
	Vector3 toPos;
	public LevelController levelController;
	CarController car;
	float fireOn = 0f;
	float randomStart;
	float timer;
	bool fire = false;

	void Awake() {
		int cnt = 0;
		// Emission on every particle system in tarrots starts off; it is switched on only while a
		// shot's firing window is open.
		while (cnt < tarrots.Length) { 
			tarrots [cnt].enableEmission = false;
			cnt++;
		}

		// The firing block waits until 5 seconds past this time, and Reset moves it forward again.
		timer = Time.time;
	}

	void Start () {
		t = transform;
		startPosition = t.position;
		startRotation = t.rotation;
		randomStart = Random.Range (0f,2000f);
		followCharacter = GameObject.Find ("__PlayerCar").transform;
		car = followCharacter.GetComponent<CarController> ();
		// Example: a car speed of 56 gives sqrt(sqrt(16)) = 2, which scales both the lead distance
		// and its swing in FollowIt.
		carMult = Mathf.Sqrt (Mathf.Sqrt (car.speed - 40f));
		StartCoroutine (FollowIt ());
		isSoundOn = levelController.soundController.isSoundOn;
		if (isSoundOn)
			engine.Play ();
	}
	
	IEnumerator  FollowIt(){
		while (true) {
			
			if(car.playerWaypoint!=null){

				if (car) {
		

				float time = (car.distanceCoveredOnSegment + randomStart + Time.time / 4f) * 0.01f;
				// With carMult 2, the sample point lies 120 ± 50 units past the car's distance on
				// its segment, so between 70 and 170 units ahead.
				WaypointPoint point = car.playerWaypoint.GetPositionOnWaypoint (car.distanceCoveredOnSegment + carMult * 25f * Mathf.Sin (time) + carMult * 60f);
				// Adds a sideways sway of up to 10 units along the path's right vector, and a
				// height of 7 to 11 units above the path point.
				Vector3 newPos = point.position + point.right * 10f * Mathf.Cos (time * 0.721f) + (9f + 2f * Mathf.Sin (time)) * Vector3.up;
				// Smoothing happens in two stages: the goal point eases into toPos, and the
				// transform then eases toward toPos, so jumps in the path point are softened
				// twice.
				toPos = Vector3.Slerp (toPos, newPos, Time.deltaTime * 1.3f);
			}
			
			t.position = Vector3.Slerp (t.position, toPos, Time.deltaTime * 0.75f);
			if (followCharacter)
				t.rotation = Quaternion.Slerp (t.rotation, Quaternion.LookRotation (followCharacter.position - t.position), Time.deltaTime * 1f);
			
			t.rotation = Quaternion.Euler (Mathf.Clamp (t.eulerAngles.x, -30f, 30f), t.eulerAngles.y, t.eulerAngles.z);
		}
		
		if (Time.time > timer + 5f && levelController != null && levelController.gameState == GameState.Playing) {

			// A shot opens a 0.05 s window stored in fireOn, and the else branch closes it once
			// that time passes. The next shot needs 0.1 s beyond fireOn, so shots come at most
			// about every 0.15 s.
			if (!fire && Time.time > fireOn + 0.1f) {
				fireOn = Time.time + 0.05f;
				fire = true;
				
				
				RaycastHit hit;
				// Mask 1024 + 256 selects layers 10 and 8. A hit only counts as a shot when it
				// lands within 5 units of the car.
				if (Physics.Raycast (t.position, t.forward + t.right * Random.Range (-0.02f, 0.02f) + t.up * Random.Range (-0.02f, 0.02f), out hit, 200f, 1024 + 256)) {

					if ((followCharacter.position - hit.point).magnitude < 5f) {
						if (isSoundOn) 
							gunSoundClip.Play ();

						int cnt = 0;
						while (cnt < tarrots.Length) { 
							tarrots [cnt].enableEmission = true;
							cnt++;
						}
						// Hits on layer 8 spawn the impact effect parented to the car so it rides
						// along with it, and take 2 health points per shot, which is 50 shots from
						// full health.
						if (hit.collider.gameObject.layer == 8) {

							GameObject go = (GameObject)Instantiate (hitPrefab, hit.point + hit.normal * 0.5f, Quaternion.identity);
							go.transform.forward = -hit.normal;
							go.transform.parent = followCharacter;
							Destroy (go, 1f);
							levelController.DamageCar (2f);
							levelController.soundController.PlaySFX (SoundFX.BulletHit, 1f, false, true);
						} else {
							GameObject go = (GameObject)Instantiate (bulletPrefab, hit.point + hit.normal * 0.05f, Quaternion.identity);
							go.transform.forward = -hit.normal;
							Destroy (go, 1f);
						}
					}
				}
			} else if (Time.time > fireOn) {
				
				fire = false;

				int cnt = 0;
				while (cnt < tarrots.Length) { 
					tarrots [cnt].enableEmission = false;
					cnt++;
				}
			}
		}
		yield return null;
	}
	}

	Vector3 startPosition;
	Quaternion startRotation;
	
	float carMult = 1;


	public void Reset(){
		int cnt = 0;
		while (cnt < tarrots.Length) { 
			tarrots [cnt].enableEmission = false;
			cnt++;
		}


		StopCoroutine(FollowIt());


		t.position = startPosition;
		t.rotation = startRotation;
		toPos = startPosition;
		timer = Time.time;
	}

	bool isSoundOn;
}
