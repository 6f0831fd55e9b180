using UnityEngine;

// the camera follows the car from behind, from one of its views, turning smoothly with it
public class SmoothFollow : MonoBehaviour {

	public Transform target;
	public float damping = 3f;

	// up and back from the car
	public Vector3[] views = { new Vector3 (0, 4f, -9f), new Vector3 (0, 2f, -5f), new Vector3 (0, 10f, -14f) };

	int view;
	Quaternion heading = Quaternion.identity;

	void LateUpdate () {

		if(target) {

			heading = Quaternion.Slerp (heading, target.rotation, damping * Time.deltaTime);
			Place ();
		}
	}

	void Place () {

		transform.position = target.position + heading * views[view];
		transform.rotation = Quaternion.LookRotation (target.position - transform.position);
	}

	// straight behind the target
	public void SetPosition () {

		heading = target.rotation;
		Place ();
	}

	// -1 takes the next view
	public void ChangeCamera (int index) {

		view = index < 0 ? (view + 1) % views.Length : index;
	}

	public void Reset () {

		SetPosition ();
	}
}
