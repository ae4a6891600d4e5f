using System.Collections.Generic;
using UnityEngine;
using System;

//-----------------------------------------------------------------------------------------------
public class TerrainLoader : MonoBehaviour {

    public UnitMapper uM;
    private List<GameObject> thisLand = new List<GameObject>();
    private List<TerrainSection> terrain = new List<TerrainSection>();
    private List<PosStruct> world = new List<PosStruct>();
    private List<PosStruct> toLoad = new List<PosStruct>();
    public List<PointForce> things = new List<PointForce>();


    public int xSize = 128, zSize = 128, ySize = 64;
    public int xRes = 16, yRes = 16, zRes = 16;
    public int loadDist = 8;
    /// <summary>
    /// Static, so every TerrainLoader shares one offset table and the last loadWorld call wins.
    /// </summary>
    private static PosStruct[] positions; //grid for loading worldof sections centered at 0,0
    public int xDeviation = 8, zDeviation = 8;
    public int counter = 0;
    public int increment = 1;
    public int offset = 100000;
    public float timer, timerWater, timerDelete;

    //Start function
    public void Start() {
        timer = 0;
        timerDelete = 0;
        uM = FindObjectOfType<UnitMapper>();
        // Needs a UnitMapper in the scene; FindObjectOfType returns null otherwise.
        foreach(PointForce t in uM.Floaters()) {
            things.Add(t);
        }


        loadWorld();

        loadTerrain();
    }
    public void Update() {

        //Delta Time Slowdown	
        timer += Time.deltaTime * Time.timeScale;
        timerDelete += Time.deltaTime * Time.timeScale;
        //perlin noise meshing for water
        foreach (TerrainSection thisT in terrain) {
            if (thisT.mf != null) {
                // With timeScale at zero the waves freeze. counter also stops, because the timers
                // add nothing.
                if (Time.timeScale != 0) {
                    // mesh.vertices returns a copy, so the animated array must be assigned back.
                    thisT.mf.mesh.vertices = WaterWaves.animateWavesPerlin(thisT.mf.mesh.vertices, thisT.pos, xSize, zSize, ySize, xDeviation, zDeviation, thisT.offset, counter);
                }
            }
        }
        foreach (PointForce t in things) {
            if(t!=null)
                t.step(xSize, zSize, ySize, xDeviation, zDeviation, offset, counter);
        }

        // Runs every 15 seconds of scaled time. With defaults the cutoff is 8*128 + 8*64 = 1536
        // units.
        if (timerDelete >= 15) {
            // Collected first because destroyTerrain removes from terrain, and changing a list
            // inside its own foreach throws.
            List<TerrainSection> deleteCandidates = new List<TerrainSection>();
            foreach (TerrainSection t in terrain) {
                if (((new Vector3(t.pos.x, t.pos.y, t.pos.z) - this.transform.position).magnitude) >= (loadDist * xSize) + (loadDist * ySize)) {
                    deleteCandidates.Add(t);
                }
            }
            foreach (TerrainSection t in deleteCandidates) {
                destroyTerrain(t);
            }
            timerDelete = 0;
        }
        // Called every frame, but it only queues tiles while nothing is pending.
        loadTerrain();

        //ANIMTION TIMER
        timerWater += Time.deltaTime * Time.timeScale;
        // counter steps at most once per frame, so below 100 fps the wave speed follows the frame
        // rate.
        if (timerWater >= 0.01) {
            counter += increment;
            timerWater = 0;
        }
        addFloaters();
    }
    /// <summary>
    /// Builds tile offsets inside a disc of radius loadDist, sorted by squared distance so tiles
    /// load from the centre outward. Each new offset goes before the first entry at equal or
    /// greater distance.
    /// </summary>
    public void loadWorld() {       //GENERATES A STRUCT THAT HLPS GENERATE TERRAIN SMARTLY FROM THE CENTER OUT
        //CREATE A TEMP ARRAY LIST
        List<PosStruct> tempList = new List<PosStruct>();
        for (int i = -loadDist; i <= loadDist; i++) {
            for (int j = -loadDist; j <= loadDist; j++) {
                //IF WITHIN THE RADIUS, I.E. EUCLIDEAN DISTANCE
                if (((i * i) + (j * j)) <= (loadDist * loadDist)) {

                    //LOOP INSIDE EXISTING, CHECKING FOR CLOSEST EUCLIDEAN
                    bool b = false;
                    int index = 0;
                    foreach (PosStruct p in tempList) {
                        //IF THIS COORDINATE IS CLOSER THAN THE ONE BEING COMPARED(THIS ONE WILL BE INSERTED BEFORE THE ONE IT IS COMPARED TO
                        if (((i * i) + (j * j)) <= (p.x * p.x) + (p.z * p.z) && !b) {
                            
                            b = true;
                        }
                        //IF THIS COORDINATE HAS NOT YET BEEN FOUND CLOSER, MOVE ON TO THE NEXT TO COMPARE
                        if (!b)
                            index++;
                    }
                    tempList.Insert(index, new PosStruct(i, 0, j));
                }
            }
        }
        positions = tempList.ToArray();
    }

    //LOAD TERRAIN FUNCTION circular
    public void loadTerrain() {

        // Floor snaps to the tile grid on both sides of zero, e.g. x = -10 with xSize 128 gives
        // -128.
        PosStruct convPos = new PosStruct(Mathf.FloorToInt(this.transform.position.x / xSize) * xSize,
            0, Mathf.FloorToInt(this.transform.position.z / zSize) * zSize);

        // buildTerrain finishes synchronously and renderTerrain removes each entry, so toLoad is
        // empty again after every pass.
        if (toLoad.Count == 0) {
            for (int i = 0; i < positions.Length; i++) {                                               //INSTEAD OF SCANNING THE BUILT WORLD CELLS FOR CLOSEST, THIS PRESCANS THE CLOSEST AND FURTHEST PATTERNS
                PosStruct loadStruct = new PosStruct(positions[i].x * xSize + convPos.x, 0, positions[i].z * zSize + convPos.z);

                // world holds the origin of every built tile. Contains compares PosStruct field by
                // field and scans linearly.
                if (!world.Contains(loadStruct)) {
                    if (!toLoad.Contains(loadStruct)) {
                        toLoad.Add(loadStruct);
                        world.Add(loadStruct);
                        GameObject newNature = new GameObject();
                        thisLand.Add(newNature);
                        newNature.transform.position = new Vector3(loadStruct.x, loadStruct.y, loadStruct.z);
                        newNature.AddComponent<MeshFilter>();
                        newNature.AddComponent<MeshRenderer>();

                        buildTerrain(newNature.AddComponent<TerrainSection>(), loadStruct);
                    }
                }
            }
        }
    }
    public void renderTerrain(TerrainSection t, PosStruct pos) {
        toLoad.Remove(pos);
        t.built = true;

    }
    public void buildTerrain(TerrainSection t, PosStruct pos) {
        t.pos = pos;
        terrain.Add(t);

        t.setDimensions(xSize, ySize, zSize, xRes, yRes, zRes, xDeviation, zDeviation, offset);
        t.setMeshData();

        t.renderMesh();

        renderTerrain(t, pos);
    }
    public void destroyTerrain(TerrainSection o) {
        // Only built tiles are taken out of the lists.
        if (o.built) {
            world.Remove(o.pos);
            thisLand.Remove(o.gameObject);
            terrain.Remove(o);
            Destroy(o.gameObject);
        }
        Resources.UnloadUnusedAssets();
    }

    public bool isUnder(Vector3 pos) {
        // True when the wave height at pos lies more than 2 units below pos.y. It uses this
        // loader's offset and counter.
        return (((Mathf.PerlinNoise(((pos.x + counter) / (xSize)) + offset, ((pos.z + counter) / (zSize)) + offset) * ySize)
            < (pos.y - 2)) ?
            true : false);
    }
    public void addFloaters() {
        foreach (PointForce t in uM.Floaters()) {
            if (!things.Contains(t))
                things.Add(t);
        }
    }
}
//-----------------------------------------------------------------------------------------------
public class TerrainSection : MonoBehaviour {
	// Internal Variables
	public int xSize, ySize, zSize;
	public int xRes, yRes, zRes;
    public int xDeviation, zDeviation;

	public PosStruct pos;
	public MeshFilter mf;
	public MeshRenderer mr;
	public bool built = false;

	public List<Vector3> vertices = new List<Vector3>();
	private List<int> triangles = new List<int>();

    private List<Vector4> tangents = new List<Vector4>();
    
    private List<Vector2> uv = new List<Vector2>();

	public int counter = 0;
	public int offset = 100000;

    // Material
    private float red = 0.2f;
	private float blue = .95f;
	private float green = 0.3f;
	private float cVar = .05f;
	private float sV = 0.1f;

	//SET THE DIMENSIONAL VARIABLES BY USING THE SYSTEM
	public void setDimensions( int x = 64, int y = 64, int z = 64, int xR = 1, int yR = 1, int zR = 1, int xD = 1, int zD = 1, int oS = 100000) {

		xSize = x;
		ySize = y;
		zSize = z;
		xRes = xR;
		yRes = yR;
		zRes = zR;
        xDeviation = xD;
        zDeviation = zD;
		offset = oS;
	}

	//setting the mesh data for stability
	public virtual void setMeshData() {
        
        //Vertices calculated knowing that xSize x dim and zSize dim, xdeviation sets the height map on the x axis, alternated for z
        for (int i = 0; i <= xSize; i = i + xDeviation) {
            int j = 0;
            while (j <= zSize) {
                // Vertices are stored column by column along x, so vertex (column, row) sits at
                // column * (zSize/zDeviation + 1) + row. Heights include the tile origin so
                // neighbouring edges line up.
                vertices.Add(new Vector3(i+ 0f, //x
                    (Mathf.PerlinNoise(((float)pos.x + i) / xSize + offset, ((float)pos.z + j) / zSize + offset) * ySize), //y
                    (j + 0f))); //z
                tangents.Add(new Vector4(1, 0, 0, -1));

                uv.Add(new Vector2(((float)i) / xSize, ((float)j) / zSize));

                //meatier focusing conditional
                j = j + zDeviation;
            }
        }
        //Terrain formation akin to vertices, dependent on devation determining count of vertices in height map
        for (int i = 0,k=0; i < xSize; i = i + xDeviation,k++) {
            int j = 0;
            while (j < zSize) {
                //the vertices clockwise from upper left
                triangles.Add(k + 1);
                // zSize/zDeviation + 1 is the column stride, so this index is the same row in the
                // next column.
                triangles.Add(k + zSize/zDeviation + 1);
                triangles.Add(k + 0);
                triangles.Add(k + zSize/zDeviation + 2);
                triangles.Add(k + zSize/zDeviation + 1);
                triangles.Add(k + 1);

                //meatier focusing conditional
                j = j + zDeviation;
                // Together with the outer k++, each column advances k by one full stride, which
                // skips the column's last vertex. Sizes must divide evenly by the deviations.
                k += 1;
            }
        }
	}
    //rendering the mesh
    public void renderMesh() { 
		mf = this.gameObject.GetComponent<MeshFilter>();
		mr = this.gameObject.GetComponent<MeshRenderer>();

		// Clearing first keeps the new vertex array from being checked against an old triangle
		// list.
		mf.mesh.Clear();
		mf.mesh.vertices = vertices.ToArray();
        mf.mesh.triangles = triangles.ToArray();
        mf.mesh.uv = uv.ToArray();
        mf.mesh.RecalculateNormals();
        // Tangents need one entry per vertex; 17 by 17 = 289 with defaults.
        mf.mesh.tangents = tangents.ToArray();
        
        //Colouring and displaying the meshes
        Texture2D tex = DefaultTextures.getTexture(xRes, zRes, red, green, blue,0.5f,cVar,sV);
        // Each tile creates its own Material and Texture2D.
        Material newMat = new Material(Shader.Find("Standard"));
        mr.material = newMat;
        tex.filterMode = FilterMode.Trilinear;
        tex.wrapMode = TextureWrapMode.Clamp;
        tex.Apply();
        mr.material.mainTexture = tex;
	}
    //getting the collider for collision
	public void setMeshCollider() {
		if (this.gameObject.GetComponent<MeshCollider>() != null) {
			MeshCollider thisCollider = this.gameObject.GetComponent<MeshCollider>();
			thisCollider.sharedMesh.Clear();
			thisCollider.sharedMesh = mf.mesh;
		}
	}
    public void destroy() {
        
    }
}
