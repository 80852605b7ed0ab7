// Stand-in for the Unity engine: the UI namespace that the script names, empty.
namespace UnityEngine.UI { }
