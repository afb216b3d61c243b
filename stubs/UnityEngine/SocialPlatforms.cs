// Stand-in for the Unity engine (UnityEngine.dll): the social platform namespace, which the library
// imports; none of its services is called.
namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform { }
}
