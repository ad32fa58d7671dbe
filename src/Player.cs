/*
 * Moves the player upward at a fixed rate and between the side lanes at x ±2.5 on taps, through a
 * Rigidbody2D. Update reads input and sets the target x and velocity using the x that FixedUpdate
 * last read from the transform. FixedUpdate eases the actual velocity and moves the body. A
 * collision ends the run; a trigger scores a point.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public ParticleSystem	FX_Die;
	public ParticleSystem	FX_LeftSparks, FX_RightSparks;
	public GameObject		mesh;
	public Material			player_light, player_dark;
	
	private	const float	X_SPEED = 1.6f;
	private	const float	Y_SPEED = 10;
	
	private	Vector2	pos;
	
	private bool	isActive;
	private float	velX_Need, velX_Now;
	private float	posX, posX_Need;
	
	private float	speedScale = 1;
	private float	speedScaleAspectRatio = 1;
	
	public void	SetSpeedScale	(float s)	{ speedScale = s; }

	public void Init()
	{
		posX_Need = 3;
		pos = Vector3.zero;
		velX_Now = velX_Need = X_SPEED;
		
		// 0.625 / aspect is 1 on a 10:16 screen and about 1.11 on 9:16. PlayerCamera uses the same
		// factor.
		speedScaleAspectRatio = 0.625f / ((float)Screen.width / Screen.height);
		Debug.Log("speedScaleAspectRatio - "+speedScaleAspectRatio);
		
		rigidbody2D.MovePosition(pos);
		transform.position = pos;
	}
	
	public void SetActive(bool a)
	{
		isActive = a;
		mesh.SetActive(isActive);
	}
	
	void Update()
	{
		if (!isActive) return;
		
		if (Input.GetMouseButtonDown(0))
		{
			// At exactly x 0 a tap changes nothing.
			if (posX < 0) {
				posX_Need = 2.5f;
			} else if (posX > 0) {
				posX_Need = -2.5f;
			}
		}
		
		float d = posX_Need - posX;
		// Within one unit of the target the speed shrinks with the gap: a 0.5 gap gives 0.5 × 1.6
		// × 0.15 = 0.12.
		if		(Mathf.Abs(d) < 1)		velX_Need = d * X_SPEED * 0.15f;
		else							velX_Need = Mathf.Sign(posX_Need - posX) * X_SPEED;
		
		if (posX_Need < 0) {
			if (posX <= posX_Need + Y_SPEED && !FX_LeftSparks.isPlaying) {
				FX_LeftSparks.Play	(true);
				FX_RightSparks.Stop	(true);
			}
		} else if (posX_Need > 0) {
			if (posX >= posX_Need - Y_SPEED && !FX_RightSparks.isPlaying) {
				FX_RightSparks.Play	(true);
				FX_LeftSparks.Stop	(true);
			}
		}
	}
	
	void FixedUpdate()
	{
		if (!isActive) return;
		
		float s = Time.fixedDeltaTime;
		
		posX = transform.position.x;
		
		// Each step closes 20 × fixedDeltaTime of the gap, which is 40% with 0.02 s steps.
		velX_Now	+= (velX_Need - velX_Now) * s * 20;
		
		pos.y += Y_SPEED * s * speedScale * speedScaleAspectRatio;
		pos.x += velX_Now * speedScale;
		pos.x = Mathf.Clamp(pos.x, -2.5f, 2.5f);
		
		rigidbody2D.MovePosition(pos);
	}
	
	void OnCollisionEnter2D(Collision2D c)
	{
		if (!isActive) return;
		
		Gamelogic.Instance.ChangeState(Gamelogic.eState.results);
		
		FX_LeftSparks.Stop	(true);
		FX_RightSparks.Stop	(true);
		FX_Die.Play(true);
		mesh.SetActive(false);
	}
	
	void OnTriggerEnter2D(Collider2D c)
	{
		Gamelogic.Instance.AddScore();
	}
}
