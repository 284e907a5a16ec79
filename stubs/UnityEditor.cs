// Stand-in for the UnityEditor namespace, which src/TapsellSDK/Editor/TapsellSettings.cs imports
// and uses nothing from.
namespace UnityEditor
{
    internal class Editor
    {
    }
}
