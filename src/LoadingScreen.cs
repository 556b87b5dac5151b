using UnityEngine;

/// <summary>
/// The full-screen loading image on the "GameManager/LoadingScreen" object: setTexture shows the
/// named image while a level loads; it is hidden again once the level has loaded.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public void setTexture(string textureName)
    {
        guiTexture.texture = PackedManager.LoadTexture(PackedManager.bundleGroups.TextureLoading, textureName);
        guiTexture.enabled = true;
    }

    void OnLevelWasLoaded(int level)
    {
        guiTexture.enabled = false;
    }
}
