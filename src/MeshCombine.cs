/*
 * At Start, merges every child mesh whose renderer uses the target material into a single mesh on
 * this object and hides the source objects. Each mesh is carried into this object's local space
 * via worldToLocal times localToWorld, so the merged result lines up when drawn by this object's
 * own filter and renderer.
 */
using UnityEngine;

using Framework.Extension;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class MeshCombine : MonoBehaviour {
	public Material targetMaterial;
	private void Start() {
		Combine(this.gameObject, targetMaterial);
	}

	private static Mesh Combine(GameObject gameObject, Material targetMaterial) {
		var filters = gameObject.GetComponentsInChildren<MeshFilter>();
		filters = System.Array.FindAll( filters, 
		              e=> e.sharedMesh != null && e.GetComponent<MeshRenderer>().sharedMaterial == targetMaterial );
		
		var combines = new CombineInstance[filters.Length];
		for(int i=0; i<filters.Length; i++){
			combines[i].mesh = filters[i].sharedMesh;
			combines[i].transform = gameObject.transform.worldToLocalMatrix * filters[i].transform.localToWorldMatrix;
			// GetComponentsInChildren also returns this object's own filter, so a matching mesh
			// here deactivates this object too; it is therefore reactivated after combining.
			filters[i].gameObject.SetActive(false);
		}
		print (combines.Length);
		
		var mesh = new Mesh();
		mesh.CombineMeshes( combines );
		
		gameObject.AddComponentIfNecessary<MeshFilter>().mesh = mesh;
		gameObject.SetActive(true);
		gameObject.AddComponentIfNecessary<MeshRenderer>().material = targetMaterial;
		
		return mesh;
	}
}
