using UnityEngine;

/// <summary>
/// Base of the game's panels, the screens GameNavigationController shows one at a time.
/// </summary>
public class BasePanel : MonoBehaviour
{
}
