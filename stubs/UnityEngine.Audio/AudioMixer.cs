// Stand-in for Unity's audio mixer namespace (UnityEngine.Audio), which src/ names only in a using.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}
