using UnityEngine;

/// <summary>
/// Stand-in for the store glue added at start; the game uses none of its members.
/// </summary>
public class AppStore : MonoBehaviour
{
}
