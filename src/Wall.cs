/*
 * Scales the wall at start from its width and GameManager.gameAreaRatio, and swaps the floor's
 * MeshCollider material between two physics materials on request.
 */
using UnityEngine;

public class Wall : MonoBehaviour {

  public float wallWidth;
  public float wallDepth;
  public float wallHeight;

  public GameObject floor;
  public PhysicMaterial floor_slippery;
  public PhysicMaterial floor_org;

	// Use this for initialization
	void Start () {
    // Depth is derived, not set: width 20, height 5 and ratio 2 give depth 10 and a scale of (2,
    // 0.5, 1).
    wallDepth = wallWidth / GameManager.gameAreaRatio;
		transform.localScale = .1f * new Vector3(wallWidth, wallHeight, wallDepth);

	}

  void MakeFloorSlippery() {
    (floor.GetComponent<Collider>() as MeshCollider).material = floor_slippery;
  }

  void ReturnFloorOrg() {
    (floor.GetComponent<Collider>() as MeshCollider).material = floor_org;
  }
}
