/*
 * Contract for scene objects that respond to a string-named action.
 */
using UnityEngine;

public interface IScene {

    void DoAction(string action);
}
