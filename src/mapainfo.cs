using System;

/// <summary>
/// One level of the level server or of the player's own levels: its description, its file name (in
/// myLocalScenes/, without .txt), whether the player made it, whether it has been passed in a test,
/// and its difficulty (50, 100, 150 or 200, which is also its reward).
/// </summary>
[Serializable]
public class mapainfo {

	public string description = string.Empty;
	public string path = string.Empty;
	public bool iscreatedbyuser;
	public bool istestedOK;
	public int difficult;
}
