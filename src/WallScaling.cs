/*
 * On activation, picks a random side and slides the wall mesh that way. Once the wall nears the
 * camera, it blends both renderers' colors from the middle materials to that side's materials.
 */
using UnityEngine;

public class WallScaling : MonoBehaviour
{
	public MeshRenderer meshRenderer_light;
	public MeshRenderer meshRenderer_dark;
	
	public Transform	mesh;
	
	public Material		mat_color1_light;
	public Material		mat_color1_dark;
	
	public Material		mat_color2_light;
	public Material		mat_color2_dark;
	
	public Material		mat_scaling_middle_light;
	public Material		mat_scaling_middle_dark;
	
	private Transform	tr;
	private Color c1_light, c1_dark;
	private Color c2_light, c2_dark;
	
	private float		x1, x2;
	private float		t;
	
	private float		sideSign;
	
	void Awake()
	{
		tr = transform;
		
		x1 = mesh.position.x;
		
		c1_light = mat_scaling_middle_light.color;
		c1_dark  = mat_scaling_middle_dark.color;
	}
	
	private void Activate()
	{
		t = -1;
		
		sideSign = (Random.value < 0.5f) ? 1 : -1;
		
		// The integer overload of Random.Range excludes the max, so the offset is 3, 4 or 5 units.
		x2 = x1 + Random.Range(3, 6) * sideSign;
		
		// A negative side blends toward the color1 materials, a positive side toward color2.
		c2_light = (sideSign < 0) ? mat_color1_light.color : mat_color2_light.color;
		c2_dark  = (sideSign < 0) ? mat_color1_dark.color : mat_color2_dark.color;
		
		meshRenderer_light.material.color = c1_light;
		meshRenderer_dark .material.color = c1_dark;
		
		// Resets colors and mesh position so a reused wall starts from the middle again.
		mesh.position = new Vector3(x1, transform.position.y, mesh.position.z);
	}
	
	void Update()
	{
		if (t < 0) {
			if (tr.position.y <= Camera.main.transform.position.y + PlayerCamera.CameraWorldHeight*0.75f) {
				t = 0;
			}
		}
		
		float s = Time.deltaTime;

		// Same timing as WallMoving: it starts when the wall is within 0.75 camera half-heights
		// above the camera and finishes in 0.1 s.
		if (t >= 0 && t <= 1) {
			t = Mathf.Min(t + s * 10, 1);
			
			meshRenderer_light.material.color = Color.Lerp(c1_light, c2_light, t);
			meshRenderer_dark .material.color = Color.Lerp(c1_dark, c2_dark, t);
			
			mesh.position = new Vector3(Mathf.Lerp(x1, x2, t), transform.position.y, mesh.position.z);
			
			if (t == 1) {
				t = 999;
			}
		}
	}
}
