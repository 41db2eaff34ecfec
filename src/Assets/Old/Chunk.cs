/*
 * Builds the visible mesh for one cubic region of a block world. On Start it fetches World and
 * MapGeneration from worldGO and scans every cell of the chunkSize-cubed region. For each cell
 * whose value is not 1, it emits a quad on every side that borders a cell equal to 1. Each Cube*
 * method appends four vertices and asks MapGeneration for that face's atlas tile, then Cube
 * appends the matching triangles and UVs. The lists and faceCount build up over one scan;
 * UpdateMesh hands them to the Mesh and MeshCollider and then empties them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chunk : MonoBehaviour
{
    /// <summary>
    /// World offset of this chunk's origin; every lookup adds it to local cell coordinates before
    /// asking World or MapGeneration.
    /// </summary>
    public int chunkX;
    public int chunkY;
    public int chunkZ;
    /// <summary>
    /// Must carry both a World and a MapGeneration component, because Start reads both before
    /// building.
    /// </summary>
    public GameObject worldGO;
    private World world;
    private MapGeneration mapGen;
    public int chunkSize = 16;
    private Mesh mesh;
    private MeshCollider col;
    /// <summary>
    /// These stay index-aligned because each face appends exactly four vertices, four UVs and six
    /// triangle indices.
    /// </summary>
    private List<Vector3> newVertices = new List<Vector3>();
    private List<int> newTriangles = new List<int>();
    private List<Vector2> newUV = new List<Vector2>();

    /// <summary>
    /// One atlas tile is 1/64 of UV space, so tile column 6 covers u from 0.09375 to 0.109375.
    /// </summary>
    private float tUnit = 0.015625f;
    /// <summary>
    /// x is the atlas column; y is only passed to SetTileIndex as the spread of random column
    /// variants, not used as a row.
    /// </summary>
    private Vector2 tWall = new Vector2(6, 6);
    private Vector2 tWallBot = new Vector2(3, 3);
    private Vector2 tWallTop = new Vector2(0, 3);
    private Vector2 tWallBot2 = new Vector2(12, 3);
    private Vector2 tWallTop2 = new Vector2(15, 3);
    private Vector2 tCeiling = new Vector2(18, 6);
    private Vector2 tFloor = new Vector2(24, 6);

    /// <summary>
    /// Counts the faces appended since the last UpdateMesh; faceCount * 4 is the first vertex index
    /// of the face Cube is finishing.
    /// </summary>
    private int faceCount;

    // Use this for initialization
    void Start()
    {
        // The string overload of GetComponent returns a Component, hence the cast. All four
        // references must be set before GenerateMesh runs.
        world = worldGO.GetComponent("World") as World;
        mapGen = worldGO.GetComponent<MapGeneration>();
        mesh = GetComponent<MeshFilter>().mesh;
        col = GetComponent<MeshCollider>();
        GenerateMesh();
    }

    /// <summary>
    /// Coordinates of -1 or chunkSize address cells outside this chunk, in world coordinates.
    /// </summary>
    byte Block(int x, int y, int z)
    {
        return world.Block(x + chunkX, y + chunkY, z + chunkZ);
    }

    /// <summary>
    /// The direction-named lookups read the same cell as Block; no neighbour offset is applied.
    /// </summary>
    byte NorthFace(int x, int y, int z)
    {
        return world.Block(x + chunkX, y + chunkY, z + chunkZ);
    }

    byte SouthFace(int x, int y, int z)
    {
        return world.Block(x + chunkX, y + chunkY, z + chunkZ);
    }

    byte EastFace(int x, int y, int z)
    {
        return world.Block(x + chunkX, y + chunkY, z + chunkZ);
    }

    byte WestFace(int x, int y, int z)
    {
        return world.Block(x + chunkX, y + chunkY, z + chunkZ);
    }

    byte TopFace(int x, int y, int z)
    {
        return world.Block(x + chunkX, y + chunkY, z + chunkZ);
    }

    byte BottomFace(int x, int y, int z)
    {
        return world.Block(x + chunkX, y + chunkY, z + chunkZ);
    }

    /// <summary>
    /// The top quad lies on plane y, while the sides span y-1 to y, so a cell occupies y-1 to y in
    /// mesh space.
    /// </summary>
    void CubeTop(int x, int y, int z, byte block)
    {

        newVertices.Add(new Vector3(x, y, z + 1));
        newVertices.Add(new Vector3(x + 1, y, z + 1));
        newVertices.Add(new Vector3(x + 1, y, z));
        newVertices.Add(new Vector3(x, y, z));

        Vector2 texturePos = mapGen.GetTopFace(x + chunkX, y + chunkY, z + chunkZ);

        Cube(texturePos);

    }

    /// <summary>
    /// Like every Cube* method, this must add its four vertices before calling Cube, which indexes
    /// them through faceCount.
    /// </summary>
    void CubeNorth(int x, int y, int z, byte block)
    {

        newVertices.Add(new Vector3(x + 1, y - 1, z + 1));
        newVertices.Add(new Vector3(x + 1, y, z + 1));
        newVertices.Add(new Vector3(x, y, z + 1));
        newVertices.Add(new Vector3(x, y - 1, z + 1));

        Vector2 texturePos = mapGen.GetNorthFace(x + chunkX, y + chunkY, z + chunkZ);

        Cube(texturePos);
    }

    void CubeEast(int x, int y, int z, byte block)
    {

        newVertices.Add(new Vector3(x + 1, y - 1, z));
        newVertices.Add(new Vector3(x + 1, y, z));
        newVertices.Add(new Vector3(x + 1, y, z + 1));
        newVertices.Add(new Vector3(x + 1, y - 1, z + 1));

        Vector2 texturePos = mapGen.GetEastFace(x + chunkX, y + chunkY, z + chunkZ);

        Cube(texturePos);
    }

    void CubeSouth(int x, int y, int z, byte block)
    {

        newVertices.Add(new Vector3(x, y - 1, z));
        newVertices.Add(new Vector3(x, y, z));
        newVertices.Add(new Vector3(x + 1, y, z));
        newVertices.Add(new Vector3(x + 1, y - 1, z));

        Vector2 texturePos = mapGen.GetSouthFace(x + chunkX, y + chunkY, z + chunkZ);

        Cube(texturePos);
    }

    void CubeWest(int x, int y, int z, byte block)
    {

        newVertices.Add(new Vector3(x, y - 1, z + 1));
        newVertices.Add(new Vector3(x, y, z + 1));
        newVertices.Add(new Vector3(x, y, z));
        newVertices.Add(new Vector3(x, y - 1, z));

        Vector2 texturePos = mapGen.GetWestFace(x + chunkX, y + chunkY, z + chunkZ);

        Cube(texturePos);
    }

    void CubeBot(int x, int y, int z, byte block)
    {

        newVertices.Add(new Vector3(x, y - 1, z));
        newVertices.Add(new Vector3(x + 1, y - 1, z));
        newVertices.Add(new Vector3(x + 1, y - 1, z + 1));
        newVertices.Add(new Vector3(x, y - 1, z + 1));

        Vector2 texturePos = mapGen.GetBottomFace(x + chunkX, y + chunkY, z + chunkZ);

        Cube(texturePos);
    }

    /// <summary>
    /// Splits the cell value into decimal digits: the ones digit is the height variant and the tens
    /// part is the row index, returned as row 32 minus it. For 37, (37 - 7) / 10 = 3 gives row 29;
    /// above 100, % 1000 keeps the hundreds, so 137 gives index 13, row 19.
    /// </summary>
    Vector2 SetFloorTexture(int x, int y, int z)
    {

        int textureHeight = Block(x, y, z) % 10;
        int textureIndex = ((TopFace(x, y, z) % 100) - textureHeight) / 10;
        if (Block(x, y, z) > 100)
        {
            textureIndex = ((TopFace(x, y, z) % 1000) - textureHeight) / 10;
        }

        int xpos = SetTileIndex((int)tFloor.x, (int)tFloor.y);

        return new Vector2(xpos, 32 - textureIndex);
    }

    Vector2 SetCeilingTexture(int x, int y, int z)
    {
        int textureHeight = Block(x, y, z) % 10;
        int textureIndex = ((BottomFace(x, y, z) % 100) - textureHeight) / 10;
        if (Block(x, y, z) > 100)
        {
            textureIndex = ((BottomFace(x, y, z) % 1000) - textureHeight) / 10;
        }

        int xpos = SetTileIndex((int)tCeiling.x, (int)tCeiling.y);

        return new Vector2(xpos, 32 - textureIndex);
    }

    /// <summary>
    /// North and south take their tile straight from MapGeneration, with no digit split.
    /// </summary>
    Vector2 SetNorthSideTexture(int x, int y, int z)
    {
        return mapGen.GetNorthFace(x + chunkX, y + chunkY, z + chunkZ);        
    }

    Vector2 SetSouthSideTexture(int x, int y, int z)
    {
        return mapGen.GetSouthFace(x + chunkX, y + chunkY, z + chunkZ);
    }

    /// <summary>
    /// Same digit split as the floor: the ones digit goes to SetSideTexture as the height variant.
    /// </summary>
    Vector2 SetEastSideTexture(int x, int y, int z)
    {
        int textureHeight = EastFace(x, y, z) % 10;

        int textureIndex = ((EastFace(x, y, z) % 100) - textureHeight) / 10;
        if (EastFace(x, y, z) > 100) {
            textureIndex = ((EastFace(x, y, z) % 1000) - textureHeight) / 10;
        }
   
        return SetSideTexture(x, y, z, textureIndex, textureHeight);        
    }

    Vector2 SetWestSideTexture(int x, int y, int z)
    {
        int textureHeight = WestFace(x, y, z) % 10;

        int textureIndex = ((WestFace(x, y, z) % 100) - textureHeight) / 10;
        if (WestFace(x, y, z) > 100)
        {
            textureIndex = ((WestFace(x, y, z) % 1000) - textureHeight) / 10;
        }
      
        return SetSideTexture(x, y, z, textureIndex, textureHeight);
    }

    /// <summary>
    /// Picks the column by height variant: 0 tWallBot, 1 tWall, 2 tWallBot2, 3 tWallTop2, 4
    /// tWallTop, and any other value falls back to tWall.
    /// </summary>
    Vector2 SetSideTexture(int x, int y, int z, int textureIndex, int blockHeight)
    {

        if (blockHeight == 0)
        {
            int xpos = SetTileIndex((int)tWallBot.x, (int)tWallBot.y);
            return new Vector2(xpos, 32 - textureIndex);
        }

        if (blockHeight == 1)
        {
            int xpos = SetTileIndex((int)tWall.x, (int)tWall.y);
            return new Vector2(xpos, 32 - textureIndex);
        }

        if (blockHeight == 2)
        {
            int xpos = SetTileIndex((int)tWallBot2.x, (int)tWallBot2.y);
            return new Vector2(xpos, 32 - textureIndex);
        }

        if (blockHeight == 3)
        {
            int xpos = SetTileIndex((int)tWallTop2.x, (int)tWallTop2.y);
            return new Vector2(xpos, 32 - textureIndex);
        }

        if (blockHeight == 4)
        {
            int xpos = SetTileIndex((int)tWallTop.x, (int)tWallTop.y);
            return new Vector2(xpos, 32 - textureIndex);
        }

        int defXpos = SetTileIndex((int)tWall.x, (int)tWall.y);
        return new Vector2(defXpos, 32 - textureIndex);
    }

    /// <summary>
    /// With int arguments Random.Range excludes 100, so the result is 1 for 0–49 (50%), 2 for 50–89
    /// (40%) and 3 for 90–99 (10%).
    /// </summary>
    int GetRandomTileYPosOffset(){
        int rand = Random.Range(0, 100);
        int tileYPosOffset = 1;

        if(rand >= 50 && rand < 90){
            tileYPosOffset = 2;
        } else if (rand >= 90){
             tileYPosOffset = 3; 
        }

        return tileYPosOffset;
    }

    /// <summary>
    /// Rolls 0–99: below 90 keeps x, 90–96 gives x + y - 2, and 97–99 gives x + y - 1. For tWall
    /// (6, 6) that is column 6 90% of the time, 10 7% and 11 3%.
    /// </summary>
    int SetTileIndex(int x, int y)
    {
        int rand = Random.Range(0, 100);
        int xpos = x;

        if (rand >= 90)
            xpos = x + y - 2;

        if (rand >= 97)
            xpos = x + y - 1;

        return xpos;
    }

    /// <summary>
    /// Must follow the four vertices of one face: the triangles (0,1,2) and (0,2,3) are offset by
    /// faceCount * 4. With faceCount 5 the indices are 20, 21, 22, 20, 22, 23; the UVs are the
    /// tile's corners in the same vertex order.
    /// </summary>
    void Cube(Vector2 texturePos)
    {

        newTriangles.Add(faceCount * 4); //1
        newTriangles.Add(faceCount * 4 + 1); //2
        newTriangles.Add(faceCount * 4 + 2); //3
        newTriangles.Add(faceCount * 4);//1
        newTriangles.Add(faceCount * 4 + 2);//3
        newTriangles.Add(faceCount * 4 + 3);//4

        newUV.Add(new Vector2(tUnit * texturePos.x + tUnit, tUnit * texturePos.y));
        newUV.Add(new Vector2(tUnit * texturePos.x + tUnit, tUnit * texturePos.y + tUnit));
        newUV.Add(new Vector2(tUnit * texturePos.x, tUnit * texturePos.y + tUnit));
        newUV.Add(new Vector2(tUnit * texturePos.x, tUnit * texturePos.y));

        faceCount++; //add to facecount after adding a face
    }

    /// <summary>
    /// The ±1 neighbour checks reach one cell past each border, so border faces depend on cells
    /// that World holds outside this chunk.
    /// </summary>
    void GenerateMesh()
    {

        for (int x = 0; x < chunkSize; x++)
        {
            for (int y = 0; y < chunkSize; y++)
            {
                for (int z = 0; z < chunkSize; z++)
                {
                    // Faces go only from a non-1 cell toward a neighbour equal to 1, marking the
                    // boundary between the two kinds.
                    if (Block(x, y, z) != 1)
                    {

                        if (Block(x, y + 1, z) == 1)
                        {
                            CubeTop(x, y, z, Block(x, y, z));
                        }

                        if (Block(x, y - 1, z) == 1)
                        {
                            CubeBot(x, y, z, Block(x, y, z));
                        }

                        if (Block(x + 1, y, z) == 1)
                        {
                            CubeEast(x, y, z, Block(x, y, z));
                        }

                        if (Block(x - 1, y, z) == 1)
                        {
                            CubeWest(x, y, z, Block(x, y, z));
                        }

                        if (Block(x, y, z + 1) == 1)
                        {
                            CubeNorth(x, y, z, Block(x, y, z));
                        }

                        if (Block(x, y, z - 1) == 1)
                        {
                            CubeSouth(x, y, z, Block(x, y, z));
                        }


                    }
                }
            }
        }

        UpdateMesh();
    }

    /// <summary>
    /// Clearing first lets the new vertex array be smaller than the old triangle indices. Vertices
    /// are set before triangles so that every index is in range.
    /// </summary>
    void UpdateMesh()
    {

        mesh.Clear();

        mesh.vertices = newVertices.ToArray();
        mesh.uv = newUV.ToArray();
        mesh.triangles = newTriangles.ToArray();
        mesh.Optimize();
        mesh.RecalculateNormals();

        // Nulling and then reassigning the same mesh makes the collider take up the changed
        // geometry.
        col.sharedMesh = null;
        col.sharedMesh = mesh;


        // Resetting these lets the next GenerateMesh start again at vertex index 0.
        newVertices.Clear();
        newUV.Clear();
        newTriangles.Clear();

        faceCount = 0;
    }
}
