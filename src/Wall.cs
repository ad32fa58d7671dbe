/*
 * Holds a wall's type, side and height, and can switch its own GameObject on or off.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
	public enum eType	{ normal, moving, scaling }
	public enum eSide	{ left, right, middle, MAX }
	
	public eType	type;
	public eSide	side;
	public float	height;

	private void Activate	() { gameObject.SetActive(true); }
	private void Deactivate	() { gameObject.SetActive(false); }
}
