using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// The fighter: its meters, the action it plays, its key queue, its statuses, the computer player
/// and the resolving of its punches. MainProcess and TrainingProcess drive it each frame through
/// CheckUpdate (play) and CheckRestore (countdown and knockdown pauses); it has no Update of its own.
/// </summary>
[System.Serializable]
public class PlayerData : MonoBehaviour
{
	// ---- The numbers the game's tables don't give, all in one place ----
	// SP comes back and the TOL/SPL meters fall in steps this many seconds apart.
	private const float RESTORE_TICK = 0.1f;
	// SP back per step while not attacking (500 a second).
	private const int SP_RESTORE = 50;
	// TOL and SPL fall per step (100 a second).
	private const int METER_FALL = 10;
	// Seconds (real time) the red screen stays lit after a hit.
	private const float RED_SCREEN_TIME = 0.2f;
	// Keys waiting beyond this are dropped.
	private const int KEY_QUEUE_MAX = 5;
	// Training partner (AIMode 1): seconds between its assigned actions.
	private const float AI_TRAINING_TIME = 2f;
	// Computer (AIMode 2), by AILevel 0..2: seconds between decisions, the chance to guard or draw
	// away from an attack it sees coming, and seconds between presses while in a status.
	private static readonly float[] AI_ACT_TIME = {2f, 1.2f, 0.7f};
	private static readonly float[] AI_GUARD_RATE = {0.1f, 0.3f, 0.5f};
	private static readonly float[] AI_PRESS_TIME = {0.9f, 0.5f, 0.3f};
	// Every computer wait is its time times 1 - AI_JITTER .. 1 + AI_JITTER.
	private const float AI_JITTER = 0.5f;

	// ---- Set by the caller ----
	public CharacterData Character;
	public GameObject Dizziness;
	public GameObject RedScreen;
	public ParticleEmitter handi;
	public ParticleEmitter xue;
	// 0 keys only, 1 training partner (plays AIAsignAction), 2 computer against 1P.
	public int AIMode = 0;
	public int AILevel = 0;
	// A comma list of AnimNames for AIMode 1.
	public string AIAsignAction = string.Empty;

	// ---- Set by the PlayerEvent parts; MySelf marks an alpha copy with the fighter it copies ----
	public GameObject MyHead;
	public GameObject MyLeftHand;
	public GameObject MyRightHand;
	public PlayerData MySelf;

	// ---- Meters ----
	public int MaxHP = 10000;
	public int MaxSP = 10000;
	// The Unique Skill's cost.
	public int MaxAP = 10000;
	public int NowHP = 0;
	public int NowSP = 0;
	public int NowAP = 0;
	// Damage taken (drunk past Character.TOL) and SP lost (pant past Character.SPL) lately.
	public int NowTOL = 0;
	public int NowSPL = 0;

	// ---- The action ----
	public PlayerAction NowAction;
	public int NowActionType = 0;
	public int NowActionStep = 0;
	// The ActionType of the status the fighter is in (5..9), else 0.
	public int NowStatusType = 0;
	// Presses counted in the status.
	public int CtrlKeyCount = 0;
	public float NextActionTime = 0;
	public int AttackPart = 0;
	public int AttackWay = 0;
	// The enemy part the attack meets: 1 head, 2 body; 0 not yet.
	public int AttackEnemyPart = 0;
	// 0 none, 1 hit, 2 missed, 3 parried.
	public int AttackResule = 0;
	// True once the current attack is resolved.
	public bool IsAttacked = false;

	// ---- Counts ----
	public int KOCount = 0;
	public int TotalKOCount = 0;
	public int TotalAttackCount = 0;
	public int TotalAttackHitCount = 0;
	public int TotalJabCount = 0;
	public int TotalHookCount = 0;
	public int TotalUppercutCount = 0;
	public int TotalDrawCount = 0;
	public int TotalParryCount = 0;
	public int TotalMissCount = 0;
	public int TotalUniqueCount = 0;

	// ---- Own state ----
	private int PlayerID = 1;
	private int SoundID = 1;
	private GameObject Alpha;
	private PlayerData Enemy;
	private Array KeyQueue = new Array();
	private bool IsPlaying = false;
	private float ActionStartTime = 0;
	private float ActionLength = 1;
	private float ClipEndTime = 0;
	// True for the one frame an attack is held at its contact step (see UpdateAction).
	private bool IsHoldContact = false;
	private float NextRestoreTime = 0;
	private float RedScreenTime = 0;
	private bool IsDizzy = false;
	private float NextAITime = 0;
	private int AIWatchedAttack = 0;
	// The last resolved attack, kept for the react half of ParseAttack.
	private int HitResule = 0;
	private int HitPart = 0;
	private int HitWay = 0;
	private bool HitDown = false;

	/// <summary>
	/// player 1 or 2 picks the CtrlKeys entry and the sound source (1 for 1P, 3 for 2P). alpha is
	/// the see-through copy (may be null), enemy the opponent's GameObject. The camera is not needed
	/// here and may be null.
	/// </summary>
	public virtual void Init(int player, GameObject alpha, GameObject enemy, Camera cam)
	{
		PlayerID = player==2 ? 2 : 1;
		SoundID = PlayerID==1 ? 1 : 3;

		Alpha = alpha;
		if(Alpha) {
			PlayerData alphaData = (PlayerData)Alpha.GetComponent(typeof(PlayerData));
			if(alphaData) alphaData.MySelf = this;
		}
		Enemy = null;
		if(enemy) Enemy = (PlayerData)enemy.GetComponent(typeof(PlayerData));

		if(Character) {
			MaxHP = Character.HP;
			MaxSP = Character.SP;
		}
		PlayerAction unique = GlobalSetting.GetAction("UniqueSkill");
		if(unique && unique.MyAP<0) MaxAP = -unique.MyAP;

		// A fresh queue: a copied prefab would otherwise share its Array with the original.
		KeyQueue = new Array();
		NowHP = MaxHP;
		NowSP = MaxSP;
		IsDizzy = true;
		ShowDizziness(false);
	}

	/// <summary>
	/// A new match: counts cleared, HP and SP full, AP and meters empty.
	/// </summary>
	public virtual void StartGame()
	{
		KOCount = 0;
		TotalKOCount = 0;
		TotalAttackCount = 0;
		TotalAttackHitCount = 0;
		TotalJabCount = 0;
		TotalHookCount = 0;
		TotalUppercutCount = 0;
		TotalDrawCount = 0;
		TotalParryCount = 0;
		TotalMissCount = 0;
		TotalUniqueCount = 0;
		NowHP = MaxHP;
		NowAP = 0;
		AIWatchedAttack = 0;
		ContinueGame();
	}

	/// <summary>
	/// A new round: SP full, meters empty, statuses and keys cleared; HP and KOCount carry on.
	/// A fighter the bell found down (the round ran out in the knockdown) gets up as from a
	/// count, with half of MaxHP.
	/// </summary>
	public virtual void ContinueGame()
	{
		if(NowHP<=0) NowHP = MaxHP/2;
		NowSP = MaxSP;
		NowTOL = 0;
		NowSPL = 0;
		ClearKeyQueue();
		IsPlaying = true;
		NextRestoreTime = Time.time;
		NextAITime = Time.time + AIWait(AI_ACT_TIME[AILevelIndex()]);
		setAction("FistPosition");
	}

	/// <summary>
	/// The match is over: keys and the computer no longer act.
	/// </summary>
	public virtual void StopGame()
	{
		IsPlaying = false;
		ClearKeyQueue();
	}

	/// <summary>
	/// Starts the action with this AnimName; an unknown name does nothing.
	/// </summary>
	public virtual void setAction(string animName)
	{
		PlayerAction pa = GlobalSetting.GetAction(animName);
		if(!pa) return;

		NowAction = pa;
		NowActionType = pa.ActionType;
		NowActionStep = 0;
		AttackPart = pa.AttackPart;
		AttackWay = pa.AttackWay;
		IsAttacked = false;
		AttackEnemyPart = 0;
		AttackResule = 0;
		IsHoldContact = false;

		// A status: the ActionTypes 5..9 that wait for presses.
		NowStatusType = 0;
		if(pa.ActionType>=5 && pa.ActionType<=9 && pa.OverKeyCount>0) NowStatusType = pa.ActionType;
		CtrlKeyCount = 0;
		if(pa.ActionType==5) NowTOL = 0;
		if(pa.ActionType==6) NowSPL = 0;
		ShowDizziness(pa.ActionType==5);

		float speed = pa.PlaySpeed*GetSPD()/100.0f;
		if(speed<=0) speed = 1;
		float clip = PlayClip(gameObject, pa.AnimName, speed);
		PlayClip(Alpha, pa.AnimName, speed);
		ActionLength = clip/speed;
		ActionStartTime = Time.time;
		NextActionTime = ActionStartTime+ActionLength;
		ClipEndTime = NextActionTime;

		if(pa.SoundName!=string.Empty) {
			string sound = pa.SoundName;
			if(Character) sound = sound.Replace("@", Character.Name);
			SoundProcess.SoundPlay(SoundID, sound);
		}

		ChangeSP(pa.MySP);
		NowAP = Mathf.Clamp(NowAP+pa.MyAP, 0, MaxAP);

		if(pa.ActionType==1) {
			TotalAttackCount++;
			if(pa.AnimName.IndexOf("Jab")>=0) TotalJabCount++;
			else if(pa.AnimName.IndexOf("Hook")>=0) TotalHookCount++;
			else if(pa.AnimName.IndexOf("Uppercut")>=0) TotalUppercutCount++;
			else if(pa.AnimName=="UniqueSkill") TotalUniqueCount++;
		} else if(pa.ActionType==3) TotalDrawCount++;
	}

	/// <summary>
	/// Queues a key letter, "Parry:On", "Parry:Off", "Provoke" or an "xP_Shake…" message.
	/// </summary>
	public virtual void AddKeyQueue(string key)
	{
		if(!IsPlaying) return;
		if(key==null || key==string.Empty) return;
		if(KeyQueue.length>=KEY_QUEUE_MAX) return;
		KeyQueue.Add(key);
	}

	public virtual void ClearKeyQueue()
	{
		KeyQueue.Clear();
	}

	/// <summary>
	/// Queues this player's key letters pressed on the keyboard this frame.
	/// </summary>
	public virtual void DectetKey()
	{
		foreach(PlayerAction pa in GlobalSetting.Actions) {
			if(pa.CtrlKeys.length<PlayerID) continue;
			string key = (string)pa.CtrlKeys[PlayerID-1];
			if(Input.GetKeyDown(key)) AddKeyQueue(key);
		}
	}

	/// <summary>
	/// One frame of play: the action goes on, meters restore, the meters may bring on drunk or
	/// pant, one queued key is taken, and the computer plays. Hits are resolved by the caller.
	/// </summary>
	public virtual void CheckUpdate()
	{
		UpdateAction();
		Restore();
		if(!IsPlaying) return;

		if(NowStatusType==0 && MayAct() && Character) {
			if(NowTOL>Character.TOL) setAction("Drunk");
			else if(NowSPL>Character.SPL) setAction("Pant");
		}
		TakeKey();
		DoAI();
	}

	/// <summary>
	/// One frame of a pause in play (countdown, knockdown): actions go on, SP and meters restore.
	/// </summary>
	public virtual void CheckRestore()
	{
		UpdateAction();
		Restore();
	}

	/// <summary>
	/// Resolves the current attack against the enemy. mode 0 resolves and reacts, 1 only resolves,
	/// 2 only reacts to what mode 1 resolved (MainProcess's double hook: 1 for both, then 2 for both).
	/// </summary>
	public virtual void ParseAttack(int mode)
	{
		if(!Enemy) return;
		if(mode!=2) ResolveAttack();
		if(mode!=1) ReactAttack();
	}

	/// <summary>
	/// The alpha copy's renderers on or off.
	/// </summary>
	public virtual void ShowAlpha(bool show)
	{
		if(!Alpha) return;
		foreach(Renderer r in Alpha.GetComponentsInChildren(typeof(Renderer))) r.enabled = show;
	}

	/// <summary>
	/// mode 1 lights the red screen for a moment; mode 0 (each GUI pass) turns it off once that
	/// moment is over. Real time, so the flash also ends in the slowed knockdown.
	/// </summary>
	public virtual void ShowRedScreen(int mode)
	{
		if(!RedScreen) return;
		GUITexture screen = RedScreen.guiTexture;
		if(!screen) return;
		if(mode==1) {
			screen.enabled = true;
			RedScreenTime = Time.realtimeSinceStartup+RED_SCREEN_TIME;
		} else if(screen.enabled && Time.realtimeSinceStartup>=RedScreenTime) {
			screen.enabled = false;
		}
	}

	// ------------------------------------------------------------------ the action

	/// <summary>
	/// The attack's step, the status's end, and an ended action going on. A position (AnimName
	/// ending in "Position") and a status replay their clip and stay; any other action goes on to
	/// its NextAction, or FistPosition, once Time.time reaches NextActionTime.
	/// </summary>
	private void UpdateAction()
	{
		if(!NowAction) return;
		float now = Time.time;
		bool wasHeld = IsHoldContact;
		IsHoldContact = false;

		if(NowActionType==1) {
			Array steps = NowAction.ActionStep;
			int n = steps.length;
			if(n>0) {
				float share = ActionLength>0 ? (now-ActionStartTime)/ActionLength : 1;
				int i = (int)(share*n);
				if(i>=n) i = n-1;
				if(i<0) i = 0;
				NowActionStep = System.Convert.ToInt32(steps[i]);
				// A long frame must not jump over the contact: the attack is held at step 3 for
				// one frame so the caller can resolve it.
				if(NowActionStep!=3 && AttackEnemyPart==0 && !IsAttacked && !wasHeld && HasStepBefore(steps, 3, i)) {
					NowActionStep = 3;
					IsHoldContact = true;
				}
				// No physics here: the punch meets the part it aims at.
				if(NowActionStep==3 && AttackEnemyPart==0) AttackEnemyPart = AttackPart==1 ? 1 : 2;
			}
		}

		if(NowStatusType>0) {
			float gone = now-ActionStartTime;
			bool over = CtrlKeyCount>=NowAction.OverKeyCount && gone>=NowAction.ActionMinTime;
			if((NowStatusType==5 || NowStatusType==6) && NowAction.ActionTime>0 && gone>=NowAction.ActionTime) over = true;
			if(over) {
				EndStatus();
				return;
			}
		}

		if(NowStatusType>0 || IsPosition()) {
			if(now>=ClipEndTime) {
				float speed = NowAction.PlaySpeed*GetSPD()/100.0f;
				if(speed<=0) speed = 1;
				PlayClip(gameObject, NowAction.AnimName, speed);
				PlayClip(Alpha, NowAction.AnimName, speed);
				ClipEndTime = now+ActionLength;
			}
		} else if(now>=NextActionTime && !IsHoldContact) {
			string next = NowAction.NextAction;
			if(next==string.Empty) next = "FistPosition";
			setAction(next);
		}
	}

	private void EndStatus()
	{
		string name = NowAction.AnimName;
		if(NowStatusType==9) {
			// Getting up gives back half of MaxHP.
			NowHP = Mathf.Clamp(NowHP+MaxHP/2, 0, MaxHP);
			if(name=="HitDeckBPosition") setAction("GetUpB");
			else setAction("GetUpA");
		} else setAction("FistPosition");
	}

	private bool IsPosition()
	{
		return NowAction && NowAction.AnimName.EndsWith("Position");
	}

	/// <summary>
	/// In a position, or once the action has ended (never in a status).
	/// </summary>
	private bool MayAct()
	{
		if(!NowAction) return true;
		if(NowStatusType>0) return false;
		if(IsHoldContact) return false;
		return IsPosition() || Time.time>=NextActionTime;
	}

	/// <summary>
	/// Takes one queued key. In a status any key counts one press; otherwise a key waits until the
	/// fighter may act.
	/// </summary>
	private void TakeKey()
	{
		if(KeyQueue.length==0) return;
		string key = (string)KeyQueue[0];
		if(NowStatusType>0) {
			KeyQueue.RemoveAt(0);
			CtrlKeyCount++;
			return;
		}
		if(!MayAct()) return;
		KeyQueue.RemoveAt(0);

		if(key=="Parry:On") {
			if(NowActionType!=2) setAction("TopParry");
			return;
		}
		if(key=="Parry:Off") {
			if(NowActionType==2) setAction("FistPosition");
			return;
		}
		// Letters and "Provoke"; shakes outside a status and unknown keys do nothing.
		PlayerAction pa = GlobalSetting.GetAction(key);
		if(!pa) return;
		if(pa.AnimName=="Provoke" && NowAP>=MaxAP) {
			PlayerAction unique = GlobalSetting.GetAction("UniqueSkill");
			if(unique) pa = unique;
		}
		// An attack it can't pay for leaves it out of breath.
		if(pa.ActionType==1 && NowSP+pa.MySP<0) {
			setAction("Pant");
			return;
		}
		setAction(pa.AnimName);
	}

	// ------------------------------------------------------------------ meters

	/// <summary>
	/// SP comes back while not attacking; TOL and SPL fall. In steps of RESTORE_TICK seconds.
	/// </summary>
	private void Restore()
	{
		float now = Time.time;
		if(NextRestoreTime>now+RESTORE_TICK) NextRestoreTime = now;
		while(now>=NextRestoreTime) {
			NextRestoreTime += RESTORE_TICK;
			if(NowActionType!=1) NowSP = Mathf.Clamp(NowSP+SP_RESTORE, 0, MaxSP);
			NowTOL = Mathf.Clamp(NowTOL-METER_FALL, 0, int.MaxValue);
			NowSPL = Mathf.Clamp(NowSPL-METER_FALL, 0, int.MaxValue);
		}
	}

	/// <summary>
	/// Changes SP; what is lost raises the SPL meter.
	/// </summary>
	private void ChangeSP(int change)
	{
		int before = NowSP;
		NowSP = Mathf.Clamp(NowSP+change, 0, MaxSP);
		if(NowSP<before) NowSPL += before-NowSP;
	}

	// ------------------------------------------------------------------ hits

	private void ResolveAttack()
	{
		if(!NowAction) return;
		HitPart = AttackPart;
		HitWay = AttackWay;
		HitDown = false;

		int enemyType = Enemy.NowActionType;
		if(enemyType==3) {
			AttackResule = 2;
			TotalMissCount++;
		} else if(enemyType==2) {
			AttackResule = 3;
			Enemy.ChangeSP(NowAction.EnSP);
			Enemy.TotalParryCount++;
		} else {
			AttackResule = 1;
			TotalAttackHitCount++;
			int att = Character ? Character.ATT : 100;
			int def = Enemy.Character ? Enemy.Character.DEF : 100;
			int damage = -NowAction.EnHP*att/def;
			if(damage<0) damage = 0;
			if(damage>Enemy.NowHP) damage = Enemy.NowHP;
			Enemy.NowHP -= damage;
			Enemy.NowTOL += damage;
			Enemy.ChangeSP(NowAction.EnSP);
			NowAP = Mathf.Clamp(NowAP+damage, 0, MaxAP);
			if(Enemy.NowHP==0) {
				// Down: MainProcess counts it and sets the time scale back.
				HitDown = true;
				Enemy.KOCount++;
				TotalKOCount++;
				Time.timeScale = 0.5f;
			}
		}
		HitResule = AttackResule;
		IsAttacked = true;
	}

	private void ReactAttack()
	{
		int result = HitResule;
		HitResule = 0;
		if(result==1) {
			if(HitDown) {
				// The alpha copies hide for the knockdown shot; MainProcess shows them again.
				Enemy.setAction(HitPart==1 ? "HitDeckA" : "HitDeckB");
				ShowAlpha(false);
				Enemy.ShowAlpha(false);
			}
			// A fighter in a status takes the hit without leaving it.
			else if(Enemy.NowStatusType==0) {
				if(HitPart==1) Enemy.setAction("Backward");
				else if(HitPart==2) Enemy.setAction(HitWay==1 ? "RightTurnHead" : "LeftTurnHead");
				else Enemy.setAction("Stoop");
			}
			Vector3 head = Enemy.HeadPosition();
			Emit(xue, head);
			Emit(handi, head);
			// The red screen is the player's view; the computer's half is not on screen.
			if(Enemy.AIMode==0) Enemy.ShowRedScreen(1);
		} else if(result==3) {
			// "SmallParruward" is how GlobalSetting names the small parry backward.
			if(HitPart==1) Enemy.setAction("SmallParruward");
			else if(HitPart==2) Enemy.setAction("ParryBackward");
			else Enemy.setAction("ParryStoop");
			Emit(handi, Enemy.HeadPosition());
		}
	}

	private Vector3 HeadPosition()
	{
		if(MyHead) return MyHead.transform.position;
		return transform.position;
	}

	private void Emit(ParticleEmitter emitter, Vector3 position)
	{
		if(!emitter) return;
		emitter.transform.position = position;
		emitter.Emit();
	}

	// ------------------------------------------------------------------ computer

	private void DoAI()
	{
		if(AIMode==1) TrainingAI();
		else if(AIMode==2) FightAI();
	}

	/// <summary>
	/// The training partner plays a random entry of AIAsignAction now and then.
	/// </summary>
	private void TrainingAI()
	{
		if(Time.time<NextAITime) return;
		if(!MayAct()) return;
		NextAITime = Time.time+AI_TRAINING_TIME;
		if(AIAsignAction==string.Empty) return;
		string[] names = AIAsignAction.Split(',');
		setAction(names[Random.Range(0, names.Length)].Trim());
	}

	/// <summary>
	/// The computer: presses in a status, guards or draws away from an attack it sees coming, and
	/// at intervals attacks, guards or draws away. Its keys go through the queue like a player's.
	/// </summary>
	private void FightAI()
	{
		int level = AILevelIndex();
		if(NowStatusType>0) {
			if(Time.time>=NextAITime) {
				AddKeyQueue(PlayerID+"P_Shake");
				NextAITime = Time.time+AIWait(AI_PRESS_TIME[level]);
			}
			return;
		}
		if(!Enemy || Enemy.NowActionType==9) return;

		if(Enemy.NowActionType==1 && Enemy.TotalAttackCount!=AIWatchedAttack) {
			AIWatchedAttack = Enemy.TotalAttackCount;
			if(Random.value<AI_GUARD_RATE[level]) {
				if(Random.value<0.5f) AddKeyQueue("Parry:On");
				else AddKeyQueue(DrawAwayKey());
				NextAITime = Time.time+AIWait(AI_ACT_TIME[level]);
				return;
			}
		}

		if(Time.time<NextAITime) return;
		NextAITime = Time.time+AIWait(AI_ACT_TIME[level]);
		float r = Random.value;
		if(NowActionType==2 && r<0.5f) AddKeyQueue("Parry:Off");
		else if(r<0.7f) AddKeyQueue(NowAP>=MaxAP ? "Provoke" : AttackKey());
		else if(r<0.85f) AddKeyQueue("Parry:On");
		else AddKeyQueue(DrawAwayKey());
	}

	private string AttackKey()
	{
		Array keys = new Array();
		foreach(PlayerAction pa in GlobalSetting.Actions) {
			if(pa.ActionType==1 && pa.CtrlKeys.length>=PlayerID) keys.Add(pa.CtrlKeys[PlayerID-1]);
		}
		if(keys.length==0) return string.Empty;
		return (string)keys[Random.Range(0, keys.length)];
	}

	private string DrawAwayKey()
	{
		PlayerAction pa = GlobalSetting.GetAction(Random.value<0.5f ? "LeftDrawAway" : "RightDrawAway");
		if(!pa || pa.CtrlKeys.length<PlayerID) return string.Empty;
		return (string)pa.CtrlKeys[PlayerID-1];
	}

	private int AILevelIndex()
	{
		return Mathf.Clamp(AILevel, 0, 2);
	}

	private float AIWait(float seconds)
	{
		return seconds*Random.Range(1-AI_JITTER, 1+AI_JITTER);
	}

	// ------------------------------------------------------------------ helpers

	private float GetSPD()
	{
		if(Character && Character.SPD>0) return Character.SPD;
		return 100;
	}

	/// <summary>
	/// Plays the clip on obj at speed from its start and returns its length; a missing clip
	/// counts as one second.
	/// </summary>
	private float PlayClip(GameObject obj, string animName, float speed)
	{
		if(!obj) return 1;
		Animation anim = obj.animation;
		if(!anim) return 1;
		AnimationState state = anim[animName];
		if(!state) return 1;
		state.speed = speed;
		state.time = 0;
		anim.Play(animName);
		return state.length>0 ? state.length : 1;
	}

	private void ShowDizziness(bool show)
	{
		if(show==IsDizzy) return;
		IsDizzy = show;
		if(!Dizziness) return;
		foreach(Renderer r in Dizziness.GetComponentsInChildren(typeof(Renderer))) r.enabled = show;
		if(Dizziness.particleEmitter) Dizziness.particleEmitter.emit = show;
	}

	private static bool HasStepBefore(Array steps, int step, int index)
	{
		for(int i=0; i<index; i++) {
			if(System.Convert.ToInt32(steps[i])==step) return true;
		}
		return false;
	}
}
