using UnityEngine;

// the mouse in the editor and the touch on a phone come as the mouse button
public static class CrossPlatformInput {

	// the touch is held on the object
	public static bool IsObjectClicked (GameObject target, bool withChildren) {

		return Input.GetMouseButton (0) && IsUnderTouch (target, withChildren);
	}

	// the touch has begun on the object in this frame
	public static bool IsObjectClickedDown (GameObject target, bool withChildren) {

		return Input.GetMouseButtonDown (0) && IsUnderTouch (target, withChildren);
	}

	// the touch has ended on the object in this frame
	public static bool IsObjectClickedUp (GameObject target, bool withChildren) {

		return Input.GetMouseButtonUp (0) && IsUnderTouch (target, withChildren);
	}

	// a ray from a camera through the touch point meets the object's collider, or a child's one
	static bool IsUnderTouch (GameObject target, bool withChildren) {

		if(!target.activeInHierarchy) {

			return false;
		}

		Collider[] colliders = withChildren ? target.GetComponentsInChildren<Collider> () : new Collider[] { target.GetComponent<Collider> () };
		RaycastHit hit;

		foreach(Camera cam in Camera.allCameras) {

			foreach(Collider collider in colliders) {

				if(collider != null && collider.Raycast (cam.ScreenPointToRay (Input.mousePosition), out hit, 1000f)) {

					return true;
				}
			}
		}
		return false;
	}
}
