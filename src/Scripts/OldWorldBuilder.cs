/*
 * Builds a flat floor mesh from a grid of tile numbers. BuildWorld stores the grid, and BuildFloor
 * creates a "floor" object with one one-unit quad per cell in the XZ plane, textured from a
 * tileRez by tileRez tile atlas. SetWorldSize must be called first, because the grid's side length
 * comes from worldSize, not from the array.
 */
using UnityEngine;

public class OldWorldBuilder : MonoBehaviour {

    int[,] tileIndex; //	tileIndex[x,y] : x-axis = column, y-axis = row, tileIndex in map editor (currently looping from bottom-left)
    public Material tilesMaterial;
    public int tileRez = 15;
    public float tileDimensions = 2.0f;

    GameObject floor;
    Vector3[] newVertices;
    Vector2[] newUV;
    int worldSize = 0;

    private void SetWorldSize(int i)
    {
        worldSize = i;
    }

    private void BuildWorld( int[,] w )
    {
        tileIndex = w;
        BuildFloor();
    }

    private void BuildFloor()
    {
        floor = new GameObject();
        floor.AddComponent<MeshFilter>();
        floor.AddComponent<MeshRenderer>();
        floor.name = "floor";

        MeshFilter myMeshFilter = (MeshFilter)floor.gameObject.GetComponent(typeof(MeshFilter));
        MeshRenderer myMeshRenderer = (MeshRenderer)floor.gameObject.GetComponent(typeof(MeshRenderer));

        Mesh mesh = myMeshFilter.mesh;
        mesh.Clear();

        // Each cell gets four vertices of its own so it can carry its own UV rectangle; for
        // example, worldSize 10 gives 400 vertices and 600 triangle indices.
        int worldSize2 = worldSize * worldSize * 4;

        newVertices = new Vector3[worldSize2];

        int i = 0;
        float increment = 1.0f;

        for (int x = 0; x < worldSize; x++)
        {
            for (int z = 0; z < worldSize; z++)
            {
                newVertices[i++] = new Vector3(x * increment, 0, z * increment);
                newVertices[i++] = new Vector3(x * increment + increment, 0, z * increment);
                newVertices[i++] = new Vector3(x * increment, 0, z * increment + increment);
                newVertices[i++] = new Vector3(x * increment + increment, 0, z * increment + increment);
            }
        }

        int[] triangles = new int[worldSize * worldSize * 6];

        i = 0;
        int index = 0;

        for (int z = 0; z < worldSize; z++)
        {
            for (int x = 0; x < worldSize; x++)
            {
                // Two triangles per quad over the vertices (x,z), (x+1,z), (x,z+1) and (x+1,z+1).
                // The loop order here does not matter, because index simply advances by 4 in the
                // order the vertices were written.
                triangles[i++] = index;
                triangles[i++] = index + 1;
                triangles[i++] = index + 2;

                triangles[i++] = index + 1;
                triangles[i++] = index + 3;
                triangles[i++] = index + 2;

                index += 4;
            }
        }

        newUV = new Vector2[newVertices.Length];

        float tRez = tileRez;

        i = 0;
        float totalTiles = tRez * tRez;

        Vector2[] tileUV = new Vector2[(int)totalTiles];

        // Atlas cells are numbered row by row from the top-left. With tileRez 15, tile 0 maps to
        // (0, 14/15) and tile 16 to (1/15, 13/15), each being the cell's lower-left corner.
        for (float z = tRez; z > 0; z--)
        {
            for (int x = 0; x < tRez; x++)
            {
                tileUV[i] = new Vector2(x / tRez, (z - 1) / tRez);
                i++;
            }
        }

        i = 0;
        for (int x = 0; x < worldSize; x++)
        {
            for (int z = 0; z < worldSize; z++)
            {
                // Cells are read in the same x-then-z order as the vertices, and each value must
                // lie between 0 and tileRez squared minus 1.
                int tile = tileIndex[x, z];

                Vector2 myTileUV = tileUV[tile];

                newUV[i++] = myTileUV;
                newUV[i++] = new Vector2(myTileUV.x, myTileUV.y + (1 / tRez));
                newUV[i++] = new Vector2(myTileUV.x + (1 / tRez), myTileUV.y);
                newUV[i++] = new Vector2(myTileUV.x + (1 / tRez), myTileUV.y + (1 / tRez));
            }
        }

        mesh.vertices = newVertices;
        mesh.triangles = triangles;
        mesh.uv = newUV;
        floor.renderer.material = tilesMaterial;

        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
    }
}
