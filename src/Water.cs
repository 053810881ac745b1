/*
 * Keeps a water surface's texture fixed in world space while the object moves, and spawns a splash
 * effect where something hits the water. Start measures the mesh's size in the world and works out
 * how many world units one texture tile covers.
 */
using UnityEngine;

public class Water : MonoBehaviour {

    public GameObject explosionSource;
    Material material;
    Transform _transform;
    float textureScale;
    Vector3 size;

    public void Start()
    {
        useGUILayout = false;

        MeshFilter filter = GetComponent<MeshFilter>();

        Bounds bs = filter.mesh.bounds;

        size = Vector3.Scale(bs.size,transform.lossyScale);
        _transform = transform;

        // sharedMaterial is the material asset itself, so texture offsets apply to every renderer
        // using it.
        material = renderer.sharedMaterial;
        // World units per texture repeat: a 1000-wide mesh with tiling 10 gives 100.
        textureScale = size.x / material.mainTextureScale.x;
    }

    public void UpdateTexture(float textureOffset)
    {
        Vector3 pos = _transform.position;
        // Negating the position moves the texture against the object, so the pattern holds still
        // in the world. The extra x offset scrolls it over time.
        Vector2 textureOffsetV = new Vector2(-pos.x + textureOffset, -pos.z); 
        material.mainTextureOffset = textureOffsetV/textureScale;
    }

    public void Hit(Vector3 position)
    {
        if (explosionSource != null)
        {
            GameObject obj = (GameObject)GameObject.Instantiate(explosionSource);
            obj.transform.position = position;
        }
    }

    public void MissileHit(Missile missile)
    {
        Hit(missile.position);
    }

}
