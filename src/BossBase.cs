/*
 * Runs a boss fight. The boss stays frozen (animator speed 0) until enter or the game-start event
 * sets isStartLogic. After that, each physics step blinks the body after a hit and spawns minions
 * at the children of MonsterManager. Hits from stomps, throws and explosions all go through
 * BeHurt. The lethal hit calls Dead, either at once or after the knockback delay. Dead disables
 * trigger, slows time and starts the coroutine that drops coins and a chest and then restores the
 * camera. FixedUpdate then treats the disabled trigger as death: it hides the monster and later
 * destroys the boss.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Boss stats set in the Inspector. Awake resets hp to maxHP, each hit in BeHurt lowers hp by one,
/// and StartAttack copies attackFadeTime into the boss.
/// </summary>
[Serializable]
public class BossAttribute
{
    public int hp;
    public int maxHP;
    public float attackFadeTime;
    public float invincibleFadeTime;
}

/// <summary>
/// One kind of minion. HandleGenerate instantiates obj and gives its Monster component this hp.
/// </summary>
[Serializable]
public class BossMonster
{
    public int hp;
    public GameObject obj;
}

/// <summary>
/// Death-drop settings. Awake hides deadShow, and the death coroutine shows it again when the
/// camera returns to the player. coinDelay is the wait after blastParitcle, and angleStep is the
/// angle in degrees between neighbouring coins.
/// </summary>
[Serializable]
public class DropConf
{
    public int coinCnt;
    public GameObject coinPrefab;
    public GameObject chestPrefab;
    public GameObject blastParitcle;
    public GameObject deadShow;
    public float angleStep = 15;
    public float coinDelay = 0.2f;
}

/// <summary>
/// Particle spawned delay seconds after an attack starts, divided by animator speed. Its offset and
/// x scale are multiplied by the boss's direction.
/// </summary>
[Serializable]
public class PlayParticleCfg
{
    public float delay;
    public Vector3 offset;
    public GameObject particle;
}


public class BossBase : MonoBehaviour
{
    /// <summary>
    /// bounceForce is passed to the player on a stomp; jumpForce is the upward speed given to each
    /// spawned minion.
    /// </summary>
    public int bounceForce = 30, jumpForce = 80;
    public float force;
    protected float curBackTime;
    protected Vector3 curBackSpeed;

    public float backTime;
    public Vector3 backAddForce;
    /// <summary>
    /// While enabled the boss accepts hits. Dead disables it, and FixedUpdate uses that as the dead
    /// flag.
    /// </summary>
    public Collider trigger;
    public GameObject monster;
    public GameObject body;
    public GameObject effect;
    public Transform effectPivotTrans;

    public AudioClip attackClip;
    public AudioClip deadClip;
    public AudioClip effectClip;
    public AudioClip walkClip;

    public GameObject invincibleFlag;
    protected GameObject winCamera;
    public GameObject bossUI;

    protected float attackFadeTime;
    protected float invincibleFadeTime;
    protected bool isAttackFade, isInvincibleFade, canAttack;

    /// <summary>
    /// Multiplies the x offset and x scale of attack particles so they mirror with the boss.
    /// </summary>
    public int direction = 1;
    protected bool directTurn = true;
    /// <summary>
    /// Countdown in seconds that starts after death; once it goes below zero, the boss is
    /// destroyed.
    /// </summary>
    public float deadFadeTime = 10;

    public BossAttribute att;
    /// <summary>
    /// hurtFlashTime is set to this after a non-lethal hit. While it stays positive, the body
    /// blinks and new hits are ignored.
    /// </summary>
    public float hurtFlashLastTime;
    protected float hurtFlashTime;
    public float flashInterval;
    protected float flashTime;
    protected float turnTime;

    public float attakAnimLen = 2;

    public BossMonster[] monsters;
    protected Transform[] generateTrans;
    /// <summary>
    /// Minions spawned by this boss. Destroyed entries are pruned before each spawn, and all
    /// survivors are killed on the lethal hit.
    /// </summary>
    protected BetterList<GameObject> generatedMonsters;
    public int generateLimited = 8;
    public float generateInterval;
    protected float generateTime;


    protected Animator animator;
    protected Transform tr;
    protected Transform animatorTrans;
    protected CapsuleCollider bossCollider;

    protected Boss01Weapon weapon;


    protected int isDeadHash = Animator.StringToHash("IsDead");
    protected int directionHash = Animator.StringToHash("Direction");
    protected int attackHash = Animator.StringToHash("Attack");
    protected int doSummonHash = Animator.StringToHash("doSummon");
    protected int attackOverHash = Animator.StringToHash("AttackOver");
    protected int isComeHash = Animator.StringToHash("IsCome");
    protected int comeHash = Animator.StringToHash("Base Layer.come");
    protected int walkHash = Animator.StringToHash("Base Layer.Walk");
    protected int idleHash = Animator.StringToHash("Base Layer.Idle");

    /// <summary>
    /// FixedUpdate does nothing until isStartLogic is set by delayNormal or HandleBossEvent.
    /// </summary>
    protected bool isStartLogic = false, isPlayerInView = false;

    public float deadTimeScale = 0.2f;

    public BossDoorTrigger bossDoor;
    public DropConf drop;
    public GameObject hitPoint;

    public Camera bossCamera;

    public bool isNeedCameraTrigger;

    /// <summary>
    /// Shows the boss camera and locks the view on the boss. After delay seconds it starts the
    /// animator, triggers the come animation and enables logic.
    /// </summary>
    public void enter(float delay)
    {
        if (bossCamera)
        {
            bossCamera.gameObject.SetActive(true);
        }
        CameraLock();
        StartCoroutine(delayNormal(delay));
    }

    IEnumerator delayNormal(float time)
    {
        yield return new WaitForSeconds(time);
        animator.speed = 1;
        animator.SetTrigger(isComeHash);
        isStartLogic = true;
    }

    /// <summary>
    /// Needs a child Animator and scene objects named MonsterManager and Game Complete (with a
    /// child Position). GameObject.Find returns null when an object is missing, and the .transform
    /// access would then throw.
    /// </summary>
    public virtual void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        animatorTrans = animator.transform;
        tr = transform;
        generatedMonsters = new BetterList<GameObject>();
        bossCollider = collider as CapsuleCollider;

        att.hp = att.maxHP;

        weapon = GetComponentInChildren<Boss01Weapon>();
        if (weapon)
        {
            // The weapon collider only stays on during an attack, inside Cor_HideWeapon.
            weapon.collider.enabled = false;
        }

        PlayerControl.gameStartOverEvent += HandleBossEvent;

        Transform monsterManagerTrans = GameObject.Find("MonsterManager").transform;
        // Every direct child of MonsterManager becomes a spawn point.
        generateTrans = new Transform[monsterManagerTrans.childCount];
        for (int i = 0; i < monsterManagerTrans.childCount; i++)
        {
            generateTrans[i] = monsterManagerTrans.GetChild(i);
        }

        winCamera = GameObject.Find("Game Complete").transform.FindChild("Position").gameObject;

        if (drop.deadShow != null)
        {
            drop.deadShow.SetActive(false);
        }
        
    }

    public virtual void Start()
    {
        // Frozen until logic starts. generateTime starts at the full interval, so the first minion
        // appears generateInterval seconds in.
        animator.speed = 0;
        canAttack = true;
        generateTime = generateInterval;
    }

    public virtual void OnDestroy()
    {
        UIManager.instance.ResetBossUI();
    }

    public void FixedUpdate()
    {
        if(!isStartLogic)
        {
            return;
        }
        AnimatorStateInfo asi = animator.GetCurrentAnimatorStateInfo(0);
        // Only Dead disables the trigger, so this branch is the death phase and skips
        // OnFixedUpdate.
        if(!trigger.enabled)
        {
            deadFadeTime -= Time.deltaTime;
            // Finishes when the Dead-tagged state is past 80% or the countdown runs out, whichever
            // comes first.
            if((asi.IsTag("Dead") && asi.normalizedTime > 0.8f) || deadFadeTime < 0)
            {
                
                // The completion runs once: it hides the monster, which is still shown before it.
                if (!LanbeRa.TSingleton<TmpRecordMgr>.Instance.isBoos && monster.activeSelf)
                {
                    monster.SetActive(false);
                    if (null != effect)
                    {
                        effect.transform.position = effectPivotTrans.position;
                        effect.SetActive(true);
                    }

                    // Outside the new AI, moves the player to the win position and counts the
                    // kill. It completes the game unless the player uses the hammer.
                    if (!isNewAI)
                    {
                        PlayerControl.self.transform.position = winCamera.transform.position;
                        LanbeRa.TSingleton<TmpRecordMgr>.Instance.playerStat.Enemy++;
                        if (!PlayerControl.self.isUseHammer)
                        {

                            PlayerControl.self.GameComplete();
                            PlayPanel.self.GameComplete();
                        }
                        winCamera.SetActive(true);
                    }
                }

                
            }

            // The boss is removed once deadFadeTime goes below zero.
            if(deadFadeTime < 0)
            {
                GameObject.Destroy(gameObject);
            }
            return;
        }

        OnFixedUpdate();
    }



    /// <summary>
    /// Blinking example with flashInterval 0.1: flashTime falls from 0.1 to below -0.1 and then
    /// resets. The body shows while flashTime is positive, giving about 0.1 s visible and 0.1 s
    /// hidden.
    /// </summary>
    public virtual void OnFixedUpdate()
    {
        hurtFlashTime -= Time.deltaTime;
        if (hurtFlashTime > 0)
        {
            flashTime -= Time.deltaTime;
            if (flashTime < -flashInterval)
            {
                flashTime = flashInterval;
            }

            if (body)
            {
                body.SetActive(flashTime > 0);
            }
        }
        else
        {
            if (body)
            {
                body.SetActive(true);
            }
        }

        // Counts down to the next spawn and reloads the full interval before spawning.
        generateTime -= Time.deltaTime;
        if (generateTime < 0)
        {
            generateTime = generateInterval;
            HandleGenerate();
        }
    }

    /// <summary>
    /// Throws share the stomp path, so they also bounce the player.
    /// </summary>
    public void OnThrowHit()
    {
        OnStepHit();
    }

    /// <summary>
    /// A stomp damages without knockback, but the player bounces even while the boss is blinking.
    /// </summary>
    public void OnStepHit()
    {
        if (trigger.enabled == false)
        {
            return;
        }

        // hurtFlashTime starts at 0, so hits are ignored until OnFixedUpdate has run at least once
        // and driven it negative.
        if (hurtFlashTime < 0)
        {
            BeHurt(false);
        }

        PlayerControl.self.OnBounce(bounceForce);
        

    }

    public void OnExplode()
    {
        OnExplode(null);
    }

    /// <summary>
    /// The ExplodeType is ignored. Both argument-less overloads reach the GameObject overload with
    /// null, so no hit particle is spawned.
    /// </summary>
    public void OnExplode(ExplodeType et)
    {
        OnExplode(null);
    }

    public void OnExplode(GameObject hitParitcle)
    {
        OnHit();

        if(hitParitcle != null && hitPoint != null)
        {
            Instantiate(hitParitcle, hitPoint.transform.position, Quaternion.identity);
        }
    }

    public void OnHit()
    {
        if (trigger.enabled == false)
        {
            return;
        }

        if (hurtFlashTime < 0)
        {
            BeHurt(true);
        }
    }

    /// <summary>
    /// Removes one hp per call. Non-lethal hits start the blink; the lethal hit kills minions and
    /// schedules Dead.
    /// </summary>
    protected virtual void BeHurt(bool needBack)
    {
        // After the lethal hit the boss takes no more damage while Dead waits for the knockback.
        if (att.hp <= 0)
        {
            return;
        }
        --att.hp;
        BossPanel.self.UpdateHP(att.hp);

        invincibleFadeTime = -1;

        // During an active weapon swing a non-lethal hit gives no knockback; otherwise needBack
        // pushes the boss in the player's facing direction.
        if (needBack && weapon && weapon.collider.enabled && att.hp > 0)
        {
        }
        else if(needBack)
        {
            curBackTime = 0;
            rigidbody.velocity = new Vector3(PlayerControl.self.Direction * backAddForce.x, backAddForce.y, 0);
        }

        if (att.hp > 0)
        {
            hurtFlashTime = hurtFlashLastTime;

            GameTools.PlayEff(audio, effectClip);
        }
        else
        {
            // The lethal hit gives the player 6 units of invincibleStopTime and kills every
            // surviving minion in reverse order.
            PlayerControl.self.invincibleStopTime = 6;

            for(int i = generatedMonsters.size - 1; i >= 0; i--)
            {
                if (generatedMonsters[i] != null)
                {
                    Monster mon = generatedMonsters[i].GetComponent<Monster>();
                    mon.triggerAttack.enabled = false;
                    mon.OnDead(false);
                }
            }

            if (needBack)
            {
                // Waits out most of the knockback before dying: backTime 2 gives max(1, 1.5) = 1.5
                // s, and backTime 0.6 gives max(0.3, 0.1) = 0.3 s.
                BackgroundWorker.Instance.Play(Mathf.Max(0.5f * backTime, backTime - 0.5f), Dead);
            }
            else
            {
                Dead();
            }
        }
    }

    protected void Dead()
    {
        if (!LanbeRa.TSingleton<TmpRecordMgr>.Instance.isBoos && !isNewAI)
        {
            GameState.state = eGameState.mission_complete;
        }

        // Must happen before the death animation plays: this is what switches FixedUpdate into the
        // death branch.
        trigger.enabled = false;

        rigidbody.isKinematic = true;
        collider.enabled = false;
        if (weapon)
        {
            weapon.collider.enabled = false;
        }

        NGUITools.SetLayer(gameObject, 0);

        animator.SetBool(isDeadHash, true);

        GameTools.PlayEff(audio, deadClip);

        if (bossDoor != null)
        {
            bossDoor.OpenDoor();
        }

        // Slow motion until Cor_DieCameraUnLock restores 1. WaitForSeconds uses scaled time, so at
        // 0.2 each 1.75 s wait lasts 8.75 real seconds.
        Time.timeScale = deadTimeScale;

        CameraLock();
        StartCoroutine(Cor_DieCameraUnLock(3.5f));
    }

    /// <summary>
    /// The attack is detected by animator speed 0.8, which StartAttack sets and Cor_HideWeapon
    /// resets to 1.
    /// </summary>
    protected bool IsInAttackState()
    {
        return Mathf.Abs(animator.speed - 0.8f) < 0.001;
    }

    /// <summary>
    /// Returns false when canAttack is already cleared. Otherwise it clears canAttack and starts
    /// the weapon, effect and warning coroutines.
    /// </summary>
    public virtual bool StartAttack()
    {
        if (!canAttack)
        {
            return false;
        }

        animator.SetTrigger(attackHash);

        animator.speed = 0.8f;

        GameTools.PlayEff(audio, attackClip);

        attackFadeTime = att.attackFadeTime;
        isAttackFade = false;
        isInvincibleFade = false;

        canAttack = false;
        StartCoroutine(Cor_HideWeapon());

        StartCoroutine(Cor_ShowAttEffect());

        StartCoroutine(Cor_PlayParticle(attEarlyWarning));

        return true;
    }

    public bool isNewAI;

    public GameObject attParitcle;
    public float attParitcleDelay;
    public Vector3 attParitcleDelta;

    public PlayParticleCfg attEarlyWarning;

    IEnumerator Cor_ShowAttEffect()
    {
        // Divides by the 0.8 speed set just before, so the delay tracks the slowed clip: 0.4
        // becomes 0.5 s.
        yield return new WaitForSeconds(attParitcleDelay / animator.speed);

        if (attParitcle != null)
        {
            Vector3 offset = new Vector3(direction * attParitcleDelta.x, attParitcleDelta.y, attParitcleDelta.z);
            GameObject effect = Instantiate(attParitcle, transform.position + offset, Quaternion.identity) as GameObject;
            effect.transform.localScale = new Vector3(effect.transform.localScale.x * direction, effect.transform.localScale.y, effect.transform.localScale.z);
        }
    }

    IEnumerator Cor_PlayParticle(PlayParticleCfg cfg)
    {
        yield return new WaitForSeconds(cfg.delay / animator.speed);

        if (cfg.particle)
        {
            Vector3 offset = cfg.offset;
            offset.x *= direction;
            GameObject go = Instantiate(cfg.particle, transform.position + offset, Quaternion.identity) as GameObject;
            go.transform.localScale = new Vector3(go.transform.localScale.x * direction, go.transform.localScale.y, go.transform.localScale.z);
        }
    }

    /// <summary>
    /// Keeps the weapon collider on for attakAnimLen / speed, which is 2 / 0.8 = 2.5 s by default,
    /// then restores normal speed.
    /// </summary>
    IEnumerator Cor_HideWeapon()
    {
        if (weapon)
        {
            weapon.collider.enabled = true;
        }

        yield return new WaitForSeconds(attakAnimLen / animator.speed);

        if (weapon)
        {
            weapon.collider.enabled = false;
        }

        animator.speed = 1;
    }

    private float checkCapsuleTime;
    /// <summary>
    /// Runs at most every 0.5 s. Ground or a platform below puts the boss on the monster layer. A
    /// platform less than 1 unit above then overrides that with monsterFlash.
    /// </summary>
    protected void CheckCapsule()
    {
        if (checkCapsuleTime > 0)
        {
            checkCapsuleTime -= Time.deltaTime;
            return;
        }
        else
        {
            checkCapsuleTime = 0.5f;
        }
        RaycastHit hitInfo;

        Vector3 bottom = transform.position + bossCollider.center + Vector3.up * (-bossCollider.height * 0.5f);
        Vector3 top = bottom + Vector3.up * bossCollider.height;

        if (Physics.CapsuleCast(bottom, top, bossCollider.radius, Vector3.down, out hitInfo, 10))
        {
            int layer = hitInfo.transform.gameObject.layer;
            if (layer == Layer.platformIndex || layer == Layer.groundIndex)
            {
                gameObject.layer = Layer.monsterIndex;
            }
        }

        if (Physics.CapsuleCast(bottom, top, bossCollider.radius, Vector3.up, out hitInfo, 10))
        {
            if (hitInfo.distance < 1 && hitInfo.transform.gameObject.layer == Layer.platformIndex)
            {
                gameObject.layer = Layer.monsterFlashIndex;
            }
        }
    }

    

    /// <summary>
    /// Spawns while the pruned count is at most generateLimited, so with limit 8 and 8 alive a
    /// ninth is still spawned.
    /// </summary>
    protected virtual void HandleGenerate()
    {

        if (monsters.Length <= 0 || generateTrans.Length <= 0)
        {
            return;
        }
        for (int i = generatedMonsters.size - 1; i >= 0; --i)
        {
            if (generatedMonsters[i] == null)
            {
                generatedMonsters.RemoveAt(i);
            }
        }
        if (generatedMonsters.size > generateLimited)
        {
            return;
        }

        // With more than one spawn point, the point nearest the player is excluded by rerolling.
        BossMonster bossMonster = monsters[UnityEngine.Random.Range(0, monsters.Length)];
        int index = UnityEngine.Random.Range(0, generateTrans.Length);
        if (generateTrans.Length > 1)
        {
            int minIndex = -1;
            float dis = float.MaxValue;
            for (int i = 0; i < generateTrans.Length; ++i)
            {
                float curDis = Vector3.SqrMagnitude(generateTrans[i].position - PlayerControl.self.transform.position);
                if (curDis < dis)
                {
                    dis = curDis;
                    minIndex = i;
                }
            }
            while (index == minIndex)
            {
                index = UnityEngine.Random.Range(0, generateTrans.Length);
            }
        }
        GameObject go = (GameObject)GameObject.Instantiate(bossMonster.obj, generateTrans[index].position, bossMonster.obj.transform.rotation);
        go.SetActive(true);
        go.GetComponent<Monster>().SetHp(bossMonster.hp);
        go.rigidbody.velocity = Vector3.up * jumpForce;
        generatedMonsters.Add(go);
    }

    /// <summary>
    /// Raised by PlayerControl.gameStartOverEvent. Without a camera trigger the fight starts here;
    /// otherwise it waits for enter. Either way the boss HP panel opens.
    /// </summary>
    private void HandleBossEvent()
    {
        if(!isNeedCameraTrigger)
        {
            animator.speed = 1;
            isStartLogic = true;
        }

        GameObject go = UIManager.instance.ShowPanel("boss_UI");
        BossPanel bossPanel = go.GetComponent<BossPanel>();
        bossPanel.UpdateHP(att.hp);
    }

    /// <summary>
    /// Points the camera at the boss and disables the play UI until a camera unlock returns it to
    /// the player.
    /// </summary>
    public void CameraLock()
    {
        CameraControl.self.backToPlayer = false;
        CameraControl.self.ChangeTarget(gameObject);

        PlayPanel.self.DisableUI();
    }

    public void CameraUnLock(float delay)
    {
        StartCoroutine(Cor_CameraUnLock(delay));
    }

    IEnumerator Cor_CameraUnLock(float delay)
    {
        yield return new WaitForSeconds(Mathf.Max(0, delay));
        CameraControl.self.ChangeTarget(PlayerControl.self.gameObject);
        CameraControl.self.backToPlayer = true;
        if(bossCamera)
        {
            bossCamera.gameObject.SetActive(false);
        }
        PlayerControl.self.unstay();
        UIManager.instance.ShowPanel("BossTalkPanel");
    }

    /// <summary>
    /// After death: stops the boss music, waits half the delay, blasts and drops loot, waits the
    /// other half, then restores camera and time scale. Missions 1 to 3 then show the move guide.
    /// </summary>
    IEnumerator Cor_DieCameraUnLock(float delay)
    {
        musicManager.self.OnStopBossBG();

        yield return new WaitForSeconds(Mathf.Max(0, delay / 2));

        if(drop.blastParitcle)
        {
            Instantiate(drop.blastParitcle, transform.position, Quaternion.identity);
            yield return new WaitForSeconds(drop.coinDelay);
        }
        dropItem();
        yield return new WaitForSeconds(Mathf.Max(0, delay / 2));
        CameraControl.self.ChangeTarget(PlayerControl.self.gameObject);
        CameraControl.self.backToPlayer = true;
        Time.timeScale = 1;
        if (drop.deadShow != null)
        {
            drop.deadShow.SetActive(true);
        }
        if (LanbeRa.TSingleton<TmpRecordMgr>.Instance.CurrentMission == 1 || LanbeRa.TSingleton<TmpRecordMgr>.Instance.CurrentMission == 2 || LanbeRa.TSingleton<TmpRecordMgr>.Instance.CurrentMission == 3)
        {
            GuideControl.Enter(GuideControl.GuideType.move);
        }
    }

    /// <summary>
    /// With coinCnt 5, halfCnt is 2 and i - halfCnt runs -2..2. Coins start at x offsets -2..2 and
    /// are launched at speed 15, tilted -30..30 degrees from up when angleStep is 15.
    /// </summary>
    private void dropItem()
    {
        int halfCnt = drop.coinCnt / 2;
        for(int i = 0; i < drop.coinCnt && drop.coinPrefab != null; i++)
        {
            Vector3 pos = transform.position + (i - halfCnt) * Vector3.right;
            Quaternion rotation = Quaternion.AngleAxis(drop.angleStep * (i - halfCnt), Vector3.forward);
            GameObject coin = Instantiate(drop.coinPrefab, pos, Quaternion.identity) as GameObject;
            coin.rigidbody.velocity = 15 * (rotation * Vector3.up);
            coin.rigidbody.mass *= 0.2f;
        }

        if(drop.chestPrefab != null)
        {
            GameObject chest = Instantiate(drop.chestPrefab, transform.position + 5 * Vector3.up, Quaternion.identity) as GameObject;
            // The chest appears 5 units up, then moves 10 units further to the boss's side, away
            // from the player.
            chest.transform.position += 10 * (transform.position.x > PlayerControl.self.transform.position.x ? 1 : -1) * Vector3.right;
        }
    }
	
}
