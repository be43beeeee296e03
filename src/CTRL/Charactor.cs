using System.Collections.Generic;
using System;
using UnityEngine;
using MyTools;
using Utility;
using CTRL;
using static Quests;
namespace CTRL
{
    /// <summary>
    /// State machine for one animal. Each State name maps to a movement in navmeshMap, and Update
    /// ticks the current one.
    /// </summary>
    public class Charactor : Animal
    {
        #region 변수 선언부
        /// <summary>
        /// These names must match the dictionary keys built in Start, because lookup uses
        /// ToString(). NONE has no entry.
        /// </summary>
        public enum State { Idle, Wander, Pursue, Flee, Attack, MoveTowards, NONE }
        //키 값으로 어떤 변수가 있는지 체크.
        private Dictionary<string, NavMeshMovement> navmeshMap;


        public float walkSpeed = 3.5f, runSpeed = 7f, angularSpeed = 120;

        //첫 시작 부분은 Wander로 만들기
        public float wanderDistance = 20;           //The maximum distance at which the wander target is set..
        public float wanderRate = 2;                //The amount of time the character should wander before a new target is set.


        //어떠한 Decision
        public CanSeeObject cansee;


        //플레이어 쫒게하기
        public float targetDistPrediction = 10; //얼마나 멀리있는 목표까지 추측할 것인가
        public float targetDistPredictionMult = 1; //얼마나 많이 추측해볼 것인가?

        //에너미가 취할 행동 양식
        public float fleedDistance = 40;
        public float lookAheadDistance = 5; //얼마나 먼 미래까지 추측할 것인가?

        //어택
        public float attackRange = 5;
        public RotateTowards rotate;

        //뒤로 가기
        public float maxbackDistance = 6;       

        //캐릭터의 현재 상태
        public State curState = State.Idle;


        #region 몬스터 기본 속성들 할당하기
        [HideInInspector]
        public int HealthPack;  //생명의 수 2마리면 최대 3 해서 생명력 만땅
        private int havemeat = 0;   //동물이 가진  meat개수...
        #endregion
        /// <summary>
        /// Defaults to 0. SetLevel must run before Start, or the stats are computed for level 0.
        /// </summary>
        private int Level;      //레밸에 대한 값을 몬스터가 가지고 있는다는..!

        public bool isBoss;     //짱쎈 몬스터 인지 체크할껀데 말입니다
        #region isActive와 isAttacked는..

        // 얼마나 높이에 HealthBar 나오게 할 것인가?
        public Vector3 HealthBarDisplayHeight;
        private HealthSystem healthSystem; //몬스터를 공격했을때 나오는 healthbar 

        public bool isActive;       
        public bool isAttacked;     //액티브랑 어택트는 맞고 동물을 공격하면 상태 전환인데..
        [HideInInspector]
        public bool IsDeath = false;    //이건 상태전횐이 CTRL로 할껀데!
        [HideInInspector]
        public bool ishit = false;
        #endregion            

        #endregion

        private LevelManager levelManager;

        private Controller Player;

        /// <summary>
        /// An object tagged "Player" with a Controller must exist by now, because Start
        /// dereferences Player when it builds the map.
        /// </summary>
        private void Awake()
        {
            CharactorAnimator = GetComponent<Animator>();

            //태그를 GameObject 정적인 Function으로 찾기
            if (GameObject.FindWithTag("Player") != null) {
                Player = GameObject.FindWithTag("Player").GetComponent<Controller>();
            }
            if (MonoSingleton<UIReferenceManager>.Instance().LevelMgr != null) {
                levelManager = MonoSingleton<UIReferenceManager>.Instance().LevelMgr.GetComponent<LevelManager>();
            }
                
        }

        private void Start()
        {
            // Stats derive from Level. Level 4 gives health 150, damage 18 and meat 45; level 0
            // gives 50, 10 and 25.
            SetHealthPack(HealthPack);
            SetHealth(CalHealth());
            SetDamageAmount(CalDamage());
            havemeat = CalMeat();
            //피격에 관련된 기본 변수 세팅합니다.
            this.GetComponent<Animator>().enabled = false;
            // The agent and Animator start off. ActiveObjectInRange turns them on when its range
            // reaches this animal.
            this.GetComponent<NavMeshAgent>().enabled = false;
            this.curState = State.Idle;


            // The map is built only once. The local map shadows the field until it is assigned
            // below.
            if (navmeshMap ==null)
            {
                Dictionary<string, NavMeshMovement> navmeshMap = new Dictionary<string, NavMeshMovement>()
                {
                    //대기 상태 OnUpdate -> Wander
                    //Per tick
                    {"Idle", new Idle(this.gameObject, 0, 0, State.Wander, cansee, () => {
                        // This reaction is passed to Idle along with cansee: an animal that has
                        // already been attacked chases, and one that has not runs away.
                        if (isAttacked) { 
                            SetState(State.Pursue);
                        }
                        else { 
                            SetState(State.Flee);
                        }
                    }) },
                    {"Wander", new Wander(this.gameObject, this.walkSpeed, this.angularSpeed,State.Idle,this.wanderDistance,this.wanderRate,cansee,()=>{
                        if (isAttacked)
                        {
                            SetState(State.Pursue);
                        }
                        else { 
                            SetState(State.Flee);
                        }
                    })},
                    {"Pursue",new Pursue(this.gameObject, this.runSpeed,angularSpeed,State.Attack, Player.gameObject, targetDistPrediction, targetDistPredictionMult,cansee,()=>{
                        //대기 모드로 돌입합니다
                        SetState(State.Idle);
                    })},
                    {"Flee",new Flee(this.gameObject,this.runSpeed,angularSpeed,State.Idle,this.fleedDistance,this.lookAheadDistance, Player.gameObject)},
                    {"Attack",new Attack(this.gameObject,0,this.angularSpeed, State.MoveTowards,this.attackRange, Player.gameObject,this.rotate, Attack)},
                    {"MoveTowards",new MoveTowards(this.gameObject, this.walkSpeed * 0.66f, this.angularSpeed,State.Pursue,this.maxbackDistance) }
                };
                // The field is set only after all six entries exist. Backing off uses 0.66 of walk
                // speed, so 3.5 gives 2.31.
                this.navmeshMap = navmeshMap;
            }
        }
        #region  dead 실행 에니메이션 함수

        private float CalHealth()
        {
            return 25 * Level + 50;
        }
        private float CalDamage()
        {
            return 2 * Level + 10;
        }
        private int CalMeat() {
            return 5*Level + 25;
        }
        public void SetLevel(int level)
        {
            Level = level;
        }
               public int GetMeat()
        {
            return havemeat;
        }
        #endregion
        //////////////////***********

        private void OnDrawGizmosSelected()
        {
            //이 기즈모를 그리면 전방 방향을 확인 할 수 있음...
            Gizmos.color = Color.blue;
            // The line runs 100 units opposite to transform.forward.
            Gizmos.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position - (gameObject.transform.forward * 100));
        }

        //동물을 죽였을 때 얻는 경험치
        public int GetXp()
        {
            // Bosses ignore the level gap, so level 5 gives 70.
            if (isBoss == true)
            {
                return Level * 12 + 10;//5마리 잡아야 본인 레벨 나오게
            }

            //성장형 로직 관련 
            //동물과 유저의 차이가 5 이상이 난다면 0을 반환한다..!
            if (Level + 5 <= UserPrefs.CurrentLevel)
            {
                // The order matters: the 5-level gap is tested before the 3-level one. Level 10
                // gives 70 xp, 35 once the player reaches level 13, and 0 from level 15.
                return 0;
            }
            else if (Level + 3 <= UserPrefs.CurrentLevel)
            {
                // Integer division rounds down, e.g. level 3 gives 28 / 2 = 14.
                return ((Level * 6 + 10) / 2);
            }
            else { return Level * 6 + 10; }
        }

        /// <summary>
        /// Passed to the Attack movement as its callback. It does nothing when there is no player.
        /// </summary>
        public void Attack()
        {
            if (Player != null)
            {
                PlaySound();
                PlayAnimation("Attack");
                Player.gethit(this.GetDamageAmount());
            }
        }
        public void DestroyHealthSystem()
        {
            if (healthSystem != null)
            {
                Destroy(healthSystem.transform.parent.gameObject);
            }
        }

        /// <summary>
        /// 에너미가 죽고 난후 눌렀을때 일어나는 이벤트 프로시져
        /// 스테이트 = dead 상태일 때 먹기 버튼에 의해서 눌리는 조재
        /// </summary>
        public void EatObject()
        {
			// Acts only on a dead body. Retagging it makes repeat calls do nothing and stops
			// ActiveSpawnInRange from removing it as well.
			if (this.gameObject.CompareTag("Dead")) { 
				this.gameObject.tag = "Untagged";
					UIReferenceManager.Instance().HideButton("Eat");
				this.gameObject.GetComponent<CapsuleCollider>().enabled = false;
				this.gameObject.GetComponent<NavMeshAgent>().enabled = false;
				this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
				this.gameObject.GetComponent<NJGMapItem>().type = 0;
				this.transform.Find("NavObstacle").gameObject.SetActive(true);
				// Counts one eat toward quests. The body is removed 2 seconds later.
				MonoSingleton<QuestManager>.Instance().QuestCheck(QuestType.EatTypeQuest, "Eat", 1);
				Destroy(this.gameObject, 2f);
			
			}

        }
        /// <summary>
        /// 몬스터가 데미지를 입었을때, 몬스터가 죽었을떄
        /// </summary>
        /// <param name="damageAmount"></param>

        public void gethit(float damageAmount)
        {
      
            // A hit opens a 1-second window, closed by ResetHit, in which further hits are
            // ignored.
            if (!ishit)
            {
                //소리를 냅니다.
                PlaySound();
                CancelInvoke("DestroyHealthSystem");

                // Each animal gets only one bar. Each hit schedules it to disappear 6 seconds
                // later.
                if (healthSystem == null)//조건 걸어주어서 한마리는 
                {
                    //1.좌표에 에서 메세지를 인스턴시에이트가 되는지
                    GameObject prefab = UIReferenceManager.Instance().Instantiate("UIPrefabs/EnemyHealthBar");

                    healthSystem = prefab.transform.GetChild(0).GetComponent<HealthSystem>();
                    healthSystem.target = this.transform;
                    healthSystem.offset = HealthBarDisplayHeight;
                }
                Invoke("DestroyHealthSystem", 6);


                ishit = true;
                // Once hit, seeing the player makes it pursue instead of flee.
                isAttacked = true;
                //hp 닳아갑니다
                SetHealth(GetHealth() - damageAmount);
                Invoke("ResetHit", 1f);

                if (healthSystem != null)
                {
                    healthSystem.SetVisible(true);
                    // The bar is updated before any life is used, so a lethal hit shows 0 health.
                    healthSystem.SetReferanceHealth(CalHealth(), GetHealth(), HealthPack, GetHealthPack());
                }
                // If lives are left, one is spent and health refills to full, and overflow damage
                // does not carry over. Only the last life ends in Dead, and only once, guarded by
                // IsDeath.
                if (GetHealth() <= 0)
                {
                    if (GetHealthPack() > 0)
                    {
                        SetHealthPack(GetHealthPack() - 1);
                        SetHealth(CalHealth());
                    }
                    else if (IsDeath == false) { Dead(); } //그리고 이 값이  true가 됩시다
                }
            }
        }




        //죽었을 경우
        public void Dead()
        {
            // Set first so that SetState and Update ignore this animal from here on.
            IsDeath = true;
			// Rewards are scaled by extraRate and truncated, e.g. 70 xp at 1.5 gives 105, and 25
			// meat at 1.3 gives 32.
			levelManager.IncreaseInXp((int)(GetXp() * UserPrefs.extraRate));
			UserPrefs.total_meat_num += (int)(havemeat * UserPrefs.extraRate);
            // Ends the running movement before the agent is switched off below.
            this.navmeshMap[curState.ToString()].OnEnd();

            PlayAnimation("Death");
               //타겟에서 이 동물을 제거합니다
            MonoSingleton<SetTargetInMap>.Instance().killOrEatObjects.Remove(this.gameObject);
            //퀘스트에 알려야합니다..
            QuestKillDataSend();

            //새로운 객체 생성 잠시 딜레이 시간주기
            initNewAndDestroyOld();

            CancelInvoke("DestroyHealthSystem");
            Destroy(healthSystem.transform.parent.gameObject);
            this.GetComponent<CapsuleCollider>().enabled = true;  
            this.GetComponent<Rigidbody>().isKinematic = true;
			this.gameObject.GetComponent<NavMeshAgent>().enabled = false;
			this.gameObject.GetComponent<NJGMapItem>().type = 3;
			this.transform.Find("NavObstacle").gameObject.SetActive(true);
            // The "Dead" tag is what EatObject and ActiveSpawnInRange check for.
            this.gameObject.tag = "Dead";
			GameObject bloodSpread = (GameObject)GameObject.Instantiate(ResourceManager.Instance().Load<GameObject>("Effects/bloodSpread"), this.transform.position, Quaternion.identity);
            // Parented to the body, so the effect goes away with it.
            bloodSpread.transform.parent = this.gameObject.transform;
            GameManager.Instance().AddKillNum(this.gameObject.name);
        }

        /// <summary>
        /// The spawner is found by name: "X(Clone)" looks for "XArea", which must exist and carry a
        /// Spawner. The spawner waits the 4 seconds, so the new one comes even if the body is
        /// eaten or removed before then.
        /// </summary>
        private void initNewAndDestroyOld()
        {
            //새로운 객체 생성
            GameObject.Find(this.gameObject.name.Replace("(Clone)", string.Empty) + "Area").GetComponent<Spawner>().Invoke("CreateOne", 4f);
        }

        /// <summary>
        /// Called when a dead body leaves the active range. The body is removed after 1 second.
        /// </summary>
        public void DestroySelf()
        {
            this.gameObject.GetComponent<CapsuleCollider>().enabled = false;
            this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
			this.gameObject.GetComponent<NJGMapItem>().type = 0;
            Destroy(this.gameObject, 1);
        }

        void OnTriggerEnter(Collider other) //물속에서 잡히는 몬스터도 잡을 수 있으므로
        {
            if (other.gameObject.CompareTag("Water"))
            {
                // Lowers the agent to half a unit below its normal offset while in water. Exit
                // restores -0.03.
                this.GetComponent<NavMeshAgent>().baseOffset = -0.5f;
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.gameObject.CompareTag("Water"))
            {
                this.GetComponent<NavMeshAgent>().baseOffset = -0.03f;
            }
        }

        // 소리~ 소리~~~
        public void PlaySound()
        {
			// Names are matched by substring, so every match plays its sound. A name with no match
			// plays nothing.
			if (this.gameObject.name.Contains("long0") == true)
				MonoSingleton<SoundManager>.Instance().playAnimalSound("long0");
			if (this.gameObject.name.Contains("long1") == true)
				MonoSingleton<SoundManager>.Instance().playAnimalSound("long1");
			if (this.gameObject.name.Contains("long2") == true)
				MonoSingleton<SoundManager>.Instance().playAnimalSound("long2");
			if (this.gameObject.name.Contains("long3") == true)
				MonoSingleton<SoundManager>.Instance().playAnimalSound("long3");
			if (this.gameObject.name.Contains("long4") == true)
				MonoSingleton<SoundManager>.Instance().playAnimalSound("long4");
			if (this.gameObject.name.Contains("long5") == true)
				MonoSingleton<SoundManager>.Instance().playAnimalSound("long5");
			if (this.gameObject.name.Contains("long6") == true)
				MonoSingleton<SoundManager>.Instance().playAnimalSound("long6");
			if (this.gameObject.name.Contains("long7") == true)
				MonoSingleton<SoundManager>.Instance().playAnimalSound("long7");
			if (this.gameObject.name.Contains("long8") == true)
				MonoSingleton<SoundManager>.Instance().playAnimalSound("long8");
			if (this.gameObject.name.Contains("long9") == true)
				MonoSingleton<SoundManager>.Instance().playAnimalSound("long9");
		}

		private void QuestKillDataSend() {

            MonoSingleton<QuestManager>.Instance().QuestCheck(QuestType.KillTypeQuest, this.gameObject.name, 1);
        }




        // *****주요 함수******//

        //1초 후에 ResetHit 이거를 한번 때려줌으로 
        public void ResetHit()
        {
            ishit = false;
        }
        // ***********상태 전이
        // 상태전이 함수
        public void SetState(State newState )
        {
            // Re-entering the current state is ignored, so its OnStart does not run again. A dead
            // animal never changes state.
            if (IsDeath == true || curState == newState)
            {
                return;
            }

            //현재 객체의 상태에서 끝프로 실행부부터 시작
            navmeshMap[curState.ToString()].OnEnd();
            // The old movement ends before the new one starts.
            navmeshMap[newState.ToString()].OnStart();
            curState = newState;
            //각 조건들을 충족 시키면서  에니메이션까지 재생시켜주는 코드  break
            switch (newState)
            {
                case State.Idle:
                    PlayAnimation("Idle");
                    break;
                case State.Wander:
                    PlayAnimation("Walk");
                    break;
                case State.Pursue:
                    PlayAnimation("Run");
                    break;
                case State.Flee:
                    PlayAnimation("Run");
                    break;
                // Attack blends to idle. The strike itself plays through the Attack trigger in
                // Attack().
                case State.Attack:
                    PlayAnimation("Idle");
                    break;
                case State.MoveTowards:
                    PlayAnimation("MoveBack");
                    break;
            }          
        }

        MovementUtility.State result;
        #region 에너미의 기본 상태 관련 소스

        public void Update()
        {
            //액티브가 true이면서 IsDeath가 false일 때만 활성화 되도록 하기
            if (isActive == true && IsDeath == false)
            {
                // Only Success advances, to the movement's next state. Failure and Running keep
                // the current state and leave changes to the callbacks.
                result = this.navmeshMap[this.curState.ToString()].OnUpdate();

                if (result == MovementUtility.State.Success)
                {
                    SetState(this.navmeshMap[this.curState.ToString()].GetNextMovement());
                }
            }
        }
        #endregion
    }
}
