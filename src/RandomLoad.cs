using System;

/// <summary>
/// One step of the simulated loading bar: addProcess is how much the bar fills (0 or less for a
/// pause), duration how long the step takes, tips the resource text shown during it.
/// </summary>
[Serializable]
public class RandomLoad {

	public float addProcess;
	public float duration;
	public string tips;
}
