using UnityEngine;

namespace CytaVan.Utils
{
    /// <summary>
    /// Converts mesh bounds into a pivot position normalised to the bounds half-size, so each axis
    /// lands in [-1,1] when the origin lies inside the bounds.
    /// </summary>
    public static class MeshUtil {
        /// <summary>
        /// Get a position [-1,1] of the pivot against bounds size
        /// </summary>
        /// <param name="mesh"></param>
        /// <returns></returns>
        public static Vector3 GetPivot(Mesh mesh){
            if(mesh != null) {
                Bounds bounds = mesh.bounds;
                // Negating the centre gives the origin's offset from the centre. Example: center
                // (0,1,0) and extents (1,1,1) give (0,-1,0), the bottom face.
                Vector3 pivot = bounds.center * -1;
                // An axis with zero extent, as on a flat mesh, yields infinity or NaN on that
                // axis.
                return new Vector3(pivot.x / bounds.extents.x, pivot.y / bounds.extents.y, pivot.z / bounds.extents.z) ;
            }
            return Vector3.zero;
        }


        /// <summary>
        /// Find The first mesh in the given object. To support SwitchObject system.
        /// </summary>
        /// <param name="go"> The gameobject that have mesh as a Mesh Filter Component, or as a SkinnedMesh Component</param>
        /// <returns></returns>
        public static Mesh FindFirstMeshInObjectHierarchy(GameObject go)
        {
            if (go != null)
            {
                // The search covers the object itself and its active children. A MeshFilter always
                // wins over a SkinnedMeshRenderer, wherever each sits in the hierarchy.
                MeshFilter meshfilter = go.GetComponentInChildren<MeshFilter>();
                SkinnedMeshRenderer skinmesh = go.GetComponentInChildren<SkinnedMeshRenderer>();
                return meshfilter != null ? meshfilter.sharedMesh : skinmesh != null ? skinmesh.sharedMesh : null;
            }
            else {
                return null;
            }

        }
    }
}
