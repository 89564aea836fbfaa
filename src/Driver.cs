using UnityEngine;

/// <summary>
/// The start of the game, on the scene's camera: it shows the loading screen and then adds
/// GameData, which loads the resources and starts every other part, to its own object.
/// </summary>
public class Driver : MonoBehaviour
{
    public static readonly string VERSION = "3.0.5";
    /// <summary>
    /// Only a default: the login server is taken from ServerConfig before the first login.
    /// </summary>
    public static readonly string SERVER_URL = string.Empty;
    public static Driver Instance { get; private set; }

    void Awake()
    {
        // GameData's load callback reaches Instance, so it is set first.
        Instance = this;
        LoadingUIManager.instance = new LoadingUIManager();
        gameObject.AddComponent<GameData>();
    }
}
