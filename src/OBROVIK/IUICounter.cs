using UnityEngine;
using UnityEngine.UI;

namespace OBROVIK
{
    /// <summary>
    /// Listener notified with a counter index once that counter's roll finishes.
    /// </summary>
    public interface IUICounter
    {
        void RollComplete(int index);
    }

    /// <summary>
    /// Setup data for a counter roll, with its listener and a linked sibling roll.
    /// </summary>
    public struct UICounterProperties
    {
        public int id;
        public bool backwards;
        public bool mainCounterVal;
        public IUICounter listener;
        public string value;
        public UICounterRoll sibling;
    }
}
