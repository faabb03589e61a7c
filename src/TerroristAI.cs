/*
 * Drives an enemy that moves with a NavMeshAgent. Each frame, Update picks a behaviour from the
 * game state, the alert flag and the two behaviour enums. The do* helpers set the agent's speed
 * and ease StateID toward 0 idle, 1 walk, 2 run or 3 shoot, and Update passes that value to the
 * animator. doShoot only sets CanFire; FixedUpdate reads that flag and does the raycast and the
 * damage. setAlert finds the player and switches the enemy to its alert branch. When ApplyDamage
 * drops Health to zero or below, OnDead spawns a ragdoll copy and destroys this object.
 */
using UnityEngine;
using lansaLor.Ads;
using UnityEngine.UI;
using UnityEngine.AI;
using System.Collections.Generic;

public class TerroristAI : MonoBehaviour {

	public NavMeshAgent agent;
	public GameObject model,gunModel,muzzle,BulletEffect;
	public Animator animator;
	public Transform wayPoints;

	public bool CanFreez;

	public enum StartBehave
	{
		IDLE,WALKER
	};

	public enum AlertBehave
	{
		WAYPOINTS,FOLLOWER
	};

	public StartBehave _StartBehave;
	public AlertBehave _AlertBehave;

	public bool isAlerted,canAlertOther;



	/// <summary>
	/// Start appends the children of wayPoints to any entries set in the Inspector.
	/// </summary>
	public List<Transform> totalWaypoints = new List<Transform>();
	/// <summary>
	/// These are the positions captured in Start and are the only patrol targets used. They are
	/// rebuilt only when totalWaypoints is non-empty; otherwise the Inspector values stay.
	/// </summary>
	public List<Vector3> _totalWaypoints = new List<Vector3>();

	float _fireRateCounter,_reloadCounter;

	public bool isDead;

	public Transform PlayerTarget;

	/// <summary>
	/// Sent to the animator's State_ID parameter: 0 idle, 1 walk, 2 run, 3 shoot.
	/// </summary>
	public float StateID;
	bool CanFire;
	RaycastHit hitInfo;

	public AudioClip FireSound;
	public AudioClip[] AlertDialogues;

	AudioSource Audios;

	float pointFinder;

	public GameObject DeadBody;

	public bool isRandom;

	/// <summary>
	/// Index into _totalWaypoints. It advances, or is randomised, after the agent arrives and a
	/// wait has passed.
	/// </summary>
	public int indexOfPosition;

	float shootTimer,stayTimer;

	/// <summary>
	/// StayTime is the wait at a patrol point before an unalerted walker moves on. ShootTime is how
	/// long an alerted enemy fires from a spot before relocating. FireRate is the number of seconds
	/// between shots.
	/// </summary>
	public float StayTime = 5, ShootingDistance = 5, ShootTime = 3, FireRate = 0.3f, ReloadTime = 5;


	Vector3 randomPoint;

	public void setFreez(bool value)
	{
		CanFreez = value;
	}

	void Start () {
		for (int i = 0; i < wayPoints.childCount; i++) {
			totalWaypoints.Add (wayPoints.GetChild (i));
		}
		if (totalWaypoints.Count > 0) {
			_totalWaypoints.Clear ();
			for (int i = 0; i < totalWaypoints.Count; i++) {
				_totalWaypoints.Add (totalWaypoints [i].position);
			}
		}
		muzzle.SetActive (false);
		Audios = GetComponent<AudioSource> ();
		// Enemies marked canAlertOther start already alerted, which also plays an alert line and
		// looks up the player.
		if (canAlertOther) {
			setAlert ();
		}
		if (FindObjectOfType<Greyman.OffScreenIndicator> ()) {
			FindObjectOfType<Greyman.OffScreenIndicator> ().AddIndicator (transform, 0);
		}
	}

	#region "States"
	void doIdle()
	{
		StateID = Mathf.Lerp (StateID, 0, Time.deltaTime * speedOfchange);
		// Clamping to the range 0 to 0 sets StateID to exactly 0, so idle snaps instead of easing.
		StateID = Mathf.Clamp (StateID, 0, 0);

		// Speed doubles as the "already stopped" check, so this block runs once when entering
		// idle. Acceleration 100 lets the agent halt almost at once.
		if(agent.speed!=0)
		{
			agent.speed = 0;
			agent.acceleration = 100;
			agent.Stop ();
			agent.velocity = Vector3.zero;
		}


	}
	void doWalk()
	{
		StateID = Mathf.Lerp(StateID,1, Time.deltaTime*speedOfchange);
		StateID = Mathf.Clamp (StateID, 0, 1);
		// The speed comparison makes this setup run only on the switch into walking. Acceleration
		// 8 restores the normal ramp-up after a stop.
		if (agent.speed != walkSpeed) {
			agent.speed = walkSpeed;
			agent.acceleration = 8;
			agent.Resume ();
		}
		// The model child turns, not the root. With speedOfchange 2 the slerp factor is 4 ×
		// deltaTime, about 0.067 per frame at 60 fps.
		Quaternion rotation = Quaternion.LookRotation (agent.desiredVelocity);
		model.transform.rotation = Quaternion.Slerp (model.transform.rotation, rotation, Time.deltaTime * speedOfchange*2);

	}
	void doRun()
	{
		StateID = Mathf.Lerp(StateID,2, Time.deltaTime*speedOfchange);
		StateID = Mathf.Clamp (StateID, 0, 2);
		if (agent.speed != runSpeed) {
			agent.speed = runSpeed;
			agent.acceleration = 8;
			agent.Resume ();
		}
		Quaternion rotation = Quaternion.LookRotation (agent.desiredVelocity);
		model.transform.rotation = Quaternion.Slerp (model.transform.rotation, rotation, Time.deltaTime * speedOfchange*2);

	}

	#endregion

	#region "FireSystem"
	void FixedUpdate()
	{

		// Fires only while the last doShoot call passed true and the enemy isn't frozen. The ray
		// aims 0.5 units above the player's pivot. The first hit within 100 units must be tagged
		// Player, so anything in between blocks the shot.
		if (CanFire && !CanFreez) {
			Vector3 rayDir = (PlayerTarget.position + new Vector3(0,0.5f,0)) - muzzle.transform.position;
			if (Physics.Raycast (muzzle.transform.position, rayDir, out hitInfo, 100)) {
				if (hitInfo.collider.tag == "Player") 
				{
					Debug.DrawRay (muzzle.transform.position, rayDir, Color.red);
					// Inside FixedUpdate, Time.deltaTime is the fixed step. With a 0.02 s step and
					// FireRate 0.3, a shot lands about every 15 steps. Each shot deals
					// PlayerDamageApply; the muzzle flash shows on the firing step and is hidden
					// on the others.
					_fireRateCounter += Time.deltaTime;
					if (_fireRateCounter >= FireRate) {
						_fireRateCounter = 0;
						if (Audios) {
							Audios.PlayOneShot (FireSound);
						}
						muzzle.SetActive (true);
						PlayerTarget.GetComponent<FPSPlayer> ().ApplyDamage (PlayerDamageApply,null,false);
						// Each axis gets an offset between 0 and 0.25 added to the unnormalised
						// ray. The angular spread of the effect therefore shrinks as the player
						// gets farther away.
						Vector3 additiveVec = rayDir+new Vector3(Random.Range(0f,0.25f),Random.Range(0f,0.25f),Random.Range(0f,0.25f));
						Instantiate (BulletEffect,muzzle.transform.position, Quaternion.LookRotation(additiveVec) );

					} else 
					{
						muzzle.SetActive (false);

					}
			
				}
			}

		} else {
			muzzle.SetActive (false);


		}
	}
	#endregion
	/// <summary>
	/// Picks a random point within radius of the player and snaps it to the nearest navmesh
	/// position within the same radius, on area mask 1.
	/// </summary>
	Vector3 getRandomPoint(float radius)
	{
		Vector3 randomDir = Random.insideUnitSphere * radius;
		randomDir += PlayerTarget.position;
		NavMeshHit hit;
		NavMesh.SamplePosition (randomDir,out hit,radius,1);
		return hit.position;
	}
	void doReload()
	{
	}
	void doShoot(bool canShoot)
	{
		// Setting CanFire to false is what stops FixedUpdate firing. Passing false skips
		// everything else, so callers pair it with doRun or doIdle.
		CanFire = canShoot;
		if (canShoot) {
			StateID = Mathf.Lerp(StateID,3, Time.deltaTime*speedOfchange);
			StateID = Mathf.Clamp (StateID, 0, 3);


			// The aim is flattened to the horizontal, so the model only turns left or right toward
			// the player.
			Vector3 lookPos = PlayerTarget.position - transform.position;
			lookPos.y = 0;

			Quaternion rotation = Quaternion.LookRotation (lookPos);
			model.transform.rotation = Quaternion.Slerp (model.transform.rotation, rotation, Time.deltaTime * speedOfchange*2);

			if(agent.speed!=0)
			{
				agent.speed = 0;
				agent.acceleration = 100;
				agent.Stop ();
				agent.velocity = Vector3.zero;
			} 



		}
	}
	public void setAlert()
	{
		// Only the first call has any effect, so the alert line plays once. AlertDialogues must be
		// non-empty whenever an AudioSource is present.
		if (!isAlerted) {
			if (Audios) {
				Audios.PlayOneShot (AlertDialogues [Random.Range (0, AlertDialogues.Length)]);
			}
			isAlerted = true;

			// The player is looked up only if none was assigned. Followers then head for a random
			// point within 10 units of the player.
			if (PlayerTarget == null) {
				if (FindObjectOfType<FPSPlayer> ()) {
					PlayerTarget = FindObjectOfType<FPSPlayer> ().gameObject.transform;
					if (_AlertBehave == AlertBehave.FOLLOWER) {
						randomPoint = getRandomPoint (10f);
						agent.SetDestination (randomPoint);
						if (agent.destination != randomPoint)
							agent.SetDestination (randomPoint);
					}
				}

			}
		}
	}
	public bool getAlert()
	{
		return isAlerted;
	}
	public bool canAlertOthers()
	{
		return canAlertOther;
	}
	public float Health = 100;
	public void ApplyDamage(float _dmg, Vector3 _dir, string _hittedOn)
	{
		// Dead enemies ignore further hits; this matters because Destroy only takes effect at the
		// end of the frame.
		if (isDead) {
			return;
		}
		Health -= _dmg;
		// OnDead destroys the object, yet the rest of this call still runs. The kill is reported
		// to HitAnalyser with the hit part plus " Shot", and a hit animation is triggered.
		if (Health <= 0) {
			OnDead (_dir);
			isDead = true;
			if (FindObjectOfType<HitAnalyser> ()) {
				FindObjectOfType<HitAnalyser> ().OnSetHit (_hittedOn+" Shot", 23);
			}
		}
		// Any hit alerts an enemy that isn't alerted yet, including one standing idle.
		if (!getAlert ()) {
			setAlert();

		}
		// Integer Random.Range excludes the maximum, so the trigger is Hitted_1, Hitted_2 or
		// Hitted_3. Update checks the same name.
		hitReaction = "Hitted_"+Random.Range(1,4).ToString();
		animator.SetTrigger (hitReaction);



	}
	public float speedOfchange = 2;
	public float walkSpeed=1.5f,runSpeed=3.5f;
	string hitReaction=string.Empty;
	public float PlayerDamageApply = 3.5f;
	public float hitForce = 25;

	void OnDead(Vector3 dir)
	{
		if (FindObjectOfType<Greyman.OffScreenIndicator> ()) {
			FindObjectOfType<Greyman.OffScreenIndicator> ().RemoveIndicator (transform);
		}
		// Each rigidbody in the ragdoll copy gets an impulse along the hit direction. With
		// hitForce 25 and a 0.02 s fixed step the divisor is 2, so a unit direction gives 12.5.
		GameObject deadInst = Instantiate (DeadBody, model.transform.position, model.transform.rotation);
		foreach(Transform child in deadInst.GetComponentsInChildren<Transform> ())
		{
			if (child.gameObject.GetComponent<Rigidbody> ()) {
				child.gameObject.GetComponent<Rigidbody> ().AddForce (dir * hitForce/(Time.fixedDeltaTime*100),ForceMode.Impulse);
			}
		}
		lansaLor.GameManager.instance.updateTerroristKills ();
		Destroy (this.gameObject);
	}

	void Update () {

		// Once the level is completed or failed, every enemy drops its alert, stops firing and
		// parks at its own position each frame.
		if (lansaLor.GameManager.instance.gameState == lansaLor.GameState.Completed || lansaLor.GameManager.instance.gameState == lansaLor.GameState.Failed) {
			isAlerted = false;
			doShoot (false);
			doIdle ();
			agent.SetDestination (transform.position);
			muzzle.SetActive (false);
			return;
		}
		if (!isDead) {

			// The agent is stopped and no behaviour runs this frame in two cases. One is while the
			// enemy is frozen. The other is while layer 0 is in the latest hit-reaction state past
			// 90% of its clip.
			if ((animator.GetCurrentAnimatorStateInfo (0).IsName (hitReaction) && animator.GetCurrentAnimatorStateInfo (0).normalizedTime > 0.9f)||CanFreez) {
				if (agent.speed != 0) {
					agent.speed = 0;
					agent.velocity = Vector3.zero;
					agent.acceleration = 100;
					agent.Stop ();

				}
				return;
			}

			animator.SetFloat ("State_ID", StateID);
			if (!isAlerted) {
				if (_StartBehave == StartBehave.IDLE) {
					doIdle ();
				} else if (_StartBehave == StartBehave.WALKER)
				{
					// With no destination set, remainingDistance starts below 0.5, so a walker
					// first waits StayTime. Walkers need at least one waypoint. Without isRandom,
					// three points are visited in the order 1, 2, 0, 1 and so on.
					if (agent.remainingDistance < 0.5f) {
						stayTimer += Time.deltaTime;
						if (stayTimer >= StayTime) {
							stayTimer = 0;
							if (isRandom) {
								indexOfPosition = Random.Range (0, _totalWaypoints.Count);
								if (agent.destination != _totalWaypoints [indexOfPosition])
									agent.SetDestination (_totalWaypoints [indexOfPosition]);
							} else {
								indexOfPosition++;
								if (indexOfPosition >= _totalWaypoints.Count)
									indexOfPosition = 0;
								if (agent.destination != _totalWaypoints [indexOfPosition])
									agent.SetDestination (_totalWaypoints [indexOfPosition]);
							}
						}
						doIdle ();
					} else {
						doWalk ();
					}
				}
			} else {
				// When alerted without a target, the enemy finds the player and returns for this
				// frame, so movement starts on the next frame.
				if (PlayerTarget == null) {
					if (FindObjectOfType<FPSPlayer> ()) {
						PlayerTarget = FindObjectOfType<FPSPlayer> ().gameObject.transform;
						randomPoint = getRandomPoint (10f); 
						agent.SetDestination (randomPoint);
						if (agent.destination != randomPoint) {
							agent.SetDestination (randomPoint);
						}
					}
					return;
				}
				if (_AlertBehave == AlertBehave.FOLLOWER) {
					// Inside ShootingDistance, a follower fires from a reached spot for ShootTime
					// seconds, then picks a new point near the player. Outside it, the follower
					// chases the player's position directly.
					if (Vector3.Distance (PlayerTarget.position, transform.position) < ShootingDistance) {
						if (agent.remainingDistance < 1.0f) {

							// shootTimer isn't reset when the enemy leaves range, so time already
							// spent shooting carries over to the next stop.
							shootTimer += Time.deltaTime;
							if (shootTimer >= ShootTime) {
								shootTimer = 0;
								randomPoint = getRandomPoint (10f); 
								agent.SetDestination (randomPoint);
								if (agent.destination != randomPoint) {
									agent.SetDestination (randomPoint);
								}

							} else {

								doShoot (true);
							}
						} else {
							doRun();
							doShoot(false);
							// The agent's destination is snapped to the navmesh, so it rarely
							// equals randomPoint exactly. This can re-pick a point on most frames
							// while running.
							if (agent.destination != randomPoint) {
								randomPoint = getRandomPoint (10f); 
								agent.SetDestination (randomPoint);
							}

						}
					} else {
						doRun ();
						doShoot(false);
						if (agent.destination != PlayerTarget.position)
							agent.SetDestination (PlayerTarget.position);
					}
				} else if (_AlertBehave == AlertBehave.WAYPOINTS) {
					// Waypoint enemies shoot from each point for ShootTime seconds whatever their
					// distance to the player; the raycast in FixedUpdate decides whether shots
					// hit. They then move to the next point, chosen as in the patrol branch.
					if (agent.remainingDistance < 0.5f) {
						shootTimer += Time.deltaTime;
						if (shootTimer >= ShootTime) {
							shootTimer = 0;
							if (isRandom) {
								indexOfPosition = Random.Range (0, _totalWaypoints.Count);
								if (agent.destination != _totalWaypoints [indexOfPosition])
									agent.SetDestination (_totalWaypoints [indexOfPosition]);
							} else {
								indexOfPosition++;
								if (indexOfPosition >= _totalWaypoints.Count)
									indexOfPosition = 0;
								if (agent.destination != _totalWaypoints [indexOfPosition])
									agent.SetDestination (_totalWaypoints [indexOfPosition]);
							}

						}
						else {
							doShoot(true);
						}
					} else {
						doRun ();
						doShoot(false);
					}
				}
			}
		}
	}
}
