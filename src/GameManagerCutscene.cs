using UnityEngine;

/// <summary>
/// Declared outside the OBROVIK namespace, unlike the other manager components.
/// </summary>
public class GameManagerCutscene : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

}
