using System;

/// <summary>
/// The stored options (saveLoad.SaveOptions/LoadOptions).
/// </summary>
[Serializable]
public class dataForOptions
{
	public bool isMusicOn;
	public bool isSocialOn;
	public bool notSocialFirstTime;
}
