using UnityEngine;

namespace OBROVIK
{
    /// <summary>
    /// Trigger volumes pass along a named action plus the collider that entered.
    /// </summary>
    public interface ITrigger
    {
        void DoTriggerAction(string action, Collider col);
    }
}
