/*
 * Sizes an orthographic camera to the screen's shape and publishes its half-height and half-width
 * in world units. Each physics step it moves according to the game state: still in the menu,
 * following the player in play, drifting down after a crash, with optional shake.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
	public Transform	player;
	public Transform	flare;
	
	public static float	CameraWorldWidth, CameraWorldHeight = 0;

	private Transform tr;
	private float shake_intensity;
	private float yOffset;

	void Awake()
	{
		tr = transform;
		
		// Base size 6 times Player's aspect factor, so view height and forward speed scale
		// together.
		camera.orthographicSize = 6 * (0.625f / ((float)Screen.width / Screen.height));
		
		Vector3 p1 = camera.ScreenToWorldPoint(new Vector3(0, 0, 0));
		Vector3 p2 = camera.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.23f, 0));
		Vector3 p3 = camera.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.5f, 0));
		Vector3 p4 = camera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, 0, 0));
		// The camera sits this far above the player, which keeps the player 23% of the screen
		// height below center.
		yOffset = p2.y - p1.y;
		
		CameraWorldHeight	= p3.y - p1.y;
		CameraWorldWidth	= p4.x - p1.x;
		flare.position = new Vector3(0, -CameraWorldHeight * 0.82f, 0);
	}
	
	public void Shake() { shake_intensity = 0.3f; }
	
	public void RestartPatch()
	{
		Vector3	p = player.position;
		p.x = 0;
		p.y += yOffset;
		p.z = -100;
		tr.position = p;
	}
	
	void FixedUpdate()
	{
		Vector3	p = tr.position;
		float	s = Time.fixedDeltaTime;
		
		switch (Gamelogic.Instance.state)
		{
		case Gamelogic.eState.menu:		break;
		case Gamelogic.eState.ingame:	p = player.position;
										p.x = 0;
										p.y += yOffset;
										p.z = -100;					break;
		case Gamelogic.eState.results:	p.x = 0;
										p.y -= s * 0.15f;			break;
		}
		
		// Intensity starts at 0.3 and drops 1 per second, so shaking lasts about 0.3 s. In results
		// the position carries over between steps, so offsets add up.
		if(shake_intensity > 0) {
			shake_intensity -= s;
			p.x += UnityEngine.Random.Range(-shake_intensity, shake_intensity);
			p.y += UnityEngine.Random.Range(-shake_intensity, shake_intensity);
		}
		
		tr.position = p;
	}
}
