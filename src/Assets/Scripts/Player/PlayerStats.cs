/*
 * Tracks the player's health, diamonds, depth and rope budget, and runs damage, the hurt cooldown,
 * low-HP flashing, death and rebirth. Start calls Init, which loads sounds, finds the stats UI and
 * the down-attack area, then copies starting values from the infinite-mode or level-mode data
 * model according to PlayerToSetLevel. Each Update first checks for death; it also measures
 * descent below a fixed start height, forces the climb back up when the rope runs out, ticks the
 * hurt cooldown and flashes the sprite when HP is low. Skills change public fields such as
 * afraidtodie or KillEnemyGetsDia, which Hurt and the chance checks then read. Diamond changes
 * made through SetDiamond are written back into the active mode's model.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TapTap.Achievement;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerStats : MonoBehaviour
{
	private AudioClip HurtAudio;

	private AudioClip DeathAudio;

	private AudioClip AttackRockAudio;

	private AudioClip AttackEnemyAudio;

	public DownAttackCheck DownAttackCheck;

	//????
	public float Depth = 0;

	//??????(??)
	public float RestDepth;

	//?????(???????)
	public float InitDepth = 0;

	//??????????(????????)
	public float CanuseDepth;

	//?????????????
	public float DepthRecord;

	//?????????
	public float deldepth;

	//??
	public float HP;

	//?????
	public float TotalHP;

	//????????????
	private float startheight;

	//??
	public int DiamondNum;

	//?????
	public int GemNum;

	//????????????
	public bool isDeath = false;

	//????
	public int RebornChance = 0;

	//???????
	public Animator m_Animator;

	//????????????7%???????
	public float KillEnemyGetsDia = 0;

	//????????????
	public float KillEnemyHeals = 0;

	//??????10%???????
	public float DoubleDiamonds = 0;

	//??????
	public int PlayerGamingStatus;

	//????????3?
	public int HitEnemyDepthAdd;

	//????????1?
	public int HitMineralDepthAdd;

	//???????????
	public bool ifDeposit;

	//?????????
	public bool ifMagnet;

	//???????????
	public bool ifBloodGem;

	//????????HP??
	public int BloodGemAdd;

	//??????????????
	public bool ifHurtGetsDepth;

	//???????????
	public int HurtGetsDepth;

	//????????????
	public int AttackNum;

	//???????SkillShop?????
	public bool _SkillShopShow;

	//????????????????????(???????????)
	public bool _FirstSkill;

	//????????
	public bool inNet = false;

	//?????ID
	public int _MapID;

	//??????
	private GameObject player;

	//??UI
	private UIControl UIstats;

	//?????????
	public List<int> CurrentMapList = new List<int>();
	//------------dev------------
	//??????
	public bool condition;

	//?????????
	public float passspeed;

	//????
	public int Damage = 1;
	//???????
	public bool canhurt;

	//??hurtCD??????????
	public float hurtcdtime;

	//??hurtcd???
	private float counttime = 0;

	//??????????????(??:LevelData)
	public int PlayerToSetLevel;
	//?????????
	public bool afraidtodie;
	//???????????????
	public int atdCost;

	// ???????????????
	public Dictionary<int, BaseSkill> OwnedSkills
	{
		// Each read searches the scene for the object tagged SkillController, so callers pay for a
		// lookup every time.
		get
		{
			return GameObject.FindGameObjectWithTag("SkillController").GetComponent<SkillController>().OwnedSkills;
		}
	}

	/// <summary>
	/// HP is capped at TotalHP and the heal achievement is credited only with what was actually
	/// restored: with HP 3 and TotalHP 5, Heal(4) credits 2 and sets HP to 5.
	/// </summary>
	public void Heal(int i)
	{
		if (HP + i <= TotalHP)
		{
			HP += i;
			AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.HundredHeal, i);
		}
		else
		{
			AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.HundredHeal, TotalHP - HP);
			HP = TotalHP;
		}
	}

	/// <summary>
	/// The integer Random.Range(0, 100) yields 0 to 99, so DoubleDiamonds works as a percentage: 10
	/// succeeds on rolls 0 to 9, 0 never succeeds, 100 or more always does.
	/// </summary>
	public bool isDoubleDiamond()
	{
		int random = Random.Range(0, 100);
		Debug.Log($"isDoubleDiamond random {random}");
		if (random < DoubleDiamonds)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same percentage roll as isDoubleDiamond, against KillEnemyGetsDia.
	/// </summary>
	public bool isKillEnemyGetsDiamond()
	{
		int random = Random.Range(0, 100);
		Debug.Log($"isKillEnemyGetsDiamond random {random}");
		if (random < KillEnemyGetsDia)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same percentage roll, against KillEnemyHeals.
	/// </summary>
	public bool isKillEnemyHeals()
	{
		int random = Random.Range(0, 100);
		Debug.Log($"isKillEnemyHeals random {random}");
		if (random < KillEnemyHeals)
		{
			return true;
		}
		return false;
	}

	//????
	//????
	public void LevelModeInit()
	{
		// HP starts full, and DepthRecord starts equal to CanuseDepth, the rope length the run may
		// descend.
		LevelModeModel model = DataTable.GetModel<LevelModeModel>();
		TotalHP = model.TotalHP;
		HP = TotalHP;
		DiamondNum = model.DiamondNum;
		GemNum = model.GemNum;
		CanuseDepth = model.CanuseDepth;
		DepthRecord = CanuseDepth;
		DoubleDiamonds = model.DoubleDiamonds;
		KillEnemyGetsDia = model.KillEnemyGetsDia;
		KillEnemyHeals = model.KillEnemyHeals;
		Debug.Log("levelmodeinit");
	}

	//????
	public void InfiModeInit()
	{
		// When the saved run is not in progress (_Gaming false) the infinite-mode table is cleared
		// first; HP comes from the model rather than TotalHP, so a resumed run keeps its damage.
		InfiModeModel model = DataTable.GetModel<InfiModeModel>();
		_MapID = model._MapID;
		if (!model._Gaming)
		{
			DataTable.ClearInfiModeModel();
			Debug.Log("重置数据表");
		}
		TotalHP = model.TotalHP;
		HP = model.HP;
		DiamondNum = model.DiamondNum;
		CanuseDepth = model.CanuseDepth;
		DepthRecord = CanuseDepth;
		_FirstSkill = model._FirstSkill;
		_SkillShopShow = model._SkillShopShow;
		RebornChance = model.RebornChance;
		GemNum = model._GemNum;
		Damage = model._Damage;
		Debug.Log("infimodeinit");
	}

	//??????
	public void Hurt(float damage, int instanceId = -1, bool isprotect = false)
	{
		// A hit whose source instance is already in DownAttackCheck.AttackHashMap is ignored; -1
		// means no source and skips this check.
		if (-1 != instanceId && DownAttackCheck.AttackHashMap.ContainsKey(instanceId))
		{
			return;
		}
		if (TA.Instance)
		{
			// Each map spans 10 depth units starting at depth 5: depth 27 gives (27 - 5) / 10 = 2,
			// so CurrentMapList[2] is reported; deeper values fall back to the last entry.
			var mapId = (int)(Depth - 5) / 10;
			if (mapId < CurrentMapList.Count)
			{
				TA.Instance.Track_HURT(GemNum + 1, HP, CurrentMapList[mapId]);
			}
			else
			{
				TA.Instance.Track_HURT(GemNum + 1, HP, CurrentMapList[CurrentMapList.Count - 1]);
			}
		}
		// The achievement step and vibration happen for every hit that passes the source check,
		// even one with zero damage.
		AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.FiveHurt, 1f);
		if (inNet)
		{
			AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.HurtWhenNet, 1f);
		}
		Debug.Log("Hurt  " + canhurt);
		PhoneVibrate.Instance.HardVibrate();
		// Zero or negative damage stops here: no HP loss, no cooldown and no hit animation.
		if (damage > 0f)
		{
			AudioController.Instance.PlaySound("受伤");
			// With afraidtodie set, once HP is at or below 1 the hit is paid in diamonds at damage
			// * atdCost when affordable: damage 1 with atdCost 20 costs 20 diamonds and HP stays;
			// otherwise HP drops as usual.
			if (!afraidtodie)
			{
				HP -= damage;
			}
			else if (HP > 1f)
			{
				HP -= damage;
			}
			else if (DiamondNum >= damage * atdCost)
			{
				DiamondNum -= (int)(damage * atdCost);
			}
			else
			{
				HP -= damage;
			}
			// Starts the invulnerability window that HurtCD counts down in Update.
			canhurt = false;
			m_Animator.SetTrigger("isHit");
			if (ifHurtGetsDepth)
			{
				// Raising DepthRecord lengthens the rope, so RestDepth grows on the next Update; a
				// floating "+N米" label is shown through DownAttackCheck.
				DepthRecord += HurtGetsDepth;
				GameObject obj = Instantiate(Resources.Load("Prefabs/DepthUpdate") as GameObject, GameObject.FindGameObjectWithTag("FlowTextCanvas").GetComponent<Canvas>().transform);
				obj.transform.Find("Text").GetComponent<Text>().text = "+" + HurtGetsDepth + "米";
				StartCoroutine(DownAttackCheck.DepthUpdateShow(1f, obj, transform.position));
			}
			// Protected hits taken on the ground add an upward velocity of 6.
			if (isprotect && GetComponent<Playercontrol>().isGrounded)
			{
				Debug.Log("hurt protect jump");
				GetComponent<Rigidbody2D>().velocity += Vector2.up * 6f;
			}
		}
	}

	//????
	public void GetProtect(float protectDuration)
	{
		// counttime starts below zero so the window lasts protectDuration: with hurtcdtime 2 and
		// protectDuration 5 it starts at -3 and HurtCD needs 5 seconds to reach 2.
		if (canhurt)
		{
			canhurt = false;
		}
		counttime = hurtcdtime - protectDuration;
	}

	//???
	public void Init()
	{
		// Sounds load from Resources by name; PlayerToSetLevel 0 and -1 both use infinite mode,
		// positive values use level mode, and any other negative value loads neither.
		m_Animator = GetComponent<Animator>();
		HurtAudio = Resources.Load("Sound/受伤", typeof(AudioClip)) as AudioClip;
		DeathAudio = Resources.Load("Sound/死亡", typeof(AudioClip)) as AudioClip;
		AttackEnemyAudio = Resources.Load("Sound/攻击怪物", typeof(AudioClip)) as AudioClip;
		AttackRockAudio = Resources.Load("Sound/敲碎石头", typeof(AudioClip)) as AudioClip;
		UIstats = GameObject.FindGameObjectWithTag("StatsUI").GetComponentInChildren<UIControl>();
		DownAttackCheck = transform.Find("DownAttackCheckArea").GetComponent<DownAttackCheck>();
		inNet = false;
		if (PlayerToSetLevel == 0)
		{
			InfiModeInit();
		}
		else if (PlayerToSetLevel > 0)
		{
			LevelModeInit();
		}else if(PlayerToSetLevel == -1)
        {
			InfiModeInit();
        }
		// Depth restarts at 0, and y = 7 is the world height from which descent is measured.
		Depth = 0f;
		player = GameObject.FindGameObjectWithTag("Player");
		startheight = 7f;
		condition = true;
		canhurt = true;
		isDeath = false;
		DepthRecord = CanuseDepth;
	}

	//???????
	public void CountDepth()
	{
		// Depth moves by at most one unit per frame and settles near the ceiling of the distance
		// below startheight: 3.4 below raises Depth to 4, and it only drops back once the distance
		// is a full unit less, e.g. 2.9 takes it to 3.
		if (!(player.transform.position.y > startheight))
		{
			deldepth = startheight - player.transform.position.y;
			if (deldepth - Depth > 0f)
			{
				Depth += 1f;
				RestDepth = DepthRecord - Depth;
			}
			else if (deldepth - Depth <= -1f)
			{
				Depth -= 1f;
				RestDepth = DepthRecord - Depth;
			}
		}
	}

	//????
	public void ChangeToUp()
	{
		// passspeed is two thirds of DSpeedLimit; setting uping makes Playercontrol switch to its
		// upward branch, which accelerates from the small downward speed set here.
		passspeed = player.GetComponent<Playercontrol>().DSpeedLimit / 1.5f;
		AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.TwentyThousandDepth, Depth);
		player.GetComponent<Playercontrol>().uping = true;
		player.GetComponent<Playercontrol>().Thisrig2d.velocity = new Vector2(player.GetComponent<Playercontrol>().Thisrig2d.velocity.x, -passspeed);
		m_Animator.SetBool("isGround", false);
	}

	//??????????????-2-3?
	private IEnumerator HurtCDflash()
	{
		// The alpha is 1 - |sin(phase)| / 2, so it swings between 0.5 and 1; the coroutine does
		// its work at once and is started again every cooldown frame.
		if (Mathf.Sin(hurtflashalapha) >= 0f)
		{
			GetComponent<SkeletonMecanim>().skeleton.SetColor(new Color(1f,1f,1f,1- Mathf.Sin(hurtflashalapha) / 2f));
		}
		else
		{
			GetComponent<SkeletonMecanim>().skeleton.SetColor(new Color(1f, 1f, 1f, 1+ Mathf.Sin(hurtflashalapha) / 2f));
		}
		yield return 0;
	}

	//????CD
	private void HurtCD()
	{
		// counttime only accumulates while canhurt is false, and is held at 0 otherwise; the flash
		// phase advances flashV radians per second.
		if (!canhurt)
		{
			counttime += Time.deltaTime;
			
			if (counttime >= hurtcdtime)
			{
				Debug.Log("can Hurt");
				canhurt = true;
				counttime = 0f;
				hurtflashalapha = 0;
			}
			StartCoroutine(HurtCDflash());
			hurtflashalapha += flashV * Time.deltaTime;
		}
		else
		{
			counttime = 0f;
		}
	}

	//------------????------------
	//????????
	private IEnumerator HPFlash()
	{
		// _FillPhase is |sin(phase)| / 5, between 0 and 0.2; with phase 0 it becomes 0, which
		// clears the red fill.
		GetComponent<Renderer>().material.SetColor("_FillColor", Color.red);
		if (Mathf.Sin(HPflashalapha) >= 0f)
		{
			GetComponent<Renderer>().material.SetFloat("_FillPhase", Mathf.Sin(HPflashalapha)/5);
		}
		else
		{
			GetComponent<Renderer>().material.SetFloat("_FillPhase", -Mathf.Sin(HPflashalapha) / 5);
		}
		yield return 0;
	}

	//?HP??
	private void AlertHP()
	{
		// Below 2 HP the red flash runs every frame; after HP recovers, one call at phase 0 clears
		// it and hpflashend stops further calls.
		if (HP < 2f)
		{
			StartCoroutine(HPFlash());
			HPflashalapha += flashV * Time.deltaTime;
			hpflashend = false;
		}
		else if (!hpflashend)
		{
			HPflashalapha = 0;
			hpflashend = true;
			StartCoroutine(HPFlash());

		}
	}




	//????
	private float flashV = 10f;

	/// <summary>
	/// Phase in radians for the hurt-cooldown flash, reset to 0 when the cooldown ends.
	/// </summary>
	private float hurtflashalapha;

	private float HPflashalapha;

	/// <summary>
	/// True once the low-HP fill has been cleared.
	/// </summary>
	private bool hpflashend = true;

	//??????
	private bool CheckDeath()
	{
		// isDeath latches, so this returns true only on the first frame HP is at or below 0.
		if (!isDeath && HP <= 0f)
		{
			isDeath = true;
			return true;
		}
		return false;
	}

	//???
	private IEnumerator DeathSettleShow()
	{
		// Waits for the mask flash to reach one completed flash before opening the settlement UI,
		// polling once per frame.
		yield return new WaitForSeconds(0.5f);
		UIstats.transform.Find("Mask").GetComponent<MaskController>().SetTargetAndFlash(Vector3.zero, 0.9f, true);
		while (UIstats.transform.Find("Mask").GetComponent<MaskController>().flashNums != 1)
		{
			yield return 0;
		}
		Debug.Log("DeathSettleShow start");
		UIstats.DeathSettleShow();
	}

	/// <summary>
	/// Owning skill 15 replaces the settlement screen with a rebirth.
	/// </summary>
	private void OnDeathEvent()
	{
		Debug.Log("Monkey Dead !");
		if (TA.Instance)
		{
			TA.Instance.Track_DEATH(GemNum + 1, DiamondNum, RebornChance);
		}
		UIstats.ReflashUI();
		AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.ThreeHundredDeath, 1f);
		if (OwnedSkills.TryGetValue(15, out var value))
		{
			RebornSKill reborn = (RebornSKill)value;

			StartCoroutine(WaitforReborn(reborn));
		}
		else
		{
			StartCoroutine(DeathSettleShow());
		}
	}

	/// <summary>
	/// The real-time wait ignores time scale; removing skill 15 afterwards lets the rebirth happen
	/// once.
	/// </summary>
	private IEnumerator WaitforReborn(RebornSKill Reborn)
	{
		//?????????slowmotion
		yield return new WaitForSecondsRealtime(3);
		Reborn.Reborn();
		OwnedSkills.Remove(15);
	}

	public void OnDeathAudioPlayEvent()
	{
		AudioController.Instance.PlaySound("死亡");
	}

	//??????????????
	public int SetDiamond(int a)
	{
		// a may be negative; the new total is also written into the model for the current mode,
		// using the same PlayerToSetLevel split as Init.
		DiamondNum += a;
		if (PlayerToSetLevel == 0)
		{
			DataTable.GetModel<InfiModeModel>().DiamondNum = DiamondNum;
		}
		else if (PlayerToSetLevel > 0)
		{
			DataTable.GetModel<LevelModeModel>().DiamondNum = DiamondNum;
		}else if(PlayerToSetLevel == -1)
        {
			DataTable.GetModel<InfiModeModel>().DiamondNum = DiamondNum;
		}
		return DiamondNum;
	}

	private void Awake()
	{
		// Resets the skill-driven fields to their defaults; skills raise them later.
		KillEnemyGetsDia = 0f;
		KillEnemyHeals = 0f;
		DoubleDiamonds = 0f;
		PlayerGamingStatus = 0;
		HitEnemyDepthAdd = 3;
		HitMineralDepthAdd = 1;
		ifDeposit = false;
		ifMagnet = false;
		ifBloodGem = false;
		BloodGemAdd = 0;
		afraidtodie = false;
		ifHurtGetsDepth = false;
		HurtGetsDepth = 0;
	}

	private void Start()
	{
		Init();
	}

	private void Update()
	{
		// The alive branch also runs after death, since CheckDeath then returns false; the isDeath
		// check inside keeps the cooldown and flashing stopped.
		if (!CheckDeath())
		{
			RestDepth = DepthRecord - Depth;
			if (SceneManager.GetActiveScene().name != "LandScene")
			{
				CountDepth();
				// condition is cleared below, so the rope-out handling runs once per Init.
				if (RestDepth == 0f && condition)
				{
					WarnningPanel.Instance.ShowWarnning("angry", "ropenotenough");
					if (TA.Instance)
					{
						TA.Instance.Track_ROPESHORT(GemNum + 1, DiamondNum, HP, (GemNum + 2) * 10 - Depth);
					}
					AudioController.Instance.PlaySound("ropetooshort");
					ChangeToUp();
					condition = false;
					// A lower y means deeper, so LastDepthRecord keeps the deepest point reached
					// and is saved.
					if (player.transform.position.y < DataTable.GetModel<InfiModeModel>().LastDepthRecord)
					{
						DataTable.GetModel<InfiModeModel>().LastDepthRecord = player.transform.position.y;
						DataTable.SaveModel<InfiModeModel>();
					}
				}
			}
			if (!isDeath)
			{
				HurtCD();
				if (canhurt)
				{
					AlertHP();
				}
			}
		}
		else
		{
			// Reached only on the death frame, so the death trigger fires once.
			Debug.Log("deaths");
			m_Animator.SetTrigger("isDeath");

		}
	}
}
