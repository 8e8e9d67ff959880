/*
 * Builds pipe connectors around a block. Awake caches the world. Start then reads the six face
 * neighbours. For each neighbour that is an Electric Pipe or a Generator, with no Pipe-tagged
 * collider at their shared face midpoint, it instantiates the pipe prefab as a child with a
 * matching axis. Refresh reruns that scan a second later.
 */
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;
using System.Collections;
public class Pipe : MonoBehaviour
{
    public GameObject pipe;
	IWorld world;

    public Pipe() : base() { }

    public void Refresh()
    {
        StartCoroutine(Reload());
    }

    /// <summary>
    /// Reruns Start after one second; connectors from an earlier scan are skipped by the midpoint
    /// probe in VerifyPlace.
    /// </summary>
    IEnumerator Reload()
    {
        yield return new WaitForSeconds(1f);
        Start();
    }

    /// <summary>
    /// The offset is half a block toward the neighbour, so the 0.2 radius sphere probes the face
    /// midpoint for an existing Pipe-tagged collider.
    /// </summary>
    bool VerifyPlace(string block, Vector3 offset)
    {
        if (block != "Electric Pipe" && block != "Generator")
            return false;
        Vector3 pos = transform.position + offset;
        Collider[] others = Physics.OverlapSphere(pos, 0.2f);
        foreach (Collider other in others)
        {
            if (other.CompareTag("Pipe"))
                return false;
        }
        return true;
    }

    void PlacePipe(PipeOrientation.Axis axis, Vector3 offset, Quaternion rotation)
    {
        Vector3 pos = transform.position + offset;
        GameObject newPipe = Instantiate(pipe, pos, rotation) as GameObject;
        // Parenting ties the connector to this block's transform, so it moves and is destroyed
        // with it.
        newPipe.transform.parent = transform;
        PipeOrientation o = newPipe.GetComponentInChildren<PipeOrientation>();
        o.axis = axis;
    }

	void Awake()
	{
		world = MasterDatabase.instance.terrain.world;
	}
	
    void Start()
    {
        int x = Mathf.FloorToInt(transform.position.x);
        int y = Mathf.FloorToInt(transform.position.y);
        int z = Mathf.FloorToInt(transform.position.z);
        // Example: at position (3.7, 4, 5) the floors give (3, 4, 5), so b2 is block (3, 4, 6),
        // its probe is at (3.7, 4, 5.5) and its pipe goes at (3.7, 4, 6).
        BlockType b1 = world[x, y, z - 1].type;
        BlockType b2 = world[x, y, z + 1].type;
        BlockType b3 = world[x + 1, y, z].type;
        BlockType b4 = world[x - 1, y, z].type;
        BlockType b5 = world[x, y + 1, z].type;
        BlockType b6 = world[x, y - 1, z].type;

        // Pipes toward a lower neighbour sit at this block's position; pipes toward an upper
        // neighbour sit one unit along that axis.
        if (VerifyPlace(b1.name, new Vector3(0f, 0f, -0.5f)))
            PlacePipe(PipeOrientation.Axis.Z, new Vector3(0f, 0f, 0f), new Quaternion(45f, 0f, 45f, 0f));
        if (VerifyPlace(b2.name, new Vector3(0f, 0f, 0.5f)))
            PlacePipe(PipeOrientation.Axis.Z, new Vector3(0f, 0f, 1f), new Quaternion(45f, 0f, 45f, 0f));
        if (VerifyPlace(b3.name, new Vector3(0.5f, 0f, 0f)))
            PlacePipe(PipeOrientation.Axis.X, new Vector3(1f, 0f, 0f), Quaternion.identity);
        if (VerifyPlace(b4.name, new Vector3(-0.5f, 0f, 0f)))
            PlacePipe(PipeOrientation.Axis.X, new Vector3(0f, 0f, 0f), Quaternion.identity);
        if (VerifyPlace(b5.name, new Vector3(0f, 0.5f, 0f)))
            PlacePipe(PipeOrientation.Axis.Y, new Vector3(0f, 1f, 0f), new Quaternion(0f, 0f, 45f, 45f));
        if (VerifyPlace(b6.name, new Vector3(0f, -0.5f, 0f)))
            PlacePipe(PipeOrientation.Axis.Y, new Vector3(0f, 0f, 0f), new Quaternion(0f, 0f, 45f, 45f));
    }
}
