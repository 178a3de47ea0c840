/*
 * Grid piece that moves one unit per swipe, mouse drag or axis key while canControl is set. Move
 * refuses while a move or a death is pending, when a registered PositionBound faces the direction,
 * or when that axis is disallowed. It then schedules Die if a visible enemy sits at, or is heading
 * to, the target, and rotates and fires the "ChangePosition" animation. The animation is expected
 * to call AnimationDone, which places the piece and clears isMoving, and DoneMove, which advances
 * the enemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Medvedya.SpriteDeformerTools;
using Chapter03;

public class PuzzleKnob : MonoBehaviour {

	#region References

	[HideInInspector]public bool isAlive;
	/// <summary>
	/// Set when the destination matches an enemy's next position; blocks further moves, and Die
	/// follows in 0.8s.
	/// </summary>
	private bool futureDeath;
	/// <summary>
	/// Set when the destination matches an enemy's current position; also stops DoneMove from
	/// advancing enemies.
	/// </summary>
	private bool currentDeath;

	/// <summary>
	/// Per-axis permission; Awake and every Move clear both, so SetDirection, SetMoveX or SetMoveY
	/// must re-enable an axis before the next move.
	/// </summary>
	[SerializeField]private bool moveX;
	[SerializeField]private bool moveY;

	public bool canControl;
	private bool isMoving;

	private Vector3 startMousePos;

	/// <summary>
	/// Written only by FakeMove; Move uses its own parameter of the same name.
	/// </summary>
	private MoveDir move;
	private Animator animator;

	private Vector3 _destination;

	private List<Enemy> enemies = new List<Enemy>();
	private List<PositionBound> bounds = new List<PositionBound>();

	[SerializeField]private Material referenceMaterial;
	[SerializeField]private GameObject fakeKnobPrefab;

	[SerializeField]private ParticleSystem particles;

	#endregion

	private void Awake () {
		animator = GetComponent<Animator>();
		canControl = false;

		isAlive = true;

		SetDirection(false, false);
	}

	void Start(){
		AddEnemies();
	
	}

	void Update () {
		if(!canControl){
			return;
		}

		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		mousePos.z = transform.position.z;

		if( (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0)){
			startMousePos = mousePos;
		}

		if( (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) || Input.GetMouseButtonUp(0)){
			Vector3 endPos = mousePos;

			float dir = endPos.x - startMousePos.x;
			float dirY = endPos.y - startMousePos.y;

			// A swipe needs at least 0.5 units along its dominant axis: a drag from (0,0) to
			// (0.8,0.3) moves Right, one to (0.3,0.4) does nothing.
			if(dir >= 0.5f && Mathf.Abs(dir) > Mathf.Abs(dirY)){
				Move(MoveDir.Right);
			} else if(dir <= -0.5f && Mathf.Abs(dir) > Mathf.Abs(dirY)){
				Move(MoveDir.Left);
			} else if(dirY >= 0.5f && Mathf.Abs(dirY) > Mathf.Abs(dir)){
				Move(MoveDir.Up);
			} else if(dirY <= -0.5f && Mathf.Abs(dirY) > Mathf.Abs(dir)){
				Move(MoveDir.Down);
			}
		}

		// Held keys call Move every frame; isMoving drops the repeats until the animation
		// finishes, and horizontal wins over vertical.
		if(Input.GetAxisRaw("Horizontal") == -1){
			Move(MoveDir.Left);
		} else if (Input.GetAxisRaw("Horizontal") == 1){
			Move(MoveDir.Right);
		} else if (Input.GetAxisRaw("Vertical") == 1){
			Move(MoveDir.Up);
		} else if (Input.GetAxisRaw("Vertical") == -1){
			Move(MoveDir.Down);
		}
	}

	private void Move(MoveDir move){
		if(isMoving){
			return;
		}

		if(!isAlive){
			return;
		}

		if(futureDeath){
			return;
		}

		if(currentDeath){
			return;
		}

		// Drop destroyed bounds, which Unity compares equal to null.
		bounds.RemoveAll(b => b == null);

		// Any bound facing the move direction cancels it, e.g. a NegativeX bound blocks Left.
		foreach (PositionBound bound in bounds){
			if(bound.GetBound() == Bound.NegativeX && move == MoveDir.Left){
				return;
			}
			if(bound.GetBound() == Bound.PositiveX && move == MoveDir.Right){
				return;
			}
			if(bound.GetBound() == Bound.NegativeY && move == MoveDir.Down){
				return;
			}
			if(bound.GetBound() == Bound.PositiveY && move == MoveDir.Up){
				return;
			}
		}

		if(move == MoveDir.Right || move == MoveDir.Left){
			if(!moveX){
				return;
			}
		}

		if(move == MoveDir.Up || move == MoveDir.Down){
			if(!moveY){
				return;
			}
		}

		// One grid unit per move: from (2,3), Left gives (1,3).
		float posX = move == MoveDir.Left ? transform.position.x - 1 : move == MoveDir.Right ? transform.position.x + 1 : transform.position.x;
		float posY = move == MoveDir.Up ? transform.position.y + 1 : move == MoveDir.Down ? transform.position.y - 1 : transform.position.y;

		Vector3 pos = new Vector3(posX, posY, transform.position.z);

		// Enemies with a hidden sprite are ignored; a hit within 0.2 units schedules Die, but the
		// move still plays.
		if(isAlive && enemies.Count > 0){
			for(int i = 0; i < enemies.Count; i++){
				if(enemies[i] != null){
					if(Vector3.Distance(pos, enemies[i].Destination()) <= 0.2f && enemies[i].GetComponent<SpriteRenderer>().enabled){
						Debug.Log("You'll die now");
						Invoke("Die", 0.8f);
						futureDeath = true;
					}
				}
			}
		}

		if(isAlive && enemies.Count > 0){
			for(int i = 0; i < enemies.Count; i++){
				if(enemies[i] != null){
					if(Vector3.Distance(pos, enemies[i].transform.position) <= 0.2f && enemies[i].GetComponent<SpriteRenderer>().enabled){
						Debug.Log("You'll die now without moving enemy");
						Invoke("Die", 0.8f);
						currentDeath = true;
					}
				}
			}
		}

		if(Sound.instance != null){
			Sound.instance.PlayerMovement();
		}

		// Stays true until AnimationDone clears it through DoneEnemiesMove.
		_destination = pos;
		isMoving = true;

		string trigger = "ChangePosition";

		if(move == MoveDir.Right){
			transform.rotation = Quaternion.Euler(0, 0, 0);
			animator.SetTrigger(trigger);
		} else if (move == MoveDir.Up){
			transform.rotation = Quaternion.Euler(0, 0, 90);
			animator.SetTrigger(trigger);
		} else if (move == MoveDir.Left){
			transform.rotation = Quaternion.Euler(0, 0, 180);
			animator.SetTrigger(trigger);
		} else if (move == MoveDir.Down){
			transform.rotation = Quaternion.Euler(0, 0, 270);
			animator.SetTrigger(trigger);
		}

		// The first child stays hidden during the animation and is shown again in AnimationDone.
		transform.GetChild(0).gameObject.SetActive(false);

		SetDirection(false, false);
	}

	public void AnimationDone(){
		// A fakeKnobPrefab copy sits at the destination while the materials go transparent;
		// SmoothMove restores their alpha after 0.1s and destroys the copy.
		GameObject knob = Instantiate(fakeKnobPrefab, _destination, Quaternion.identity);
		foreach (var mat in BaseOfMaterials.GetAllMaterialsByReferenceMaterial(referenceMaterial)){
			mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, 0);
		}
		transform.position = _destination;
		transform.GetChild(0).gameObject.SetActive(true);
		DoneEnemiesMove();
		StartCoroutine(SmoothMove(knob));
	}

	IEnumerator SmoothMove(GameObject destoryIt){
		yield return new WaitForSeconds(0.1f);

		foreach(var mat in BaseOfMaterials.GetAllMaterialsByReferenceMaterial(referenceMaterial)){
			mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, 1);
		}

		Destroy(destoryIt);
	}

	/// <summary>
	/// Advances every live enemy after a move, rescanning when the list is empty; null entries are
	/// removed in place, with i-- so the next entry isn't skipped.
	/// </summary>
	public void DoneMove(){
		if(currentDeath){
			return;
		}

		if(enemies.Count == 0){
			AddEnemies();
		}

		if(isAlive && enemies.Count > 0){
			for(int i = 0; i < enemies.Count; i++){
				if(enemies[i] != null){
					enemies[i].Move(null);
				} else {
					enemies.RemoveAt(i);
					i--;
				}
			}
		}
	}

	private void DoneEnemiesMove(){
		isMoving = false;
	}

	/// <summary>
	/// Chapters 1, 3 and 4 take every Enemy-tagged object, Chapter 2 only those whose grandparent
	/// is this knob's parent; with no manager the list stays empty.
	/// </summary>
	public void AddEnemies(){
		enemies.Clear();

		if(GameObject.FindGameObjectWithTag("Enemy") != null){
			GameObject[] enemiesObj = GameObject.FindGameObjectsWithTag("Enemy");

			for(int i = 0; i < enemiesObj.Length; i++){

				if(Chapter01.GameManager.instance != null || Chapter03.GameManager.instance != null || Chapter04.GameManager.instance != null){
					if(enemiesObj[i] != null){
						enemies.Add(enemiesObj[i].GetComponent<Enemy>());
					}
				} else if(Chapter02.GameManager.instance != null){
					if(enemiesObj[i] != null){
						if(enemiesObj[i].transform.parent.parent == transform.parent){
							enemies.Add(enemiesObj[i].GetComponent<Enemy>());
						}
					}
				}
			}
		}
	}

	public void AddBound(PositionBound _bound){
		bounds.Add(_bound);
	}

	public void RemoveBound(PositionBound _bound){
		bounds.Remove(_bound);
	}

	public void SetDirection(bool _moveX, bool _moveY){
		moveX = _moveX;
		moveY = _moveY;
	}

	/// <summary>
	/// Dims to 0.1 alpha when neither axis is allowed, otherwise shows fully.
	/// </summary>
	public void SetMoveX(bool _moveX){
		moveX = _moveX;

		if(!moveX && !moveY){
			Fade(0.1f);
		} else {
			Fade(1);
		}

	}

	public void SetMoveY(bool _moveY){
		moveY = _moveY;

		if(!moveX && !moveY){
			Fade(0.1f);
		} else {
			Fade(1);
		}
	}

	private void Fade(float alpha){
		foreach(var mat in BaseOfMaterials.GetAllMaterialsByReferenceMaterial(referenceMaterial)){
			mat.DOColor(new Color(mat.color.r, mat.color.g, mat.color.b, alpha), 0.1f);
		}
	}

	/// <summary>
	/// Public overload adding a start delay; both overloads tween over 0.1s.
	/// </summary>
	public void Fade(float delay, float alpha){
		foreach(var mat in BaseOfMaterials.GetAllMaterialsByReferenceMaterial(referenceMaterial)){
			mat.DOColor(new Color(mat.color.r, mat.color.g, mat.color.b, alpha), 0.1f).SetDelay(delay);
		}
	}

	/// <summary>
	/// Scripted move one unit up: it skips bounds, enemies and isMoving, and only sets the
	/// destination and fires the animation.
	/// </summary>
	public void FakeMove(){
		if(Sound.instance != null){
			Sound.instance.PlayerMovement();
		}

		move = MoveDir.Up;

		float posX = move == MoveDir.Left ? transform.position.x - 1 : move == MoveDir.Right ? transform.position.x + 1 : transform.position.x;
		float posY = move == MoveDir.Up ? transform.position.y + 1 : move == MoveDir.Down ? transform.position.y - 1 : transform.position.y;

		Vector3 pos = new Vector3(posX, posY, transform.position.z);

		_destination = pos;

		string trigger = "ChangePosition";

		transform.rotation = Quaternion.Euler(0, 0, 90);
		animator.SetTrigger(trigger);
	}

	/// <summary>
	/// Both enemy checks may schedule Die several times; the isAlive guard lets only the first call
	/// fade the knob, play particles and restart after 1s.
	/// </summary>
	public void Die(){
		if(!isAlive){
			return;
		}

		if(Sound.instance != null){
			Sound.instance.PlayerDeath();
		}

		Debug.Log("Take a death");
		isAlive = false;
		Fade(0);
		particles.Play();

		Invoke("Restart", 1f);
	}

	private void Restart(){
		GameMenuManager.instance.Restart();
	}

}
