/*
 * Builds renderable geometry for one voxel cube from its neighbours in a dictionary keyed by
 * position. getMesh looks up the six adjacent positions. A missing neighbour always gets a face. A
 * present neighbour gets a face only through setVertsWithTransparency, when the neighbour is
 * see-through on the shared side and this cube is opaque on it. Every face routine appends two
 * triangles, four vertices and four UVs to the shared VoxelMeshData, calling getTriangles first so
 * its indices point at the vertices about to be added. The same opacity test, through checkCol,
 * decides whether the cube's centre is recorded as a collider. Subclasses can change opacity,
 * texture tile, mass and health by overriding the virtual members.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Cube {
	/// <summary>
	/// Reports whether the given side hides whatever lies behind it. The base cube is opaque on all
	/// six sides, and only a value outside the enum reaches the false default.
	/// </summary>
	public virtual bool isOpaque(Direction direction) {
		switch (direction){
            case Direction.xPos:
                return true;
            case Direction.xNeg:
                return true;
            case Direction.yPos:
                return true;
            case Direction.yNeg:
                return true;
            case Direction.zPos:
                return true;
            case Direction.zNeg:
                return true;
            default:
                return false;	
        }
	}
    
    /// <summary>
    /// Each lookup passes the side the neighbour shows toward this cube, so the neighbour at x + 1
    /// is asked about its xNeg side, and if that side is see-through the xPos face is emitted.
    /// Example: a lone cube at (0,0,0) finds no neighbours and appends six faces, 24 vertices, 36
    /// indices, 24 UVs and one collider at (0,0,0). Two base cubes side by side along x each skip
    /// the shared face and emit five.
    /// </summary>
    public virtual VoxelMeshData getMesh(VoxelMeshData vMD, PosStruct p, Dictionary<PosStruct, Cube> dict) {
        Cube c = null;
        // col turns true once any face is exposed, and after that checkCol is not evaluated again.
        // Because checkCol uses the same test as setVertsWithTransparency, a collider is added
        // exactly when at least one face was emitted.
        bool col = false;
        
        if(dict.TryGetValue(new PosStruct(p.x + 1, p.y, p.z), out c)){
            setVertsWithTransparency(vMD, p, Direction.xNeg, c);
            if(!col)
                col = checkCol(Direction.xNeg, c);
        } else {
            setVertsXPos(vMD, p);
            col = true;
        }


        if(dict.TryGetValue(new PosStruct(p.x - 1, p.y, p.z), out c)){
            setVertsWithTransparency(vMD, p, Direction.xPos, c);
            if(!col)
               col = checkCol(Direction.xPos, c);
        } else {
            setVertsXNeg(vMD, p);
            col = true;
        }


        if(dict.TryGetValue(new PosStruct(p.x, p.y + 1, p.z), out c)){
            setVertsWithTransparency(vMD, p, Direction.yNeg, c);
            if(!col)
                col = checkCol(Direction.yNeg, c);
        } else {
            setVertsYPos(vMD, p);
            col = true;
        }

            
        if(dict.TryGetValue(new PosStruct(p.x, p.y - 1, p.z), out c)){
            setVertsWithTransparency(vMD, p, Direction.yPos, c);
            if(!col)
                col = checkCol(Direction.yPos, c);
        } else {
            setVertsYNeg(vMD, p);
            col = true;
        }


        if(dict.TryGetValue(new PosStruct(p.x, p.y, p.z + 1), out c)){
            setVertsWithTransparency(vMD, p, Direction.zNeg, c);
            if(!col)
                col = checkCol(Direction.zNeg, c);
        } else {
            setVertsZPos(vMD, p);
            col = true;
        }


        if(dict.TryGetValue(new PosStruct(p.x, p.y, p.z - 1), out c)){
            setVertsWithTransparency(vMD, p, Direction.zPos, c);
            if(!col)
                col = checkCol(Direction.zPos, c);
        } else {
            setVertsZNeg(vMD, p);
            col = true;
        }

        if(col)
            vMD.colliders.Add(getCollider(p));

        return vMD;
    }
    
    /// <summary>
    /// Returns the eight corners of the unit cube centred on p. The index bits encode the offset (4
    /// for +x, 2 for +y, 1 for +z), so index 5 is (x+0.5, y-0.5, z+0.5).
    /// </summary>
    public virtual List<Vector3> getVertices(PosStruct p) {
        List<Vector3> vertices = new List<Vector3>();
        vertices.Add(new Vector3(p.x - 0.5f , p.y - 0.5f , p.z - 0.5f));
        vertices.Add(new Vector3(p.x - 0.5f , p.y - 0.5f , p.z + 0.5f));
        vertices.Add(new Vector3(p.x - 0.5f , p.y + 0.5f , p.z - 0.5f));
        vertices.Add(new Vector3(p.x - 0.5f , p.y + 0.5f , p.z + 0.5f));
        vertices.Add(new Vector3(p.x + 0.5f , p.y - 0.5f , p.z - 0.5f));
        vertices.Add(new Vector3(p.x + 0.5f , p.y - 0.5f , p.z + 0.5f));
        vertices.Add(new Vector3(p.x + 0.5f , p.y + 0.5f , p.z - 0.5f));
        vertices.Add(new Vector3(p.x + 0.5f , p.y + 0.5f , p.z + 0.5f));
        return vertices;
    }
    
    /// <summary>
    /// Must run before the face's four vertices are appended, because it uses the current vertex
    /// count as the base index. Example: with 8 vertices already present it adds 8,10,9 and
    /// 9,10,11, two triangles that split the quad along the edge between its second and third
    /// vertices.
    /// </summary>
    public virtual void getTriangles(VoxelMeshData vMD) {
        vMD.triangles.Add(vMD.verts.Count);
        vMD.triangles.Add(vMD.verts.Count + 2);
        vMD.triangles.Add(vMD.verts.Count + 1);
        vMD.triangles.Add(vMD.verts.Count + 1);
        vMD.triangles.Add(vMD.verts.Count + 2);
        vMD.triangles.Add(vMD.verts.Count + 3);
    }
    
    /// <summary>
    /// Same corner list and ordering as getVertices; get8Triangles indexes into this ordering.
    /// </summary>
    public virtual List<Vector3> get8Vertices(PosStruct p) {
        List<Vector3> vertices = new List<Vector3>();
        vertices.Add(new Vector3(p.x - 0.5f , p.y - 0.5f , p.z - 0.5f));
        vertices.Add(new Vector3(p.x - 0.5f , p.y - 0.5f , p.z + 0.5f));
        vertices.Add(new Vector3(p.x - 0.5f , p.y + 0.5f , p.z - 0.5f));
        vertices.Add(new Vector3(p.x - 0.5f , p.y + 0.5f , p.z + 0.5f));
        vertices.Add(new Vector3(p.x + 0.5f , p.y - 0.5f , p.z - 0.5f));
        vertices.Add(new Vector3(p.x + 0.5f , p.y - 0.5f , p.z + 0.5f));
        vertices.Add(new Vector3(p.x + 0.5f , p.y + 0.5f , p.z - 0.5f));
        vertices.Add(new Vector3(p.x + 0.5f , p.y + 0.5f , p.z + 0.5f));
        return vertices;
    }
    
    /// <summary>
    /// Produces 36 indices, twelve triangles over the corners from get8Vertices, each offset by the
    /// current vertex count. It only returns the list, so the caller has to add it and then append
    /// the eight corners for the indices to line up.
    /// </summary>
    public virtual List<int> get8Triangles(VoxelMeshData vMD) {
        List<int> triangles = new List<int>();
        int[] array = {
                   1, 2, 0, 1, 3, 2,
                   5, 0, 4, 5, 1, 0,
                   7, 4, 6, 7, 5, 4,
                   3, 6, 2, 3, 7, 6,
                   5, 3, 1, 5, 7, 3,
                   0, 2, 4, 6, 4, 2 
        };
        
        foreach(int i in array) {
            triangles.Add(i + vMD.verts.Count);
        }
        
        return triangles;
    }

    /// <summary>
    /// Like setVertsWithTransparency, but it tests only the neighbour's side, so a face is emitted
    /// even when this cube is itself see-through on that side.
    /// </summary>
    public virtual void setVerts(VoxelMeshData vMD, PosStruct p, Direction d, Cube cube) {
        switch (d){
            case Direction.xPos:
                if(!cube.isOpaque(d))
                    setVertsXNeg(vMD, p);
            break;
            case Direction.xNeg:
                if(!cube.isOpaque(d))
                    setVertsXPos(vMD, p);
            break;
            case Direction.yPos:
                if(!cube.isOpaque(d))
                    setVertsYNeg(vMD, p);
            break;
            case Direction.yNeg:
                if(!cube.isOpaque(d))
                    setVertsYPos(vMD, p);
            break;                                    
            case Direction.zPos:
                if(!cube.isOpaque(d))
                    setVertsZNeg(vMD, p);
            break;
            case Direction.zNeg:
                if(!cube.isOpaque(d))
                    setVertsZPos(vMD, p);
            break;                                            
      }
    }
    
    /// <summary>
    /// d is the neighbour's side facing this cube, and the face drawn is this cube's face toward
    /// the neighbour. It is drawn only when the neighbour is see-through there and this cube is
    /// opaque on that face, so two see-through sides meeting produce no face.
    /// </summary>
    public virtual void setVertsWithTransparency(VoxelMeshData vMD, PosStruct p, Direction d, Cube cube) {
        switch (d){
            case Direction.xPos:
                if(!cube.isOpaque(d) && isOpaque(Direction.xNeg))
                    setVertsXNeg(vMD, p);
            break;
            case Direction.xNeg:
                if(!cube.isOpaque(d) && isOpaque(Direction.xPos))
                    setVertsXPos(vMD, p);
            break;
            case Direction.yPos:
                if(!cube.isOpaque(d) && isOpaque(Direction.yNeg))
                    setVertsYNeg(vMD, p);
            break;
            case Direction.yNeg:
                if(!cube.isOpaque(d) && isOpaque(Direction.yPos))
                    setVertsYPos(vMD, p);
            break;                                    
            case Direction.zPos:
                if(!cube.isOpaque(d) && isOpaque(Direction.zNeg))
                    setVertsZNeg(vMD, p);
            break;
            case Direction.zNeg:
                if(!cube.isOpaque(d) && isOpaque(Direction.zPos))
                    setVertsZPos(vMD, p);
            break;                                            
      }
    }
    
    /// <summary>
    /// Adds the face in the plane x + 0.5. UVs returns one texture corner per vertex in append
    /// order, which keeps the uv and verts lists the same length.
    /// </summary>
    public virtual void setVertsXPos(VoxelMeshData vMD, PosStruct p) {
        getTriangles(vMD);
        vMD.verts.Add(new Vector3(p.x + 0.5f , p.y - 0.5f , p.z - 0.5f));
        vMD.verts.Add(new Vector3(p.x + 0.5f , p.y - 0.5f , p.z + 0.5f));
        vMD.verts.Add(new Vector3(p.x + 0.5f , p.y + 0.5f , p.z - 0.5f));
        vMD.verts.Add(new Vector3(p.x + 0.5f , p.y + 0.5f , p.z + 0.5f));

        vMD.uv.AddRange(UVs(Direction.xPos));     
    }   
    public virtual void setVertsXNeg(VoxelMeshData vMD, PosStruct p) {
        getTriangles(vMD);
        vMD.verts.Add(new Vector3(p.x - 0.5f , p.y + 0.5f , p.z + 0.5f));
        vMD.verts.Add(new Vector3(p.x - 0.5f , p.y - 0.5f , p.z + 0.5f));
        vMD.verts.Add(new Vector3(p.x - 0.5f , p.y + 0.5f , p.z - 0.5f));
        vMD.verts.Add(new Vector3(p.x - 0.5f , p.y - 0.5f , p.z - 0.5f));       

        vMD.uv.AddRange(UVs(Direction.xNeg));
    }
    /// <summary>
    /// Same pattern for the plane y + 0.5. Every face routine follows this order: triangles first,
    /// then vertices, then UVs.
    /// </summary>
    public virtual void setVertsYPos(VoxelMeshData vMD, PosStruct p) {
        getTriangles(vMD);
        vMD.verts.Add(new Vector3(p.x + 0.5f , p.y + 0.5f , p.z + 0.5f));
        vMD.verts.Add(new Vector3(p.x - 0.5f , p.y + 0.5f , p.z + 0.5f));
        vMD.verts.Add(new Vector3(p.x + 0.5f , p.y + 0.5f , p.z - 0.5f));
        vMD.verts.Add(new Vector3(p.x - 0.5f , p.y + 0.5f , p.z - 0.5f)); 

        vMD.uv.AddRange(UVs(Direction.yPos));                
    }
    public virtual void setVertsYNeg(VoxelMeshData vMD, PosStruct p) {
        getTriangles(vMD);
        vMD.verts.Add(new Vector3(p.x - 0.5f , p.y - 0.5f , p.z - 0.5f));
        vMD.verts.Add(new Vector3(p.x - 0.5f , p.y - 0.5f , p.z + 0.5f));
        vMD.verts.Add(new Vector3(p.x + 0.5f , p.y - 0.5f , p.z - 0.5f));
        vMD.verts.Add(new Vector3(p.x + 0.5f , p.y - 0.5f , p.z + 0.5f));
        
        vMD.uv.AddRange(UVs(Direction.yNeg));        
    }
    public virtual void setVertsZPos(VoxelMeshData vMD, PosStruct p) {
        getTriangles(vMD);
        vMD.verts.Add(new Vector3(p.x - 0.5f , p.y - 0.5f , p.z + 0.5f));
        vMD.verts.Add(new Vector3(p.x - 0.5f , p.y + 0.5f , p.z + 0.5f));
        vMD.verts.Add(new Vector3(p.x + 0.5f , p.y - 0.5f , p.z + 0.5f));
        vMD.verts.Add(new Vector3(p.x + 0.5f , p.y + 0.5f , p.z + 0.5f));

        vMD.uv.AddRange(UVs(Direction.zPos));        
    }
    public virtual void setVertsZNeg(VoxelMeshData vMD, PosStruct p) {
        getTriangles(vMD);
        vMD.verts.Add(new Vector3(p.x + 0.5f , p.y + 0.5f , p.z - 0.5f));
        vMD.verts.Add(new Vector3(p.x - 0.5f , p.y + 0.5f , p.z - 0.5f));
        vMD.verts.Add(new Vector3(p.x + 0.5f , p.y - 0.5f , p.z - 0.5f));
        vMD.verts.Add(new Vector3(p.x - 0.5f , p.y - 0.5f , p.z - 0.5f));

        vMD.uv.AddRange(UVs(Direction.zNeg));        
    }
    
    /// <summary>
    /// Integer column and row of a texture tile, read by UVs.
    /// </summary>
    public struct TilePos{
   	    public int x;
   	    public int y;  	
    }
    
    /// <summary>
    /// Six axis sides. Pos faces the increasing coordinate and Neg the decreasing one, matching the
    /// face planes at +0.5 and -0.5.
    /// </summary>
    public enum Direction {
         xPos,
         xNeg,
         yPos,
         yNeg,
         zPos,
         zNeg
    }    
    
    /// <summary>
    /// The base cube uses tile (0,0) for every side; overrides can choose a tile per side.
    /// </summary>
    public virtual TilePos TexturePosition(Direction direction){
         TilePos tilePos = new TilePos {
         	x = 0,
         	y = 0
         };
         
         return tilePos;     
    }
    
    /// <summary>
    /// Corners are in tile units, not normalised to 0..1. Tile (0,0) gives (1,0), (1,1), (0,1),
    /// (0,0), and tile (2,1) gives (3,1), (3,2), (2,2), (2,1).
    /// </summary>
    public virtual Vector2[] UVs(Direction direction){
         Vector2[] UVs = new Vector2[4];
         TilePos tilePos = TexturePosition(direction);
         
         UVs[0] = new Vector2(tilePos.x + 1, tilePos.y);
         UVs[1] = new Vector2(tilePos.x + 1, tilePos.y + 1);
         UVs[2] = new Vector2(tilePos.x, tilePos.y + 1);
         UVs[3] = new Vector2(tilePos.x, tilePos.y);        
         
         return UVs;
    }
    
    public virtual int getHealth(){
        return 1;
    }
    
    /// <summary>
    /// Constant per-cube values; Ship sums getMass over all its cubes to get the rigidbody mass.
    /// </summary>
    public virtual float getMass(){
        return 1f;
    }

    /// <summary>
    /// The collider entry is just the cube's centre, on the same integer grid as the vertices.
    /// </summary>
    public virtual Vector3 getCollider(PosStruct p) {
        Vector3 collider = new Vector3(p.x, p.y, p.z);
        return collider;
    }

    /// <summary>
    /// Returns true if, on any axis, the other cube is see-through on one side while this cube is
    /// opaque on the opposite side. Positions play no part, so it only compares the two cubes'
    /// opacity patterns.
    /// </summary>
    public virtual bool checkCollider(Cube cube) {
        if(!cube.isOpaque(Cube.Direction.xPos) && isOpaque(Cube.Direction.xNeg))
                return true;
        else if(!cube.isOpaque(Cube.Direction.xNeg) && isOpaque(Cube.Direction.xPos))
                return true;
        else if(!cube.isOpaque(Cube.Direction.yPos) && isOpaque(Cube.Direction.yNeg))
                return true;
        else if(!cube.isOpaque(Cube.Direction.yNeg) && isOpaque(Cube.Direction.yPos))
                return true;
        else if(!cube.isOpaque(Cube.Direction.zPos) && isOpaque(Cube.Direction.zNeg))
                return true;
        else if(!cube.isOpaque(Cube.Direction.zNeg) && isOpaque(Cube.Direction.zPos))
                return true; 
        else
            return false;
    }

    /// <summary>
    /// Same condition as setVertsWithTransparency for one neighbour: d is the neighbour's side, and
    /// this cube is tested on the opposite side.
    /// </summary>
    public virtual bool checkCol(Direction d, Cube cube) {
        switch (d){
            case Direction.xPos:
                return (!cube.isOpaque(d) && isOpaque(Direction.xNeg)) ? true : false;
            case Direction.xNeg:
                return (!cube.isOpaque(d) && isOpaque(Direction.xPos)) ? true : false;
            case Direction.yPos:
                return (!cube.isOpaque(d) && isOpaque(Direction.yNeg)) ? true : false;
            case Direction.yNeg:
                return (!cube.isOpaque(d) && isOpaque(Direction.yPos)) ? true : false;
            case Direction.zPos:
                return (!cube.isOpaque(d) && isOpaque(Direction.zNeg)) ? true : false;
            case Direction.zNeg:
                return (!cube.isOpaque(d) && isOpaque(Direction.zPos)) ? true : false;
            default:
                return false;
        }
    }
}
