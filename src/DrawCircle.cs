/*
 * Turns a score into the radius, scale and polygon mesh of a flat round body. SetScore stores the
 * score, converts it with Score2Radius and passes it to SetRadius. SetRadius scales the transform,
 * either at once or through the setRadius coroutine, pushes z back by the radius, and picks a
 * builder from curDrawType. Each builder makes a triangle fan from DrawData directions, caches the
 * geometry per side count in static dictionaries shared by every instance, and swaps in a new
 * mesh. SetIconID picks the material, and OnDisable clears the state so a re-enabled object
 * redraws from scratch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DrawCircle : MonoBehaviour
{
    /// <summary>
    /// Normal always draws a six-sided fan at radius 0.3, Protect draws a toothed rim, and Player
    /// and NormalMove take their side count from GetDrawPlayerSide.
    /// </summary>
    public enum DrawType
    {
        Player = 1,
        Normal = 2,
        Protect = 3,
        NormalMove = 4,
    }

    MeshFilter meshFilter;
    public MeshRenderer meshRenderer;
    Mesh mesh;

    public DrawType curDrawType = DrawType.Normal;

    /// <summary>
    /// Side count last drawn; every builder refuses a request equal to it, which is why OnDisable
    /// sets it back to 0. DrawProtect stores its count before multiplying it by four.
    /// </summary>
    public int CurSide;
    public float Radius = 0;
    public float SqrRadius = 0;
	/// <summary>
	/// The setter also overwrites curScore and derives the eat thresholds, e.g. a score of 100
	/// gives EatScore 130 and EatProtectScore 115.
	/// </summary>
	public float Score
    {
        get
        {
            return mScore;
        }
        set
        {
            curScore = value;
            mScore = value;
            EatScore = value * 1.3f;
            EatProtectScore = value * 1.15f;
        }
    }

	public float EatScore{ get; private set; }
	public float EatProtectScore{ get; private set; }

    public int IconID = 0;
    public int FoodIconID = 0;

    public float curScore = 0;
    private float mScore = 0;

    public float Color;
    private Transform selfTF;

    /// <summary>
    /// Set by the first Awake of any instance and used as the shared fallback when no icon applies.
    /// </summary>
    static Material Oldmaterial = null;
    /// <summary>
    /// One cache holds both key forms, the icon id as a string and a shop icon name, so each
    /// material is loaded only once per key.
    /// </summary>
    static Dictionary<string, Material> MatDic = new Dictionary<string, Material>();
    static Dictionary<string, Shader> ShaderDic = new Dictionary<string, Shader>();
    /// <summary>
    /// Rim geometry keyed by side count; DrawFood and DrawIcon both fill it because their vertex
    /// layout is identical.
    /// </summary>
    public static Dictionary<int, MeshInfo> MeshDic = new Dictionary<int, MeshInfo>();
    static Dictionary<int, MeshInfo> MeshLineDic = new Dictionary<int, MeshInfo>();
    static Dictionary<int, MeshInfo> MeshProtectDic = new Dictionary<int, MeshInfo>();

    public Action<int> DrawEvent;

    public ControlBase target;

    void Awake()
    {
        selfTF = transform;
        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();
        // Reading MeshFilter.mesh gives this object its own mesh instance, which the builders
        // later destroy and replace.
        mesh = meshFilter.mesh;
        if (Oldmaterial == null)
        {
            Oldmaterial = meshRenderer.sharedMaterial;
        }
    }

    void OnDisable()
    {
        FoodIconID = 0;
        IconID = 0;

        Color = 0;
        CurSide = 0;
        setUV = false;
        Radius = 0;
        // Goes through the Score setter, so curScore and both eat thresholds are reset too.
        Score = 0;

        meshRenderer.sharedMaterial = Oldmaterial;
    }

    void Start()
    {
        pos = transform.position;
        // Bigger bodies get a more negative z, e.g. radius 2 gives z -20.
        pos.z = -Radius * 10;
        transform.position = pos;
    }

    /// <summary>
    /// IconID takes priority over FoodIconID; with neither above zero, the default material comes
    /// back.
    /// </summary>
    public void SetIconID(int id,int foodid = 0)
    {
        IconID = id;
        FoodIconID = foodid;

        if (IconID > 0)
        {
			if (!MatDic.ContainsKey (IconID.ToString ())) 
			{
				// Material resources for player icons are named "M" followed by the id.
				MatDic.Add(IconID.ToString(), ResManager.GetResouse<Material>("M" + IconID.ToString()));
			}
			meshRenderer.sharedMaterial = MatDic[IconID.ToString()];	
        }
        else if (FoodIconID > 0)
        {
            // For food, the shop equip's Icon string serves as both the cache key and the resource
            // name.
            if (!MatDic.ContainsKey(Config.ConfigObj.ShopConfig.getEquip(FoodIconID).Icon))
            {
                MatDic.Add(Config.ConfigObj.ShopConfig.getEquip(FoodIconID).Icon, ResManager.GetResouse<Material>(Config.ConfigObj.ShopConfig.getEquip(FoodIconID).Icon));
            }
            meshRenderer.sharedMaterial = MatDic[Config.ConfigObj.ShopConfig.getEquip(FoodIconID).Icon];
        }
        else
        {
            meshRenderer.sharedMaterial = Oldmaterial;
        }
    }

    public void SoftUpdate()
    {
        if (target == null)
        {
            return;
        }

        Mesh tMesh = meshFilter.mesh;
        Vector3[] tempVertices = tMesh.vertices;
        for (i = 0; i < tempVertices.Length - 1; i++)
        {
        }
        tMesh.vertices = tempVertices;
        meshFilter.mesh = tMesh;
    }

    int i;
    Vector3[] curVertices;
    Vector2[] uv;
    bool setUV = false;
    int[] triangles;
    bool isDrawing = false;
    /// <summary>
    /// Builds a fan: rim vertices 0..side-1 plus a centre at index side, with triangle i joining
    /// rim i, the next rim vertex and the centre. For side 6, triangle 5 is (5, 0, 6). UV x follows
    /// the vertex height around 0.4 and UV y is Color, so the texture is sampled along one row
    /// picked by Color.
    /// </summary>
    bool DrawFood(int side)
    {
        // Returns false and leaves the mesh alone when nothing would change or a build is already
        // running.
        if (side == CurSide || isDrawing)
        {
            return false;
        }
        CurSide = side;
        isDrawing = true;
        // setUV stays true after the first cached build until the object is disabled, so later
        // calls reuse the existing uv array and the Color captured at that time.
        if (!setUV)
        {
            uv = new Vector2[side + 1];
            uv[side] = new Vector2(0.4f, Color);
        }
        // On a cache hit, the UVs are filled only once per enable cycle.
        if (MeshDic.ContainsKey(side))
        {
            if (!setUV)
            {
                triangles = MeshDic[side].Triangles;
                curVertices = MeshDic[side].Vertices;
                for (i = 0; i < side; i++)
                {
                    uv[i] = new Vector2(curVertices[i].y / 3 + uv[side].x, Color);
                }
                setUV = true;
            }
        }
        else
        {
            // Cache miss: build the geometry and store it for later instances.
            triangles = new int[side * 3];
            curVertices = new Vector3[side + 1];
            curVertices[side] = Vector3.zero;
            for (i = 0; i < side; i++)
            {
                curVertices[i] = DrawData.GetDrawVector(i, side);
                uv[i] = new Vector2(curVertices[i].y / 3 + uv[side].x, Color);
                triangles[i * 3] = i;
                // The modulo closes the fan, so the last triangle wraps back to rim vertex 0.
                triangles[i * 3 + 1] = (i + 1) % side;
                triangles[i * 3 + 2] = side;
            }
            lock (MeshDic)
            {
                MeshDic.Add(side, new MeshInfo(curVertices, triangles));
            }
        }
        // The previous instance is destroyed before a fresh mesh replaces it, so the swapped-out
        // meshes do not pile up.
        GameObject.Destroy(mesh);
        mesh = null;
        mesh = new Mesh();
        mesh.vertices = curVertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        meshFilter.mesh = mesh;

        isDrawing = false;
        return true;
    }

    /// <summary>
    /// Same fan as DrawFood, but the UVs map the unit disc planarly: x*0.5+0.5 takes -1..1 to 0..1,
    /// so the icon texture fills the circle with its centre at (0.5, 0.5). The UVs are rebuilt on
    /// every call, and only this builder recalculates normals.
    /// </summary>
    bool DrawIcon(int side)
    {
        if (side == CurSide || isDrawing)
        {
            return false;
        }
        CurSide = side;
        isDrawing = true;
        uv = new Vector2[side + 1];
        uv[side] = new Vector2(0.5f, 0.5f);
        if (MeshDic.ContainsKey(side))
        {
            triangles = MeshDic[side].Triangles;
            curVertices = MeshDic[side].Vertices;
            for (i = 0; i < side; i++)
            {
                uv[i] = new Vector2(curVertices[i].x * 0.5f + 0.5f, curVertices[i].y * 0.5f + 0.5f);
            }
        }
        else
        {
            triangles = new int[side * 3];
            curVertices = new Vector3[side + 1];
            curVertices[side] = Vector3.zero;
            for (i = 0; i < side; i++)
            {
                curVertices[i] = DrawData.GetDrawVector(i, side);
                uv[i] = new Vector2(curVertices[i].x * 0.5f + 0.5f, curVertices[i].y * 0.5f + 0.5f);
                triangles[i * 3] = i;
                triangles[i * 3 + 1] = (i + 1) % side;
                triangles[i * 3 + 2] = side;
            }
            lock (MeshDic)
            {
                MeshDic.Add(side, new MeshInfo(curVertices, triangles));
            }
        }
        GameObject.Destroy(mesh);
        mesh = null;
        mesh = new Mesh();
        mesh.vertices = curVertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        meshFilter.mesh = mesh;

        isDrawing = false;
        return true;
    }
    
    /// <summary>
    /// Three rings share a centre at index 3*side. Ring 0 is the filled fan, ring 1 duplicates the
    /// rim with a flat UV, and ring 2 is the rim scaled by 1+0.07/Radius. Two triangles per segment
    /// join rings 1 and 2 into an outline. Because the transform is scaled by the radius, the
    /// outline is about 0.07 world units wide at any size; for radius 2 the outer factor is 1.035.
    /// </summary>
    bool DrawNoIcon(int side)
    {
        if (side == CurSide || isDrawing)
        {
            return false;
        }
        CurSide = side;
        isDrawing = true;
        uv = new Vector2[side*3+1];
        uv[side * 3] = new Vector2(0.7f, Color);
        if (MeshLineDic.ContainsKey(side))
        {
            triangles = MeshLineDic[side].Triangles;
            curVertices = MeshLineDic[side].Vertices;
            for (i = 0; i < side; i++)
            {
                // UV y drops slightly with height, which gives the fill a vertical gradient.
                uv[i] = new Vector2(curVertices[i].y / 4f + uv[side * 3].x, Color-curVertices[i].y/50);
                uv[i + side] = new Vector2(0.3f, Color);
                uv[i + side * 2] = new Vector2(0.3f, Color);
            }
        }
        else
        {
            // Nine indices per segment: one fan triangle and two outline triangles.
            triangles = new int[side * 3 * 3];
            curVertices = new Vector3[side*3+1];
            curVertices[side*3] = Vector3.zero;
            for (i = 0; i < side; i++)
            {
                curVertices[i] = DrawData.GetDrawVector(i,side);
                curVertices[i + side] = curVertices[i];
                curVertices[i + side * 2] = curVertices[i]*(1+0.07f/Radius);
                uv[i] = new Vector2(curVertices[i].y/4f+ uv[side * 3].x, Color - curVertices[i].y / 50);
                uv[i + side] = new Vector2(0.3f, Color);
                uv[i + side * 2] = new Vector2(0.3f, Color);
                triangles[i * 3] = i;
                triangles[i * 3 + 1] = (i + 1) % side;
                triangles[i * 3 + 2] = side * 3;
                triangles[i * 3 + side * 3] = side+i;
                triangles[i * 3 + side * 3 + 1] = side*2+i;
                triangles[i * 3 + side * 3 + 2] = side+ (i + 1) % side;
                triangles[i * 3 + side * 6] = side + (i + 1) % side;
                triangles[i * 3 + side * 6 + 1] = side * 2 + i;
                triangles[i * 3 + side * 6 + 2] = side*2 + (i + 1) % side;
            }
            lock (MeshLineDic)
            {
                MeshLineDic.Add(side, new MeshInfo(curVertices, triangles));
            }
        }
        GameObject.Destroy(mesh);
        mesh = null;
        mesh = new Mesh();
        mesh.vertices = curVertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        meshFilter.mesh = mesh;

        isDrawing = false;
        return true;
    }

    /// <summary>
    /// The requested side is multiplied by four, and in every group of four rim vertices the third
    /// and fourth are pushed out by 1.17. The rim becomes teeth, e.g. 42 gives 168 rim vertices and
    /// 42 teeth. This cache is keyed by the multiplied count.
    /// </summary>
    bool DrawProtect(int side)
    {
        if (side == CurSide || isDrawing)
        {
            return false;
        }
        CurSide = side;
        isDrawing = true;
        side = side * 4;
        uv = new Vector2[side + 1];
        uv[side] = new Vector2(0.5f, 0.3f);
        if (MeshProtectDic.ContainsKey(side))
        {
            triangles = MeshProtectDic[side].Triangles;
            curVertices = MeshProtectDic[side].Vertices;
            for (i = 0; i < side; i++)
            {
                uv[i] = new Vector2((curVertices[i].y) / 4 + uv[side].x, 0.3f);
            }
        }
        else
        {
            triangles = new int[side * 3];
            curVertices = new Vector3[side + 1];
            curVertices[side] = Vector3.zero;
            for (i = 0; i < side; i++)
            {
                curVertices[i] = DrawData.GetDrawVector(i, side);
                uv[i] = new Vector2(curVertices[i].y / 4 + uv[side].x, 0.3f);
                triangles[i * 3] = i;
                triangles[i * 3 + 1] = (i + 1) % side;
                triangles[i * 3 + 2] = side;
            }
            for (i = 0; i < side; i += 4)
            {
                curVertices[i + 2] = curVertices[i + 2] * 1.17f;
                curVertices[i + 3] = curVertices[i + 3] * 1.17f;
                uv[i + 2] = new Vector2((curVertices[i + 2].y) / 4 + uv[side].x, 0.3f);
                uv[i + 3] = new Vector2((curVertices[i + 3].y) / 4 + uv[side].x, 0.3f);
            }
            lock (MeshProtectDic)
            {
                MeshProtectDic.Add(side, new MeshInfo(curVertices, triangles));
            }
        }
        GameObject.Destroy(mesh);
        mesh = null;
        mesh = new Mesh();
        mesh.vertices = curVertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        meshFilter.mesh = mesh;

        isDrawing = false;
        return true;
    }

    /// <summary>
    /// Waits for the end of the frame, then for up to 1.5 s of frame time lerps toward the target
    /// scale. The factor 1-time/1.5 starts at 0 and grows, so each step closes a larger share of
    /// the remaining gap. It snaps to the target once x is within 0.001.
    /// </summary>
    IEnumerator setRadius(float radius)
    {
        yield return new WaitForEndOfFrame();
        float time = 1.5f;
        targetScale = Vector3.one * radius;
        curScale = selfTF.localScale;
        while (time > 0)
        {
            curScale = Vector3.Lerp(curScale, targetScale, 1 - time / 1.5f);
            selfTF.localScale = curScale;
            if (Mathf.Abs(curScale.x-targetScale.x) < 0.001f)
            {
                selfTF.localScale = targetScale;
                yield break;
            }
            yield return new WaitForEndOfFrame();
            time -= Time.deltaTime;
        }
    }

    Vector3 targetScale, curScale;

    /// <summary>
    /// Color is stored first because the builders read it for the UVs. Only Normal and Protect ask
    /// for an animated resize.
    /// </summary>
    public void Set(float score, float color)
    {
        Color = color;
        switch (curDrawType)
        {
            case DrawType.Normal:
            case DrawType.Protect:
                SetScore(score,true);
                break;
            default:
                SetScore(score);
                break;
        }
    }

    /// <summary>
    /// Returns true only when a builder actually replaced the mesh. The check against Radius uses
    /// the incoming value, before Normal forces it to 0.3.
    /// </summary>
    public bool SetRadius(float radius, bool anima = false)
    {
        if (radius != Radius)
        {
            if (curDrawType == DrawType.Normal)
            {
                radius = 0.3f;
            }
            bool animating = false;
            // Animates only when asked, when the scale jump exceeds CameraFollow.ScaleSize, and
            // when the camera is zoomed in below 26 or the body is Player or Protect.
            if (anima && Mathf.Abs(selfTF.localScale.x - radius) > CameraFollow.ScaleSize)
            {
                if (CameraFollow.selfCamera.orthographicSize < 26 || curDrawType==DrawType.Player || curDrawType == DrawType.Protect)
                {
                    // Coroutines cannot start on an inactive object, so an inactive body takes
                    // its new scale at once.
                    if (gameObject.activeInHierarchy)
                    {
                        // Stops any earlier resize so two coroutines never fight over localScale.
                        StopAllCoroutines();
                        StartCoroutine(setRadius(radius));
                        animating = true;
                    }
                }
            }
            if (!animating)
            {
                selfTF.localScale = radius * Vector3.one;
            }

            SqrRadius = radius * radius;
            Radius = radius;
            pos = transform.position;
            pos.z = -Radius * 10;
            transform.position = pos;
            switch (curDrawType)
            {
                case DrawType.Normal: return DrawFood(6);
                case DrawType.Player:
                    case DrawType.NormalMove:
                    if (DrawEvent != null)
                    {
                        // Listeners are told the side count before the mesh is rebuilt.
                        DrawEvent(GetDrawPlayerSide(radius));
                    }
                    if (IconID > 0 || FoodIconID>0)
                    {
                        return DrawIcon(GetDrawPlayerSide(radius));
                    }
                    else
                    {
                        return DrawNoIcon(GetDrawPlayerSide(radius));
                    }
                case DrawType.Protect: return DrawProtect(42); 
            }
            // Reached only for a curDrawType outside the four named values, since every case above
            // returns.
            return DrawFood(6);
        }
        return false;
    }

    /// <summary>
    /// Side count grows with quality and radius, truncated toward zero. With BallQuality 1, quality
    /// is 4, so radius 2 gives 16+8+2*6 = 36.
    /// </summary>
    int GetDrawPlayerSide(float radius)
    {
        int quality = LocalDataManager.BallQuality * 4;
        return (int)(16 + quality*2 + radius * (quality*0.5f + 4f));
    }

    Vector3 pos;
    public bool SetScore(float score, bool anima = false)
    {
        if (score != Score)
        {
            Score = score;
            // A changed score always triggers SetRadius, but the mesh changes only if the rounded
            // radius differs.
            return SetRadius(Score2Radius(Score), anima);
        }
        return false;
    }

    /// <summary>
    /// Inverse of Score2Radius without its rounding: from r = sqrt(0.165s+0.6)/2 it follows that s
    /// = (4r²-0.6)/0.165, so the argument is a radius.
    /// </summary>
    public static float Radius2Score(float rad2)
    {
        return (rad2*4 - 0.6f) / 0.165f;
    }

    public static float Score2Radius(float score)
    {
        // Halves the root and truncates to two decimals: score 0 gives 0.38, and score 100 gives
        // sqrt(17.1)*50 = 206.7, so 2.06.
        return (int)(Mathf.Sqrt(score * 0.165f + 0.6f) * 50) * 0.01f;
    }
}
