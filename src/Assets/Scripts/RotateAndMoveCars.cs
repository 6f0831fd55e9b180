using UnityEngine;
using System.Collections;

// the car on the menu's car selection turns around, and slides in and out when the user changes it
public class RotateAndMoveCars : MonoBehaviour {

	public float rotateSpeed = 30f;
	public float moveSpeed = 2f;

	// MenuController puts the selected car here and the others above the screen
	Vector3 shownPosition = new Vector3 (-4f, 8f, 0);
	Vector3 hiddenPosition = new Vector3 (-4f, 18.5f, 0);

	void Update () {

		transform.rotation = Quaternion.Euler (0, rotateSpeed * Time.deltaTime, 0) * transform.rotation;
	}

	IEnumerator MoveIn () {

		StopCoroutine ("MoveOutAndHide");
		return Slide (transform.position, shownPosition, false);
	}

	public void MoveOut () {

		StopCoroutine ("MoveIn");
		StartCoroutine ("MoveOutAndHide");
	}

	IEnumerator MoveOutAndHide () {

		return Slide (transform.position, hiddenPosition, true);
	}

	public void CancelMovingIn () {

		StopCoroutine ("MoveIn");
		transform.position = shownPosition;
	}

	IEnumerator Slide (Vector3 from, Vector3 to, bool hideAtEnd) {

		for(float t = 0; t < 1f; t += Time.deltaTime * moveSpeed) {

			transform.position = Vector3.Lerp (from, to, t);
			yield return null;
		}
		transform.position = to;
		gameObject.SetActive (!hideAtEnd);
	}
}
