/*
 * At Awake, builds tunnel walls around the child tiles. For each tile it casts rays in the six
 * axis directions. Where no collider lies within 2 units, it places a Prefab instance one unit out
 * on that side, rotated for that side. The pieces are parented under a new Maze object that sits
 * 100 units forward while building and is moved back at the end.
 */
using UnityEngine;

public class Tunneling : MonoBehaviour
{
  public Transform Prefab;

  protected void Awake()
  {
    // See http://wiki.unity3d.com/index.php/Tunnel_generator.

    var tiles = GetComponentsInChildren<Transform>();

    var maze = new GameObject("Maze").transform;
    // Building 100 units away keeps new pieces out of reach of the later 2-unit raycasts from
    // other tiles.
    maze.position = Vector3.forward * 100;

    foreach (var tile in tiles)
    {
      if (!Physics.Raycast(tile.position, Vector3.forward, 2))
      {
        (Instantiate(Prefab, tile.position + Vector3.forward + Vector3.forward * 100, Quaternion.Euler(-90, 0, 0)) as Transform).parent = maze;
      }
      if (!Physics.Raycast(tile.position, -Vector3.forward, 2))
      {
        (Instantiate(Prefab, tile.position - Vector3.forward + Vector3.forward * 100, Quaternion.Euler(90, 0, 0)) as Transform).parent = maze;
      }
      if (!Physics.Raycast(tile.position, Vector3.right, 2))
      {
        (Instantiate(Prefab, tile.position + Vector3.right + Vector3.forward * 100, Quaternion.Euler(-90, 90, 0)) as Transform).parent = maze;
      }
      if (!Physics.Raycast(tile.position, -Vector3.right, 2))
      {
        (Instantiate(Prefab, tile.position - Vector3.right + Vector3.forward * 100, Quaternion.Euler(-90, -90, 0)) as Transform).parent = maze;
      }
      if (!Physics.Raycast(tile.position, Vector3.up, 2))
      {
        (Instantiate(Prefab, tile.position + Vector3.up + Vector3.forward * 100, Quaternion.Euler(180, 0, 0)) as Transform).parent = maze;
      }
      if (!Physics.Raycast(tile.position, -Vector3.up, 2))
      {
        (Instantiate(Prefab, tile.position - Vector3.up + Vector3.forward * 100, Quaternion.Euler(0, 0, 0)) as Transform).parent = maze;
      }
    }

    // Moving the parent brings every child back by 100, e.g. a piece built at (4, 0, 100) for a
    // tile at (3, 0, 0) ends at (4, 0, 0).
    maze.position = Vector3.zero;
  }
}
