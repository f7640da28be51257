/*
 * Builds a flat 0.8×1.2 quad in the XZ plane and shows on it one cell of a horizontal strip
 * texture of _numberNum equal glyphs. The object starts hidden until a caller activates it and
 * picks a cell with SetNumber.
 */
using UnityEngine;

public class DrawNumber : MonoBehaviour
{
	private	Mesh			_mesh;
	private MeshFilter		_meshFilter;
	public	Texture			_tex;
	public 	int				_numberNum = 13;
		
	private void Awake()
	{
		CreatePlane();
		gameObject.SetActiveRecursively(false);
	}

	public void SetNumber(int number)
	{
		float numSize 		= (1.0f / _numberNum);
		// Cell n spans U from n/_numberNum to (n+1)/_numberNum. With 13 cells, SetNumber(5) gives
		// about 0.385 to 0.462, and 0 to _numberNum−1 stays within 0–1.
		float startPos 		= numSize * number;
		float endPos		= numSize * (number + 1);
		Vector2[] uv	= new Vector2[4]
		{
			new Vector2( endPos, 1f),
			new Vector2( startPos, 0f),
			new Vector2( startPos, 1f),
			new Vector2( endPos, 0f)
		};
		_mesh.uv		= uv;
	}

	private	void CreatePlane()
	{
		_mesh			= new Mesh();
		_mesh.Clear();
	
		Vector3[] vertices = new Vector3[4]
		{
			new Vector3(0.4f, 0f, 0.6f),
			new Vector3(-0.4f, 0f, -0.6f),
			new Vector3(-0.4f, 0f, 0.6f),
			new Vector3(0.4f, 0f, -0.6f)
		};
		
		int[] triangles	= new int[6]{
			0, 1, 2,
			0, 3, 1
		};

		float numSize 		= (1.0f / _numberNum);
		// These starting UVs match SetNumber(0).
		Vector2[] uv	= new Vector2[4]
		{
			new Vector2( numSize, 1f),
			new Vector2( 0f, 0f),
			new Vector2( 0f, 1f),
			new Vector2( numSize, 0f)
		};

		_mesh.vertices	= vertices;
		_mesh.triangles	= triangles;
		_mesh.uv 		= uv;

		_meshFilter		= GetComponent<MeshFilter>();
		// Each instance gets its own new mesh, so SetNumber changes only this quad's UVs.
		_meshFilter.sharedMesh = _mesh;
		_meshFilter.sharedMesh.name = "plane";
	}
}
