/*
 * Keeps one persistent holder of the shared skin, textures and materials across scene loads. On
 * iPhone screens at least 960 pixels high it swaps each material's main texture for a same-named
 * Resources asset, then deactivates the kept object.
 */
using UnityEngine;

[System.Serializable]
public class PreloadSharedResources : MonoBehaviour {
    public GUISkin gui_skin;
    public Texture[] textures;
    public Material[] materials_load;
    private static GameObject s_undestroyable_instance = null;

    void Awake() {
        // A later copy destroys itself before touching the static field.
        if(s_undestroyable_instance != null && s_undestroyable_instance != gameObject) {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        s_undestroyable_instance = gameObject;

        if(PlatformUtils.IsIPhone() && (PlatformUtils.GetScreenHeight() >= 960)) {
            for(int i = 0; i < materials_load.Length; ++i) {
                Texture new_tex = (Texture2D)Resources.Load(materials_load[i].mainTexture.name, typeof(Texture2D));
                if(new_tex != null)
                    materials_load[i].mainTexture = new_tex;
            }
            // Lets textures left unreferenced after the swap be freed.
            Resources.UnloadUnusedAssets();
        }

        s_undestroyable_instance.SetActiveRecursively(false);
    }
}
