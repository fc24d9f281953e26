namespace UnityEngine.UI { class _Placeholder {} }
namespace UnityEngine.SocialPlatforms { class _Placeholder {} }
namespace UnityEngine { class _Placeholder {} }
