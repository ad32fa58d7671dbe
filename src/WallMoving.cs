/*
 * Slides a wall's sprite from its mirrored x back to its starting x once the wall comes near the
 * camera.
 */
using UnityEngine;

public class WallMoving : MonoBehaviour
{
	private const float	SPEED	= 10;
	
	public Transform	spriteTr;
	private Transform	tr;
	
	private float		x1, x2;
	private float		t;

	void Awake()
	{
		tr = transform;
		x1 = spriteTr.localPosition.x;
	}
	
	private void Activate()
	{
		t = -1;
		
		x2 = -x1;
		spriteTr.localPosition = new Vector3(x2, spriteTr.localPosition.y, spriteTr.localPosition.z);
	}
	
	void Update()
	{
		// -1 means waiting. At SPEED 10 the slide takes 0.1 s, and 999 marks it done. For x1 1.5
		// the sprite goes from −1.5 to 1.5.
		if (t < 0) {
			if (tr.position.y <= Camera.main.transform.position.y + PlayerCamera.CameraWorldHeight*0.75f) {
				t = 0;
			}
		}
		
		float s = Time.deltaTime;

		if (t >= 0 && t <= 1) {
			t = Mathf.Min(t + s * SPEED, 1);
			
			spriteTr.localPosition = new Vector3(Mathf.Lerp(x2, x1, t), spriteTr.localPosition.y, spriteTr.localPosition.z);
			
			if (t == 1) {
				t = 999;
			}
		}
	}
}
