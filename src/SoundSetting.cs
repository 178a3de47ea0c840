/// <summary>
/// An empty serializable type that declares no fields or members.
/// </summary>
[System.Serializable]
public class SoundSetting {
}
