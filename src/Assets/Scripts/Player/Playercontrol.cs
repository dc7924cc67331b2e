/*
 * Moves the player sideways from on-screen or keyboard input and applies its own capped vertical
 * acceleration, switching to a climb once PlayerStats sets uping. Start runs Init, which caches
 * components and the two foot bones, reads speeds from PlayerModel and, in level mode,
 * LevelModeModel, then keeps the object alive across scene loads. Each Update reads input into
 * Status and inputX, applies sideways acceleration or damping, then pulls vertical speed down
 * toward -DSpeedLimit or up toward USpeedLimit, and raycasts from both feet to drive the grounded
 * animation. Facing is set by flipping the skeleton's ScaleX when the remembered direction
 * changes.
 */
using Spine;
using Spine.Unity;
using System.Linq;
using UnityEngine;


// ???????????????????????????
public class Playercontrol : MonoBehaviour
{

	private float Starttime;

	// ????????? 
	private Transform Thistransform;

	//???????????????
	public Rigidbody2D Thisrig2d;

	//????
	private float LeftV;

	private float InitLeftV;

	private float RightV;

	private float InitRightV;

	private float InitDownSpeed;

	//?????????????
	public float DownSpeedGap = -8f;

	/// <summary>
	/// Largest downward speed; vertical speed is clamped to -DSpeedLimit.
	/// </summary>
	public float DSpeedLimit = 8f;

	public float HSpeedLimit = 6f;

	public float HSpeedGap = 15f;

	/// <summary>
	/// Largest upward speed in both vertical branches.
	/// </summary>
	public float USpeedLimit = 8f;

	/// <summary>
	/// Negative, so subtracting it in the climb branch accelerates upward.
	/// </summary>
	public float USpeedGap = -8f;

	/// <summary>
	/// Lerp factor per second for ground damping; at 100 it clamps to 1 and stops sideways motion
	/// within one frame.
	/// </summary>
	public float HSpeedReduceInGround = 100f;

	public float HSpeedReduceInSky = 0.25f;

	/// <summary>
	/// Button direction: -1 left, 0 none, 1 right.
	/// </summary>
	public int Status = 0;

	/// <summary>
	/// Last direction asked for, kept after input stops.
	/// </summary>
	public int InputBarStatus = 0;

	private int _status;

	/// <summary>
	/// Direction last applied to facing; starts at 1.
	/// </summary>
	private int _inputbarstatus = 1;

	//??????
	public bool uping = false;

	//???
	public bool isGrounded;

	//???????,?????
	public bool canMove;

	//??????
	public float inputThreshold = 0.1f;

	public UIinputController InputController;

	//????????
	public Animator m_Animator;

	//???
	public Hookcontrol Hook;

	//?????(??????????????)
	public DownAttackCheck DownAttackCheck;

	//?????????????
	public bool isPrepareAttack;

	private float inputX;

	private float inputY;

	private SkeletonMecanim skeletonMecanim;

	private Spine.Bone zuojiao;

	private Spine.Bone youjiao;

	//????
	//????
	public void LevelModeInit()
	{
		LevelModeModel model = DataTable.GetModel<LevelModeModel>();
		DSpeedLimit = model.DSpeedLimit;
		HSpeedLimit = model.HSpeedLimit;
		USpeedLimit = model.USpeedLimit;
		DownSpeedGap = model.DownSpeedGap;
		DownSpeedGap = model.DownSpeedGap;
		Debug.Log("levelmodeinit");
	}

	//????
	public void InfiModeInit()
	{
		// Only fetches the model, so infinite mode keeps the PlayerModel and inspector speeds.
		DataTable.GetModel<InfiModeModel>();
		Debug.Log("infimodeinit");
	}

	//???
	public void Init()
	{
		// PlayerToSetLevel -1 takes neither mode branch here.
		Thistransform = GetComponent<Transform>();
		Thisrig2d = GetComponent<Rigidbody2D>();
		m_Animator = GetComponent<Animator>();
		Hook = GameObject.FindGameObjectWithTag("Hook").GetComponent<Hookcontrol>();
		DownAttackCheck = transform.Find("DownAttackCheckArea").GetComponent<DownAttackCheck>();
		skeletonMecanim = GetComponent<SkeletonMecanim>();
		zuojiao = skeletonMecanim.skeleton.FindBone("zuijiao");
		youjiao = skeletonMecanim.skeleton.FindBone("youjiao");
		PlayerStats playerStats = GetComponent<PlayerStats>();
		PlayerModel model = DataTable.GetModel<PlayerModel>();
		HSpeedLimit = model.V;
		HSpeedGap = model.VGap;
		if (playerStats.PlayerToSetLevel == 0)
		{
			InfiModeInit();
		}
		else if (playerStats.PlayerToSetLevel > 0)
		{
			LevelModeInit();
		}
		InitLeftV = -1f;
		LeftV = InitLeftV;
		InitRightV = 1f;
		RightV = InitRightV;
		InitDownSpeed = -1f;
		Thisrig2d.freezeRotation = true;
		Status = 0;
		InputBarStatus = 0;
		inputX = 0f;
		inputY = 0f;
		uping = false;
		isPrepareAttack = false;
		InputController = GameObject.FindGameObjectWithTag("InputScrollBar").GetComponent<UIinputController>();
	}

	private void Start()
	{
		Init();
		// The player persists across scene loads, so Init runs once.
		DontDestroyOnLoad(gameObject);
	}

	//????HSpeed??,?????????????????0.02??????????,status 1:??->?,2:??->?
	private void CHorizontalVelocity(int status, float x, float y)
	{
		// Buttons (status ±1) add HSpeedGap per second while speed is within HSpeedLimit; analog x
		// sets speed directly to HSpeedLimit * x. With no input, air damping removes a fraction
		// 0.25 * 6 * 0.016 = 0.024 of the speed per frame at 60 fps; below 0.03 it snaps to 0.
		if (status == 0 && x == 0f)
		{
			if (Mathf.Abs(Thisrig2d.velocity.x) > 0.03f)
			{
				float reduceV = !isGrounded ? Mathf.Lerp(0f, Thisrig2d.velocity.x, HSpeedReduceInSky * HSpeedLimit * Time.deltaTime) : Mathf.Lerp(0f, Thisrig2d.velocity.x, HSpeedReduceInGround * Time.deltaTime);
				Thisrig2d.velocity -= new Vector2(reduceV, 0f);
			}
			else
			{
				Thisrig2d.velocity = new Vector2(0f, Thisrig2d.velocity.y);
			}
		}
		else if (status == -1)
		{
			if (Thisrig2d.velocity.x >= -HSpeedLimit)
			{
				Thisrig2d.velocity += new Vector2(-HSpeedGap * Time.deltaTime, 0f);
			}
		}
		else if (status == 1)
		{
			if (Thisrig2d.velocity.x <= HSpeedLimit)
			{
				Thisrig2d.velocity += new Vector2(HSpeedGap * Time.deltaTime, 0f);
			}
		}
		else if (x > 0f)
		{
			if (Mathf.Abs(Thisrig2d.velocity.x) <= HSpeedLimit)
			{
				Thisrig2d.velocity = new Vector2(HSpeedLimit * x, Thisrig2d.velocity.y);
			}
		}
		else if (x < 0f && Mathf.Abs(Thisrig2d.velocity.x) <= HSpeedLimit)
		{
			Thisrig2d.velocity = new Vector2(HSpeedLimit * x, Thisrig2d.velocity.y);
		}
	}

	//?????
	private void CHorizontalVelocity(int status)
	{
		// Button-only variant that always uses ground damping.
		if (status == 0)
		{
			if (Mathf.Abs(Thisrig2d.velocity.x) > 0.03f)
			{
				float reduceV = Mathf.Lerp(0f, Thisrig2d.velocity.x, HSpeedReduceInGround * Time.deltaTime);
				Thisrig2d.velocity -= new Vector2(reduceV, 0f);
			}
			else
			{
				Thisrig2d.velocity = new Vector2(0f, Thisrig2d.velocity.y);
			}
		}
		if (status == -1 && Thisrig2d.velocity.x >= -HSpeedLimit)
		{
			Thisrig2d.velocity += new Vector2(-HSpeedGap * Time.deltaTime, 0f);
		}
		if (status == 1 && Thisrig2d.velocity.x <= HSpeedLimit)
		{
			Thisrig2d.velocity += new Vector2(HSpeedGap * Time.deltaTime, 0f);
		}
	}

	private void GetStatus()
	{
		// Analog input below inputThreshold counts as 0; keys override the touch controls, and
		// Status returns to 0 only when no key is held and the touch control reports None.
		if (!InputController.UIinputType)
		{
			float x = InputController.Input.x;
			if (x <= -inputThreshold)
			{
				inputX = x;
				InputBarStatus = -1;
			}
			else if (x >= inputThreshold)
			{
				inputX = x;
				InputBarStatus = 1;
			}
			else
			{
				inputX = 0f;
			}
		}
		else if (InputController.UIinputType)
		{
			if (InputController.Status == UIinputArea.Status.Left)
			{
				Status = -1;
				InputBarStatus = -1;
			}
			else if (InputController.Status == UIinputArea.Status.Right)
			{
				Status = 1;
				InputBarStatus = 1;
			}
		}
		if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
		{
			Status = -1;
			InputBarStatus = -1;
		}
		else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
		{
			Status = 1;
			InputBarStatus = 1;
		}
		else if (InputController.Status == UIinputArea.Status.None)
		{
			Status = 0;
		}
		// TurnBack receives the stored direction before it is updated.
		if (_inputbarstatus != InputBarStatus && InputBarStatus != 0)
		{
			TurnBack(_inputbarstatus);
		}
		if (InputBarStatus != 0)
		{
			_inputbarstatus = InputBarStatus;
		}
	}

	//??????
	public void Turn(bool Left)
	{
		// Lets other code set facing through the same path as GetStatus.
		if (Left)
		{
			InputBarStatus = -1;
		}
		else
		{
			InputBarStatus = 1;
		}
		if (_inputbarstatus != InputBarStatus && InputBarStatus != 0)
		{
			TurnBack(_inputbarstatus);
		}
		if (InputBarStatus != 0)
		{
			_inputbarstatus = InputBarStatus;
		}
	}

	//???????????????????????????????????????
	private void TurnBack(float status)
	{
		// Zero is skipped so ScaleX never becomes 0.
		if (status != 0f)
		{
			skeletonMecanim.skeleton.ScaleX = status;
		}
	}

	//????
	public void OnAttack()
	{
		// Dead players cannot attack; the hook is flagged so it acts on the attack.
		if (!GetComponent<PlayerStats>().isDeath)
		{
			Debug.Log("OnAttack");
			m_Animator.SetTrigger("isAttack");
			Hook.IsAttack = true;
		}
	}

	/// <summary>
	/// ??,?????y?
	/// </summary>
	/// <returns></returns>
	private bool CheckIsGrounded()
	{
		// Ray length grows with vertical speed, at least 1: falling at 8 gives 1.6. A hit from
		// either foot on the Ground or GroundEditor layers counts, and isGrounded is stored for
		// PlayerStats.Hurt.
		var distance = Mathf.Max(Mathf.Abs(Thisrig2d.velocity.y) * 0.2f, 1f);
		Debug.DrawLine(zuojiao.GetWorldPosition(transform), zuojiao.GetWorldPosition(transform) + Vector3.down * distance, Color.red);
		Debug.DrawLine(youjiao.GetWorldPosition(transform), youjiao.GetWorldPosition(transform) + Vector3.down * distance, Color.red);
		var cast1 = Physics2D.Raycast(zuojiao.GetWorldPosition(transform), Vector2.down, distance, LayerMask.GetMask("Ground", "GroundEditor"));
		if (Physics2D.Raycast(youjiao.GetWorldPosition(transform), Vector2.down, distance, LayerMask.GetMask("Ground", "GroundEditor")) ||
			cast1)
		{
			isGrounded = true;
			return true;
		}
		isGrounded = false;
		return false;
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.gameObject.tag == "Ground")
		{
			AudioController.Instance.PlaySound("crashwall");
		}
	}

	// Update is called once per frame
	//??????????
	//??????????
	//???????????
	private void Update()
	{
		// Dead players skip all movement, but the T toggle below still works.
		if (!gameObject.GetComponent<PlayerStats>().isDeath)
		{
			if (canMove)
			{
				GetStatus();
				CHorizontalVelocity(Status, inputX, inputY);
			}
			if (!uping)
			{
				//????
				if (Thisrig2d.velocity.y >= -DSpeedLimit && Thisrig2d.velocity.y < USpeedLimit)
				{
					Thisrig2d.velocity += new Vector2(0f, DownSpeedGap * Time.deltaTime);
				}
				else if (Thisrig2d.velocity.y >= USpeedLimit)
				{
					Thisrig2d.velocity = new Vector2(Thisrig2d.velocity.x, USpeedLimit);
					Thisrig2d.velocity += new Vector2(0f, DownSpeedGap * Time.deltaTime);
				}
				else
				{
					Thisrig2d.velocity = new Vector2(Thisrig2d.velocity.x, -DSpeedLimit);
				}
				if (!CheckIsGrounded())
				{
					m_Animator.SetBool("isGround", false);
				}
				else
				{
					if (canMove)
					{
						// Running speed as a fraction of HSpeedLimit.
						m_Animator.SetFloat("Velocity", Mathf.Abs(Thisrig2d.velocity.x / HSpeedLimit));
					}
					m_Animator.SetBool("isGround", true);
				}
			}
			else if (uping)
			{
				// A player falling faster than -DSpeedLimit is snapped straight to +USpeedLimit;
				// inside the range, speed rises by -USpeedGap per second.
				if (Thisrig2d.velocity.y <= USpeedLimit && Thisrig2d.velocity.y > -DSpeedLimit)
				{
					Thisrig2d.velocity -= new Vector2(0f, USpeedGap * Time.deltaTime);
					m_Animator.SetBool("isGround", false);
				}
				else if (Thisrig2d.velocity.y < -DSpeedLimit)
				{
					Thisrig2d.velocity = new Vector2(Thisrig2d.velocity.x, USpeedLimit);
					Thisrig2d.velocity -= new Vector2(0f, USpeedGap * Time.deltaTime);
				}
				else
				{
					Thisrig2d.velocity = new Vector2(Thisrig2d.velocity.x, USpeedLimit);
				}
			}
		}
		if (Input.GetKeyDown(KeyCode.T))
		{
			InputController.UIinputType = !InputController.UIinputType;
		}
	}

	//--??--
	public void OnAttackEndEvent()
	{
		// Ends the down attack in DownAttackCheck.
		Debug.Log("AttacksEndEvent  " + Time.time);
		DownAttackCheck.AttackEnd();
	}

	//UI?????
	public static void PlayerLock(Vector3 playerposition)
	{
		// Finds the player by tag, moves it, forces facing right and hides the input bar.
		GameObject.FindGameObjectWithTag("Player").transform.position = playerposition;
		if (GameObject.FindGameObjectWithTag("Player").GetComponent<SkeletonMecanim>().skeleton.ScaleX < 0f)
		{
			GameObject.FindGameObjectWithTag("Player").GetComponent<Playercontrol>()._inputbarstatus = 1;
			GameObject.FindGameObjectWithTag("Player").GetComponent<SkeletonMecanim>().skeleton.ScaleX = 1f;
		}
		GameObject.FindGameObjectWithTag("InputScrollBar").GetComponent<CanvasGroup>().alpha = 0f;
	}
}
