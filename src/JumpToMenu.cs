/*
 * Writes the game version into the DEBUG_VersionDisplay text, frees unused assets, forces a
 * garbage collection, then loads GameManager's level at index 0.
 */
using UnityEngine;

[System.Serializable]
public class JumpToMenu : MonoBehaviour
{
    public virtual void Awake()
    {
        GameObject.Find("DEBUG_VersionDisplay").guiText.text = "v" + GameManager.gameVersion;
    }

    public virtual void Start()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        Application.LoadLevel(GameManager.levelFileNameString(0));
    }
    public virtual void Main()
    {
    }
}
