using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lights a character's renderers with the light of the floor under it, found along its field ray.
/// The fields' light maps are art this project does not have, so it only keeps the ray and the
/// renderers, and they keep their own colour.
/// </summary>
public class FloorLightMap : MonoBehaviour
{
    private Ray fieldRay;
    private List<SkinnedMeshRenderer> renderers;

    public void Initialize(Ray fieldRay, List<SkinnedMeshRenderer> renderers)
    {
        this.fieldRay = fieldRay;
        this.renderers = renderers;
    }
}
