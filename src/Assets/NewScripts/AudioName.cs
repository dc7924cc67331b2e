//音效名称，与Resources/Audio/Sound下的音频文件名一致
public static class AudioName
{
    /// <summary>
    /// Each value equals its own name, so a constant is also the sound file's name.
    /// </summary>
    public const string 按键 = "按键";
    public const string 攻击怪物 = "攻击怪物";
    public const string 敲碎石头 = "敲碎石头";
}
