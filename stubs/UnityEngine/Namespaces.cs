// Stand-in for the engine namespaces the game imports but takes nothing from: a namespace needs a type to exist.
namespace UnityEngine.UIElements
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.Profiling
{
    internal static class Placeholder
    {
    }
}
