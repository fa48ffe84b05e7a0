/*
 * During Awake it picks a material from the list with RandomItem, applies it to this object's
 * renderer and records it in appliedMaterial.
 */
using UnityEngine;

/// <summary>
/// Случайная текстура 
/// </summary>
[RequireComponent(typeof(Renderer))]
public class RandomTexture : MonoBehaviour
{
    public Material[] materials;
    public Material appliedMaterial;

    private new Renderer renderer;

	// Use this for initialization
	void Awake ()
    {
        renderer = GetComponent<Renderer>();
        // With a null or empty list, the renderer keeps its existing material and appliedMaterial
        // stays unset.
        if (materials != null && materials.Length > 0)
        {
            SetMaterial(materials.RandomItem());
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Изменение текущего материала
    /// </summary>
    public void SetMaterial(Material mat)
    {
        appliedMaterial = mat;
        // Assigning renderer.material changes only this renderer, not every object that shares the
        // material asset.
        renderer.material = mat;
    }
}
