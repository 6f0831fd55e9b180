using UnityEngine;
using System.Collections.Generic;

// records the way the car takes while the run goes on
public class GhostRace : MonoBehaviour {

	public float recordInterval = 0.5f;

	List<Vector3> recordedWay = new List<Vector3>();
	bool isRecording = true;
	float timer;

	void Update () {

		timer += Time.deltaTime;

		if(isRecording && timer >= recordInterval) {

			timer = 0;
			recordedWay.Add (transform.position);
		}
	}

	public void StopRecordOrPlay () {

		isRecording = false;
	}
}
