/*
 * A component that can play a named movie full screen on handhelds with hidden controls and a
 * black background. Start exits early when the trial scenes have been passed.
 */
using UnityEngine;

public class videoPlayer : MonoBehaviour {
    [SerializeField]
    string videoNameString = "StoryVideo.mp4";
    // Use this for initialization
    void Start () {
        if (TrialDataSave.HasPassWeaponTrialScenes)
            return;
    }

    // Update is called once per frame
    void Update () {
	
	}

    void playVideo() {
        Debug.Log("+++ Play Video, :" + Application.streamingAssetsPath + "--- " + videoNameString);
        Handheld.PlayFullScreenMovie(videoNameString, Color.black, FullScreenMovieControlMode.Hidden);
    }
}
