using UnityEngine;

// the camera follows the car smoothly from behind, from one of its views
public class SmoothFollow : MonoBehaviour {

	public Transform target;
	public float damping = 3f;

	// up and back from the car
	public Vector3[] views = { new Vector3 (0, 4f, -9f), new Vector3 (0, 2f, -5f), new Vector3 (0, 10f, -14f) };

	int view;

	void LateUpdate () {

		if(target) {

			transform.position = Vector3.Lerp (transform.position, WantedPosition (), damping * Time.deltaTime);
			transform.rotation = Quaternion.LookRotation (target.position - transform.position);
		}
	}

	Vector3 WantedPosition () {

		return target.position + target.rotation * views[view];
	}

	// straight behind the target, with no smoothing
	public void SetPosition () {

		transform.position = WantedPosition ();
		transform.rotation = Quaternion.LookRotation (target.position - transform.position);
	}

	// -1 takes the next view
	public void ChangeCamera (int index) {

		view = index < 0 ? (view + 1) % views.Length : index;
	}

	public void Reset () {

		SetPosition ();
	}
}
