using UnityEngine;

namespace OBROVIK
{
    /// <summary>
    /// Anything damaged by a plain integer amount, with no direction or position.
    /// </summary>
    public interface IHittable
    {
        void TakeDamage(int damagePower);
    }
}
