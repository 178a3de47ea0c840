// Stand-in for the sprite deformer plug-in (Medvedya.SpriteDeformerTools): the animation
// component's mesh renderer, and the materials made from a reference material, which here is
// the reference material itself.
using System.Collections.Generic;
using UnityEngine;

namespace Medvedya.SpriteDeformerTools
{
    public class SpriteDeformerAnimation : Behaviour
    {
        public MeshRenderer meshRender;
    }

    public static class BaseOfMaterials
    {
        public static IEnumerable<Material> GetAllMaterialsByReferenceMaterial(Material referenceMaterial)
        {
            return referenceMaterial == null ? new Material[0] : new[] { referenceMaterial };
        }
    }
}
