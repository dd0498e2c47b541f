using UnityEngine;

/// <summary>
/// Stationary enemy. Once the player enters its sphere trigger, it turns toward the player and
/// fires a burst every few seconds.
/// </summary>
public class StaticAI : MonoBehaviour 
{
	/// <summary>
	/// The range.
	/// </summary>
	public float range = 100.00f;
	
	/// <summary>
	/// The inaccuracy.
	/// </summary>
	public float inaccuracy = 0.50f;
	
	/// <summary>
	/// The fire rate.
	/// </summary>
	public float fireRate = 0.097f;
	
	/// <summary>
	/// The force.
	/// </summary>
	public float force = 20.0f;
	
	/// <summary>
	/// The damage.
	/// </summary>
	public float damage = 10.0f;
	
	/// <summary>
	/// The bullets per clip.
	/// </summary>
	public int bulletsPerClip = 50;
	
	/// <summary>
	/// The ammo.
	/// </summary>
	public int ammo = 150;
	
	/// <summary>
	/// The reload time.
	/// </summary>
	public float reloadTime = 1.75f;
	
	/// <summary>
	/// The done shooting.
	/// </summary>
	private bool doneShooting = true;
	
	private Transform myTransform;

	/// <summary>
	/// The number of shots in a burst.
	/// </summary>
	public int burstShots;
	public int randomShots;

	/// <summary>
	/// The damage amt.
	/// </summary>
	private float damageAmt;
	
	/// <summary>
	/// The shots fired.
	/// </summary>
	private int shotsFired = 0;

	private bool randBurstState;
	private int randShotsAmt;
	
	/// <summary>
	/// Sets a value indicating whether this <see cref="StaticAI"/> is shooting.
	/// </summary>
	/// <value>
	/// <c>true</c> if shooting; otherwise, <c>false</c>.
	/// </value>
	private bool shooting = false;
	
	/// <summary>
	/// Sets a value indicating whether this <see cref="StaticAI"/> is reloading.
	/// </summary>
	/// <value>
	/// <c>true</c> if reloading; otherwise, <c>false</c>.
	/// </value>
	private bool reloading = false;
	
	/// <summary>
	/// The hit particles.
	/// </summary>
	public ParticleEmitter hitParticles;
	
	/// <summary>
	/// The muzzle flash.
	/// </summary>
	public Renderer muzzleFlash;

	/// <summary>
	/// The muzzle flash state.
	/// </summary>
	bool mFlashState = false;

	/// <summary>
	/// The firesnd.
	/// </summary>
	public AudioClip firesnd;
	
	/// <summary>
	/// The reloadsnd.
	/// </summary>
	public AudioClip reloadsnd;
	
	/// <summary>
	/// The noammosnd.
	/// </summary>
	public AudioClip noammosnd;
	
	/// <summary>
	/// The bullets left.
	/// </summary>
	private int bulletsLeft;
	
	/// <summary>
	/// The shoot start time.
	/// </summary>
	float shootStartTime;
	
	/// <summary>
	/// The shoot elapsed time.
	/// </summary>
	float shootElapsedTime;
	
	/// <summary>
	/// The target.
	/// </summary>
	public Transform target;

	/// <summary>
	/// The player detected
	/// </summary>
	private bool playerDetected;
	
	/// <summary>
	/// The object with anims.
	/// </summary>
	public GameObject objectWithAnims;

	/// <summary>
	/// The fireSndRandPitch
	/// </summary>
	public float fireSndRandPitch = 0.86f;
		
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
	   	myTransform	= transform;
		
		hitParticles = GetComponentInChildren<ParticleEmitter>();

		if(hitParticles)
		{
			hitParticles.emit = false;
		}
		
		bulletsLeft = bulletsPerClip;
		// Start in the past so the first shot is not held back. With fireRate 0.097 the start is
		// -0.194, so elapsed time is already at least fireRate.
		shootStartTime = -fireRate * 2;
	}
	
	void Update() 
	{
		if(GameController.playerHealth < 1 || GameController.gamePaused)
		{
			return;
		}

		if(playerDetected)
		{
			Vector3 relativePos = target.position - transform.position;
			Quaternion rotation = Quaternion.LookRotation(relativePos);
			
			// Turns at most 250 degrees per second toward the target.
			transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, 250.0f * Time.deltaTime);
		}
		
		shootElapsedTime = Time.time - shootStartTime;
		
		if(shootElapsedTime >= fireRate)
			shooting = false;
		
		// Keeps calling Fire until the burst count is reached. Fire only shoots once fireRate has
		// passed, so the shots are fireRate apart.
		if(!doneShooting && shotsFired < burstShots + randShotsAmt)
		{
			Fire();

			if(!randBurstState)
			{
				// The int overload excludes the max, so the burst gets 0 to randomShots - 1 extra
				// shots. It is drawn once per burst.
				randShotsAmt = Random.Range(0, randomShots);
				randBurstState = true;
			}
		}
		
		else
		{
			doneShooting = true;

			// Resetting here lets the next invoked Fire start a new burst.
			shotsFired = 0;

			randBurstState = false;
		}

	}
	
	void LateUpdate () 
	{
	 	if(muzzleFlash) 
		{
			// The flash shows for the first third of each interval, about 0.032 s at the default
			// fireRate. mFlashState is consumed, so it is enabled once per shot.
			if(shootElapsedTime < fireRate / 3)
			{
				if(mFlashState) 
				{
					muzzleFlash.enabled = true;

					mFlashState = false;
				}
			}
			
			else
			{
				if(!mFlashState)
		       		muzzleFlash.enabled = false;
			}

	   }
	}
	
	void Fire() 
	{
		// Fire is also invoked every 4 s, outside Update's check, so it holds fire itself.
		if(GameController.playerHealth < 1 || GameController.gamePaused)
			return;

		objectWithAnims.GetComponent<Animation>().CrossFade("shoot");

		if(bulletsLeft == 0) 
			return;
		
		if(!reloading) 
		{
			if(!shooting) 
			{
				FireOneShot();
				
				shootStartTime = Time.time;
				
				shooting = true;
				
				doneShooting = false;
			}
			
			else if(shootElapsedTime >= fireRate) 
			{
				shooting = false;
			}
		}
		
		else 
		{
			shooting = false;
		}
	}
	
	void FireOneShot() 
	{
		// The float overload is inclusive, giving damage to double damage (10 to 20 by default).
		damageAmt = Random.Range(damage, (damage + damage));
		
		target.GetComponent<FPSPlayer>().ApplyDamage(damageAmt);
	
		GetComponent<AudioSource>().clip = firesnd;
		GetComponent<AudioSource>().pitch = Random.Range(fireSndRandPitch, 1);
		// Scales by the inverse of the source volume so every shot plays at an effective 0.9.
		GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip, 0.9f / GetComponent<AudioSource>().volume);
		
		shotsFired ++;

		mFlashState = true;
		
		enabled = true;
	}
	
	int GetBulletsLeft() 
	{
		return bulletsLeft;
	}
	
	void OnTriggerEnter(Collider collision)
	{
		if(collision.gameObject.name == "!!!FPS Player")
		{
			// The first burst starts after 1 s, then a new one every 4 s.
			InvokeRepeating("Fire", 1, 4);

			// Disabling the trigger makes detection happen once, so InvokeRepeating is never
			// started twice.
			gameObject.GetComponent<SphereCollider>().enabled = false;

			playerDetected = true;
		}
	}
}
