using UnityEngine;

public class SceneStatistics : MonoBehaviour {

	// name of the scene as we will show in the stats
	public string sceneName;
	// name of the ui when this scene is received
	public string nextUIName;

	private Timer timerScene;

	// Use this for initialization
	void Awake () {
		// The timer starts in Awake and ends in OnDestroy, covering how long this scene object is
		// alive.
		timerScene = new Timer();
		timerScene.Start();
	}

	void OnDestroy()
	{

		if(timerScene != null) {
			timerScene.End();
		}
	}

}
