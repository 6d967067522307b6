/*
 * Draws one quad: Initialise creates the mesh and its triangles, and the UpdateMesh methods copy
 * the origin, size, UV and color fields into it. Until Initialise runs, mesh is null and every
 * update does nothing.
 */
using System;
using UnityEngine;


/// <summary>
/// A base Sprite. This uses MeshFilters and MeshRenderers as I didn't know about 2D Toolkit before starting it, and it was relatively easy to change Material properties.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[AddComponentMenu("Su/Sprite")]
public class SuSprite: MonoBehaviour
{
    #region Variables

	public Vector2 origin;			// center of the sprite
	public Vector2 size;

	public Vector2 minUV;
	public Vector2 maxUV;

	public Color color;
	public Color[] vertcolors = new Color[4];

	public MeshFilter meshFilter;

	public MeshRenderer meshRenderer;

	private Mesh mesh;

	// Internal variables - eliminate run-time GC Allocs
	private Vector3[] _positions = new Vector3[4];
	private Vector2[] _uvs = new Vector2[4];
	private Color[] _colors = new Color[4];

    #endregion


    #region Messages

    void Start()
	{
        Initialise();
    }

    void Reset()
	{
        origin = Vector2.zero;
        size = Vector2.one;
        minUV = Vector2.zero;
        maxUV = Vector2.one;
        color = Color.white;

        Initialise();
    }

    #endregion


    #region Methods

    public void UpdateMesh()
	{
        UpdateMeshVertices();
        UpdateMeshUVs();
        UpdateMeshColors();
    }

    public void UpdateMeshVertices()
	{
        if (mesh != null)
		{
            Vector2 size2 = size * 0.5f;
            Vector3 origin3 = origin;

            // Corners go top-left, top-right, bottom-right, bottom-left, shifted by minus origin;
            // e.g. size (2, 1), origin (0.5, 0) puts top-left at (-1.5, 0.5).
            _positions[0] = new Vector3(-size2.x, size2.y) - origin3;
            _positions[1] = new Vector3(size2.x, size2.y) - origin3;
            _positions[2] = new Vector3(size2.x, -size2.y) - origin3;
            _positions[3] = new Vector3(-size2.x, -size2.y) - origin3;

            mesh.vertices = _positions;
			mesh.RecalculateBounds();
        }
    }

    public void UpdateMeshUVs()
	{
        if (mesh != null)
		{
            // Same corner order, so minUV maps to the bottom-left and maxUV to the top-right.
            _uvs[0] = new Vector2(minUV.x, maxUV.y);
            _uvs[1] = new Vector2(maxUV.x, maxUV.y);
            _uvs[2] = new Vector2(maxUV.x, minUV.y);
            _uvs[3] = new Vector2(minUV.x, minUV.y);

            mesh.uv = _uvs;
        }
    }

    public void UpdateMeshColors()
	{
        if (mesh != null)
		{
            for (int i = 0; i < 4; i++)
			{
                _colors[i] = color;
            }
            
			mesh.colors = _colors;
        }
    }
	
	public void UpdateMeshFourColors()
	{
		if (mesh != null)
		{
			// vertcolors is used as given and needs four entries to match the vertices.
			mesh.colors = vertcolors;
		}
	}

	public void Initialise()
	{
		mesh = new Mesh();
		
		meshFilter = gameObject.GetComponent<MeshFilter>();
		meshFilter.sharedMesh = mesh;
		
		meshRenderer = gameObject.GetComponent<MeshRenderer>();
		meshRenderer.castShadows = false;
		meshRenderer.receiveShadows = false;
		mesh.Clear();

		int[] indices = new int[6] { 0, 1, 2, 0, 2, 3 };
		UpdateMesh ();
		// Set after UpdateMesh because Unity rejects indices for vertices not yet present; the
		// triangles split the quad along the top-left to bottom-right diagonal.
		mesh.triangles = indices;
	}

    #endregion
}
