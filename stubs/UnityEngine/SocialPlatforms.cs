// Stand-in for Unity's UnityEngine.SocialPlatforms namespace: src only imports it, nothing in it is called.
namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform { }
}
