using UnityEngine;

namespace OBROVIK
{
    /// <summary>
    /// Names a scene to load and where and how to place the player there.
    /// </summary>
    public struct SceneObject
    {
        public string sceneName;
        public Vector3 playerPosition;
        public Quaternion playerRotation;
    }
}
