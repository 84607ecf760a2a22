using huqiang;
using huqiang.Data;
using UnityEngine;
/// <summary>
/// AudioManager channel ids; distinct values keep music and short sounds on separate sources.
/// </summary>
public class AudioChannelEx
{
    /// <summary>
    /// 环境音乐
    /// </summary>
    public const int Ambient = 101;
    /// <summary>
    /// 其他音效，一般为短音效
    /// </summary>
    public const int Other = 201;

}
