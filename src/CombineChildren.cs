/*
 * Merges the meshes under this object at start: each enabled renderer's mesh becomes one instance
 * per material, instances are grouped by material in a hashtable, and the original renderers are
 * turned off. Each group goes to MeshCombineUtility.Combine; a lone group is placed on this
 * object's own filter and renderer, while several groups each get a new child object.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {

/// This script combines child meshes into a single mesh upon Start().
/// The script adds a MeshFilter and MeshRenderer to the parent.
/// If there are different materials used then multiple sub meshes are created. 
/// Sub meshes that use the same material are grouped together.
/// Meshes should not be animated or deleted after start.

 public bool generateTriangleStrips = true;
 
 void Start () {
    // Includes this object's own MeshFilter as well as its descendants', so a mesh already here is
    // folded into the result.
    Component[] filters = GetComponentsInChildren (typeof(MeshFilter));
    // Baking each mesh into this object's local space lets the combined mesh sit under this object
    // with no further transform.
    Matrix4x4 myTransform = transform.worldToLocalMatrix;
    Hashtable materialToMesh = new Hashtable();
 
    for (int i=0;i<filters.Length;i++) 
	{
        MeshFilter filter = (MeshFilter)filters[i];
        Renderer curRenderer = filters[i].renderer;
		MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
        instance.mesh = filter.sharedMesh;
        // Disabled renderers and filters without a mesh are skipped and stay as they are.
        if (curRenderer != null && curRenderer.enabled && instance.mesh != null) 
		{
            // Child local-to-world, then world-to-this-local; e.g. with no rotation or scale, a
            // child at world (5,0,0) under this object at (2,0,0) yields vertices shifted by
            // (3,0,0).
            instance.transform = myTransform * filter.transform.localToWorldMatrix;

            Material[] materials = curRenderer.sharedMaterials;
            for (int m=0;m<materials.Length;m++) 
			{
                // More materials than submeshes reuse the last submesh; e.g. 3 materials on a
                // 2-submesh mesh take submeshes 0, 1, 1.
                instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
                 
                // Keyed by material reference, so children sharing one material asset land in the
                // same group.
                ArrayList objects = (ArrayList)materialToMesh[materials[m]];
                if (objects != null) 
				{
                    objects.Add(instance);
                } 
				else 
				{
                    objects = new ArrayList ();
                    objects.Add(instance);
                    materialToMesh.Add(materials[m], objects);
                }
            }
            
            // Hides the original so it is not drawn alongside the combined copy.
            curRenderer.enabled = false;
        }
    }
    
    foreach (DictionaryEntry de in materialToMesh) 
	{
        ArrayList elements = (ArrayList)de.Value;
		MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));

        // Tests the number of groups, not of meshes: one material overall means the result
        // replaces this object's own mesh.
        if (materialToMesh.Count == 1) 
		{
            if (GetComponent(typeof(MeshFilter)) == null)
                                gameObject.AddComponent(typeof(MeshFilter));
            if (!GetComponent("MeshRenderer"))
                gameObject.AddComponent("MeshRenderer");
                 
			MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
			filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
            renderer.material = (Material)de.Key;
            renderer.enabled = true;
        } 
		else 
		{
            // An identity local transform keeps the local-space vertices aligned with this object.
            GameObject go = new GameObject("Combined mesh");
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localPosition = Vector3.zero;
            go.AddComponent(typeof(MeshFilter));
            go.AddComponent("MeshRenderer");
            go.renderer.material = (Material)de.Key;
			MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
			filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
        }
    }
}
}
