/*
 * Recycles a fixed pool of wall obstacles as the camera rises. Awake builds ten inactive copies of
 * each prefab. StartGame must run before play to hide them and reset the spawn height and the
 * per-side weights. While Gamelogic reports ingame, Update places one pooled wall 10 units above
 * the camera whenever that line passes the next obstacle height, then hides walls that fall
 * behind. Two static side walls sit at the camera's horizontal edges and follow its height every
 * physics step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class World : MonoBehaviour {
	public static World Instance;

	public Transform staticWallLeft;
	public Transform staticWallRight;
	public Transform[] wallTypes;
	
	private List<Wall> walls = new List<Wall>();
	private float nextObstacleHeight;
	
	private Transform camTr;
	
	[HideInInspector]
	public int generatedWalls;
	
	/// <summary>
	/// One weight per Wall.eSide below MAX, in 0..1. It is the chance that an inactive candidate on
	/// that side passes its roll.
	/// </summary>
	private float[] genChance = new float[(int)Wall.eSide.MAX];
	
	private void Awake() {
		Instance = this;
		camTr = Camera.main.transform;
		for(int i = 0 ; i < wallTypes.Length ; i++) {
			// The pool never grows. If every wall of the chosen type is active, no wall spawns.
			for(int j = 0 ; j < 10 ; j++) {
				Transform t = Instantiate(wallTypes[i]) as Transform;
				t.parent = transform;
				t.gameObject.SetActive(false);
				walls.Add(t.GetComponent<Wall>());
			}
		}
	}
	private void Start() {
		// Side walls sit at plus and minus CameraWorldWidth and are scaled to twice
		// CameraWorldHeight. Only their y changes afterwards.
		staticWallLeft.position = new Vector3(-PlayerCamera.CameraWorldWidth, staticWallLeft.position.y, staticWallLeft.position.z);
		staticWallRight.position = new Vector3(PlayerCamera.CameraWorldWidth, staticWallRight.position.y, staticWallRight.position.z);
		staticWallLeft.localScale = new Vector3(staticWallLeft.localScale.x, PlayerCamera.CameraWorldHeight*2, staticWallLeft.localScale.z);
		staticWallRight.localScale = new Vector3(staticWallRight.localScale.x, PlayerCamera.CameraWorldHeight*2, staticWallRight.localScale.z);
	}
	public void StartGame() {
		for(int i = 0 ; i < walls.Count ; i++) {
			walls[i].gameObject.SetActive(false);
		}
		// The first wall comes once the camera y passes 15, since the spawn line is camera y + 10.
		nextObstacleHeight = 25;
		generatedWalls = 0;
		for(int i = 0 ; i < genChance.Length ; i++) {
			genChance[i] = 1;
		}
	}
	
	private void Update() {
		if(Gamelogic.Instance.state != Gamelogic.eState.ingame) {
			return;
		}
		
		float currentHeight = camTr.position.y+10;
		if(currentHeight > nextObstacleHeight && Gamelogic.Instance.CanGenerateNewWall()) {
			Wall wall = null;
			Wall.eType type = Wall.eType.normal;
			
			// Scaling needs both rolls to pass, so its overall chance is the product, for example
			// 0.4 * 0.5 = 0.2.
			if(UnityEngine.Random.value < Gamelogic.Instance.GetStageParams().movingWallChance) {
				// Spawn Moving
				if(UnityEngine.Random.value < Gamelogic.Instance.GetStageParams().scalingWallChance) {
					type = Wall.eType.scaling;
				}
				else {
					type = Wall.eType.moving;
				}
			}
			else {
				type = Wall.eType.normal;
			}
			
			// If every candidate of the chosen type fails its side roll or is active, indices is
			// empty: no wall spawns this frame, and the next frame rolls again.
			List<int> indices = new List<int>();
			for(int i = 0 ; i < walls.Count ; i++) {
				if(walls[i].type == type
					&& !walls[i].gameObject.activeSelf
					&& UnityEngine.Random.value < genChance[(int)walls[i].side]) {
					indices.Add(i);
				}
			}
			
			if(indices.Count > 0) {
				wall = walls[indices[UnityEngine.Random.Range(0, indices.Count)]];
				// The chosen side loses 0.25 and the other sides reset to 1. Four picks of one
				// side in a row take it from 1 to 0, and it then stays out until another side
				// wins. Scaling walls leave the weights unchanged.
				if(type == Wall.eType.normal || type == Wall.eType.moving) {
					for(int i = 0 ; i < genChance.Length ; i++) {
						if(i == (int)wall.side) {
							genChance[i] -= 0.25f;
						}
						else {
							genChance[i] = 1;
						}
					}
				}
				wall.gameObject.SetActive(true);
				Vector3 generationPos = new Vector3();
				generationPos.x = 0;
				generationPos.y = currentHeight;
				generationPos.z = 0;
				wall.transform.position = generationPos;
			
				// The position is set before Activate is sent, so the wall's handler sees its
				// spawn point.
				wall.transform.SendMessage("Activate");
			
				// For example, a spawn at 40 with height 5 and a gap of 8 puts the next wall at
				// 53.
				nextObstacleHeight = generationPos.y + wall.height + UnityEngine.Random.Range(Gamelogic.Instance.GetStageParams().minDist, Gamelogic.Instance.GetStageParams().maxDist);
				generatedWalls++;
			}
		}
		
		float camY = camTr.position.y;
		for(int i = 0 ; i < walls.Count ; i++) {
			if(walls[i].gameObject.activeSelf) {
				// Walls more than 20 units below the camera get Deactivate while still active,
				// then go back to the pool.
				if(walls[i].transform.position.y < camY-20) {
					walls[i].transform.SendMessage("Deactivate");
					walls[i].gameObject.SetActive(false);
				}
			}
		}
	}
	
	private void FixedUpdate() {
		staticWallLeft.position = new Vector3(staticWallLeft.position.x, camTr.position.y, staticWallLeft.position.z);
		staticWallRight.position = new Vector3(staticWallRight.position.x, camTr.position.y, staticWallRight.position.z);
	}
}
