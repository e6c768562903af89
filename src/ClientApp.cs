using UnityEngine.SceneManagement;

/// <summary>
/// The started client: creating it loads the start scene, whose objects run the scripts.
/// </summary>
public class ClientApp : SingletonMono<ClientApp>
{
    void Awake()
    {
        SceneManager.LoadScene(Global.strStartSceneName);
    }
}
