// The player's scenes, built in code as the Unity editor's scenes would hold them: the objects and
// inspector values that the scripts need, blank placeholders with no art.
using UnityEngine;

public static class Scenes {
	// as the build settings list them: the first one opens at start
	public static readonly string[] order = { "loading" };

	public static void Register () {
		Engine.scenes ["loading"] = Loading;
	}

	static GameObject Make (string name, Vector3 position, Transform parent = null) {
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	static void Loading () {
		Make ("RadioBegin", Vector3.zero).AddComponent<AudioSource> ();
		Make ("LoadingScreen", Vector3.zero).AddComponent<LoadingScreenController> ();
	}
}
