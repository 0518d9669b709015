// Stand-in for the Unity engine API (not Unity itself): the Standard Assets first-person controller, empty here.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
    }
}
