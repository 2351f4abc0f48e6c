using UnityEngine;

/// <summary>
/// Simple class to do a repetitive move for a transform.
/// </summary>
public class SimpleLODTredMill : MonoBehaviour
{
    #region Private Variables

    /// <summary>
    /// Starting position.
    /// </summary>
    private Vector3 startPosition;

    #endregion

    #region Monobehaviour Functions

    /// <summary>
    /// Method called on class initialization.
    /// </summary>
    void Start()
    {
        startPosition = transform.position;
    }

    /// <summary>
    /// Method called on frame update.
    /// </summary>
    void Update()
    {
        // Once the object is more than 10 units behind the main camera on z, it jumps back to its
        // start position and runs again.
        if (transform.position.z < Camera.main.transform.position.z - 10)
            transform.position = startPosition;
    }

    #endregion
}
