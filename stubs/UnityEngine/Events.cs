// Stand-in for the Unity engine API (not Unity itself): the UnityEngine.Events namespace, which src/ names in a using.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
