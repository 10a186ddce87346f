// Stand-in for Unity's social platforms namespace (UnityEngine.SocialPlatforms), which src/ names
// only in a using.
namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
    }
}
