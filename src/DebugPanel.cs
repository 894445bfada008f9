using UnityEngine;

/// <summary>
/// Marks the debug panel object, which PopupsManager turns on when Configuration asks for it.
/// </summary>
public class DebugPanel : MonoBehaviour
{
}
