using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The HUD's minimap: the track's map (art "MiniMap" + number; a day and a night track share one)
/// on its renderer, and a blip (a sprite) for each car linked to it, kept at the car's place on the
/// map (x and z scaled by mapScale); the local player's blip is drawn twice as large.
/// </summary>
[System.Serializable]
public class UIMiniMapHandler : MonoBehaviour
{
    public float mapScale = 0.1f;
    public float blipSize = 1f;

    private List<Transform> cars = new List<Transform>();
    private List<Transform> blips = new List<Transform>();

    public virtual void initialise(int map)
    {
        renderer.material.mainTexture = (Texture2D)Resources.Load("MiniMap" + map, typeof(Texture2D));
    }

    public virtual void linkCarToMiniMap(int car, Transform tf, bool local)
    {
        GameObject blip = new GameObject("MiniMap_Car" + car);
        blip.transform.parent = transform;
        float size = local ? blipSize * 2f : blipSize;
        ((SpriteRoot)blip.AddComponent(typeof(SpriteRoot))).SetSize(size, size);
        cars.Add(tf);
        blips.Add(blip.transform);
        LateUpdate();
    }

    public virtual void LateUpdate()
    {
        for (int i = 0; i < cars.Count; i++)
            blips[i].localPosition = new Vector3(cars[i].position.x * mapScale, cars[i].position.z * mapScale, -0.1f);
    }
}
