/*
 * Gives a four-vertex mesh a two-color gradient from the shared palette. For shadow objects on
 * screen, it also skews the mesh depending on the player's position, on every second frame.
 */
using UnityEngine;
 
public class GradientVertexColor : MonoBehaviour
{
	public int	color1, color2;
	public bool	isShadow;
	
	private bool		isVisible;
	private Transform	tr;
	private Mesh		mesh;
	private Vector3[]	vertices;
	private int			frames;
	private Vector3[]	v;
	
	void Start()
	{
		MeshFilter	filter = GetComponent<MeshFilter>();
		Color[]		c = new Color[4];
		
		// Vertices 0 and 2 take color1 and vertices 1 and 3 take color2. Unity needs the color
		// array to match the vertex count, so the mesh must have four vertices.
		c[0] = c[2] = Gamelogic.Instance.colorPalette[color1];
		c[1] = c[3] = Gamelogic.Instance.colorPalette[color2];
		
		mesh = filter.mesh;
		mesh.colors = c;
		
		tr = transform;
		
		vertices = mesh.vertices;
		v = new Vector3[vertices.Length];
	}
	
	void OnBecameVisible	(){ isVisible = true;}
	void OnBecameInvisible	(){ isVisible = false;}

	void Update()
	{
		if (isShadow && isVisible) {
			if (++frames < 2) return;
			frames = 0;
			
			v[0] = vertices[0];
			v[1] = vertices[1];
			v[2] = vertices[2];
			v[3] = vertices[3];
			
			Vector3 pl = (tr.position - Gamelogic.Instance.player.transform.position);
			
			// v is rebuilt from the vertices saved in Start each time, so offsets don't pile up.
			// At 6 units above the player, x 0.5 becomes (0.5 − 3) × 0.25 = −0.625; the shift caps
			// at 5.
			v[1].x -= Mathf.Min(pl.y-3, 5);
			v[3].x -= Mathf.Min(pl.y-3, 5);
			
			v[1].x *= 0.25f;
			v[3].x *= 0.25f;
			
			if (tr.position.x == 0) {
				v[1].y += pl.x * 0.15f;
				v[3].y += pl.x * 0.15f;
			} else {
				if (pl.x > 0)	v[1].y += pl.x * 0.05f;
				if (pl.x < 0)	v[1].y -= pl.x * 0.05f;
			}
			
			
			mesh.vertices = v;
		}
	}
}
