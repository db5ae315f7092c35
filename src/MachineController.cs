/*
 * Runs the robot-making machine. Each frame, Update counts down fuel and the creation interval in
 * the shared MachineData. When the interval lapses, it draws a recipe from the RecipeBook, records
 * the robot in FactoryData and DesignData, and spawns it in the scene through a coroutine.
 * Activate and InActivate start and stop normal running. PrepareFever, StartFever and EndFever
 * switch to a timed fever mode that spawns every half second from owned designs. A static path
 * replays suspended time into recipes that CreateRobotWithRecipes later places, and new designs
 * are flagged in a static array for CheckNewRobot to announce.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class MachineController : MonoBehaviour {
	[System.NonSerialized]
	public const int FEVER_TIME = 30;

	public enum FeverType {
		Normal,
		Single
	}

	private Animation machineAnimation;

	[System.NonSerialized]
	private static bool[] newRobot;

	private float creationRate;
	/// <summary>
	/// True while SpawnRobot runs, so RunMachine holds off InActivate until the robot in output has
	/// appeared.
	/// </summary>
	private bool spawning;
	private SelreriaManager ym;	
	private MachineData machine;
	private FactoryData factory;
	private DesignData design;
	private BadgeManager badgeManager;
	public RecipeBook recipeBook;

	public Transform spawnPosition;
	public Transform spawnDirection;
	public ParticleSystem gasEffect;
	public AudioClip bootSound;
	/// <summary>
	/// Set between StartPreFeverAction and EndPreFeverAction, while the gas effect plays
	/// continuously.
	/// </summary>
	private bool preFever;
	private bool fever;

	public virtual void Awake() {
		badgeManager = new BadgeManager ();
	}

	// Use this for initialization
	public virtual void Start () {
		recipeBook.Init ();
		ym = SelreriaManager.GetInstance();
		machine = MachineDataManager.GetInstance().GetData() as MachineData;
		factory = FactoryDataManager.GetInstance().GetData() as FactoryData;
		design = DesignDataManager.GetInstance().GetData() as DesignData;		
		machineAnimation = GetComponentInChildren (typeof(Animation)) as Animation;

		// A stopped machine or a fuel of -1 means nothing to resume. Otherwise the recipe set is
		// rebuilt from the saved materials, since it lives only in the RecipeBook instance.
		if (machine.isRunning && machine.fuel != -1) {
			recipeBook.InitRecipeSet (machine.MaterialArray ());
			machineAnimation.CrossFade ("make");
		} else
			InActivate ();

		Debug.Log ("machine start");
	}

	/// <summary>
	/// Does the data side of one robot: draws a recipe, adds it to the factory, flags it as new
	/// when UpdatePossession reports a change, and counts down fever. recipeBook.Init must have
	/// run, as the draw can use its random generator.
	/// </summary>
	private Recipe CreateRobotOneOnData () {
		Recipe recipe = recipeBook.NextRobotRecipe ();
		factory.AddRobot (recipe.robotId);

		if (design.UpdatePossession (recipe.robotId))
			UpdateNewRobot (recipe.robotId);

		machine.DecreaseFeverCount();
		return recipe;
	}

	/*
		generate robot object one on scene
			*/
	private IEnumerator SpawnRobot(Recipe recipe ) {
		machineAnimation.CrossFade ("output");
		spawning = true;
		// The delay lets the output animation play before the robot appears.
		yield return new WaitForSeconds (0.7f);

		Transform robot = recipe.GetRobot ();
		Transform roboIns = Instantiate (robot, spawnPosition.position, spawnPosition.rotation) as Transform;
		// Pushes the robot out along the line from spawnPosition toward spawnDirection with a
		// fixed force of 600.
		roboIns.gameObject.rigidbody.AddForce ((spawnDirection.position - spawnPosition.position).normalized * 600);

		// Instantiate appends a clone suffix to the name; copying the prefab name keeps them
		// matching.
		roboIns.name = robot.name;
		RobotHandler.Add (roboIns.gameObject);

		machineAnimation.CrossFade ("make");
		CheckNewRobot ();

		MissionManager.GetInstance().Check(MissionType.Pool);
		MissionManager.GetInstance().Check(MissionType.PoolExt);
		MissionManager.GetInstance().Check(MissionType.PoolExt2);
		MissionManager.GetInstance().CheckUnlock();

		badgeManager.CheckUnifyBadge (recipe);

		SceneController.currentSceneController.SendMessage ("OnRobotSpawned", SendMessageOptions.DontRequireReceiver);
		// Cleared last, after all checks and messages, so RunMachine cannot inactivate the machine
		// mid-spawn.
		spawning = false;
	}

	// Update is called once per frame
	public virtual void Update () {
		
		if (fever) 
			RunFever ();
		else
			RunMachine ();
	}

	/// <summary>
	/// Normal mode: fuel and the creation interval both drop by the frame time. When the interval
	/// reaches zero it is reset to speed / rate even if the factory is full, so a full factory
	/// skips that cycle rather than spawning later. Example: speed 10 at grade 6 gives a new
	/// interval of 5 seconds.
	/// </summary>
	void RunMachine() 
	{
		if(machine.isRunning){
			if(machine.remainingFuel <= 0)
			{
				if(!spawning)
					InActivate();
			}
			else{
				float deltaTime = Time.deltaTime;
				machine.creationInterval -= deltaTime;
				machine.remainingFuel -= deltaTime;
				
				if(machine.creationInterval <= 0)
				{
					machine.creationInterval = ym.machineFuels[machine.fuel].speed/GetCreationRate();
					if(factory.RobotCount() < ym.factoryInfos[factory.grade].maxRobot)
						SpawnOneRobot();
				}
			}
		}
	}

	/// <summary>
	/// Fever mode spawns every 0.5 seconds while feverFuel lasts, capped by robots counted in the
	/// scene through RobotHandler. These robots skip CreateRobotOneOnData, so factory and design
	/// data are not updated. When feverFuel runs out spawning stops, but fever stays on until
	/// EndFever.
	/// </summary>
	void RunFever()
	{
		if(machine.feverFuel > 0) {
			float deltaTime = Time.deltaTime;
			machine.creationInterval -= deltaTime;
			machine.feverFuel -= deltaTime;
			if(machine.creationInterval <= 0){
				machine.creationInterval = 0.5f;
				if(RobotHandler.Count() < ym.factoryInfos[factory.grade].maxRobot)
					StartCoroutine(SpawnRobot(recipeBook.NextFeverRobotRecipe()));
			}
		}
	}
	public virtual void SpawnOneRobot() {
		StartCoroutine(SpawnRobot(CreateRobotOneOnData()));
	}

	/// <summary>
	/// Loads the fuel and three material choices into MachineData, fills remainingFuel with the
	/// fuel's endurance and starts the first interval. fuel indexes ym.machineFuels, so it must be
	/// a valid fuel index.
	/// </summary>
	public virtual void Activate (int fuel, int material1, int material2, int material3)
	{
		machine.fuel = fuel;
		machine.material1 = material1;
		machine.material2 = material2;
		machine.material3 = material3;
		
		machine.remainingFuel = ym.machineFuels[fuel].endurance;
		machine.creationInterval = ym.machineFuels[fuel].speed/GetCreationRate();
		machine.isRunning = true;

		recipeBook.InitRecipeSet (machine.MaterialArray());
		machineAnimation.CrossFade ("make");

		MissionManager.GetInstance().MakeProgress(MissionType.Fuel, new UnityScript.Lang.Array ());

		// During pre-fever the gas is already playing, and a one-shot would stop it after three
		// seconds.
		if(!preFever)
			StartCoroutine(GasEffectOneShot ());

		NGUITools.PlaySound (bootSound);
	}

	IEnumerator GasEffectOneShot() {
		gasEffect.Play ();
		yield return new WaitForSeconds (3f);
		gasEffect.Stop ();
	}

	/// <summary>
	/// Restarts with the stored fuel and materials, refilling remainingFuel.
	/// </summary>
	public virtual void Activate() {
		Activate (machine.fuel, machine.material1, machine.material2, machine.material3);
	}

	public virtual void InActivate ()
	{
		// Zeroing fuel keeps the machine stopped until Activate is called again.
		machine.remainingFuel = 0;
		machine.isRunning = false;
		machineAnimation.CrossFade ("idle");

		MissionManager.GetInstance().Check(MissionType.Fuel);

		Debug.Log ("machine inactivate");
	}

	public virtual void StartPreFeverAction() {
		gasEffect.Play ();
		preFever = true;
	}

	public virtual void EndPreFeverAction() {
		gasEffect.Stop ();
		preFever = false;
	}

	public virtual void Interrupt() {
		// Disabling the component stops Update; StartFever enables it again.
		enabled = false;
		machineAnimation.CrossFade ("idle");
	}

	/// <summary>
	/// Loads feverFuel with FEVER_TIME seconds. Fever spawning waits for StartFever, which sets the
	/// fever recipe set and flag.
	/// </summary>
	public virtual void PrepareFever() {
		machineAnimation.CrossFade ("make");
		machine.feverFuel = FEVER_TIME;

		StartCoroutine(GasEffectOneShot ());
		NGUITools.PlaySound (bootSound);
	}

	public virtual void StartFever() {
		recipeBook.InitFeverRecipeSet ();
		fever = true;
		machine.creationInterval = 0.5f;
		enabled = true;
	}

	/// <summary>
	/// Returns to the material-based recipe set; the animation goes idle only if normal running has
	/// also stopped.
	/// </summary>
	public virtual void EndFever() {
		recipeBook.InitRecipeSet (machine.MaterialArray ());
		fever = false;
		if (!machine.isRunning) {
			machineAnimation.CrossFade("idle");
			Debug.Log ("idle");
		}
	}

	//バックグラウンドで生成したロボットをシーンに配置
	public virtual void CreateRobotWithRecipes (Recipe[] recipes)
	{

		// Each robot gets a random point around the machine and a random yaw, with no push force.
		foreach (Recipe recipe in recipes) {
			Transform robot = recipe.GetRobot();
			Transform createdOne = Instantiate(robot, GetRandomPosition(), GetRandomRotation()) as Transform;
			createdOne.name = robot.name;
			RobotHandler.Add (createdOne.gameObject);
		}
		
		// The background replay may have used up the fuel, in which case the machine stops here.
		if (machine.remainingFuel <= 0) 
			InActivate ();
		else
			machineAnimation.CrossFade ("make");
	}
	//バックグラウンド時に生成するロボットのデータを作る
	public static Array CreateRobotBackgroundOnData () {
		// Replays the span since the recorded suspend time, committing factory, design and fuel
		// changes to the shared managers and returning the recipes made.
		UnityScript.Lang.Array robots = new UnityScript.Lang.Array ();

		MachineData machine = MachineDataManager.GetInstance().GetData() as MachineData;
		FactoryData factory = FactoryDataManager.GetInstance().GetData() as FactoryData;
		DesignData design = DesignDataManager.GetInstance().GetData() as DesignData;
		SelreriaManager ym = SelreriaManager.GetInstance();
		
		
		// With the machine not running or no suspend time recorded, there is nothing to replay and
		// the data is left as is.
		if(!machine.isRunning) return robots.ToBuiltin (typeof(Recipe)) as Array;
		if(machine.suspendedTime == null)
			return robots.ToBuiltin (typeof(Recipe)) as Array;
		
		// Uses the shared master recipe book, so its recipe set is replaced by this machine's
		// materials.
		RecipeBook localRecipeBook = ym.masterRecipeBook;
		localRecipeBook.InitRecipeSet(machine.MaterialArray());
		
		//どれくらい動作停止していたか計算
		int passingTime = (int)(Mathf.FloorToInt((float)(DateTime.Now-machine.suspendedTime).TotalSeconds)*Time.timeScale);
		// A clock earlier than the suspend time gives a negative span; the replay is then skipped
		// without calling Suspend.
		if(passingTime < 0) return robots.ToBuiltin (typeof(Recipe)) as Array;
		Debug.Log ("Suspended Span: " + passingTime + "s");
		
		//作りかけのロボット作成処理
		int machineInterval = ym.machineFuels [machine.fuel].speed / GetCreationRate ();
		// The first robot uses the leftover creationInterval and later ones use the full interval.
		// The loop also stops when the factory reaches maxRobot or the fuel left is short of the interval.
		while (passingTime > machine.creationInterval && machine.remainingFuel >= machine.creationInterval && factory.RobotCount () < ym.factoryInfos [factory.grade].maxRobot) {
			Recipe recipe = localRecipeBook.NextRobotRecipe ();
			robots.Push (recipe);
			factory.AddRobot (recipe.robotId);
			
			if (design.UpdatePossession (recipe.robotId))
				UpdateNewRobot (recipe.robotId);
			
			machine.DecreaseFeverCount ();
			machine.remainingFuel -= machine.creationInterval;
			passingTime = (int)(passingTime - machine.creationInterval);
			machine.creationInterval = machineInterval;
		}
		
		// Leftover time burns fuel too. In the example, fuel becomes 75 and, as 1 is below 10, the
		// next robot is 9 seconds away.
		machine.remainingFuel -= passingTime;
		// Fuel ran out during the span, so the machine is stopped with no interval pending.
		if (machine.remainingFuel < 0) {
			machine.remainingFuel = 0;
			machine.creationInterval = 0;
			machine.isRunning = false;

		} else if(passingTime < machine.creationInterval) {
			machine.creationInterval -= passingTime;
		} else {
			// Reached when the loop stopped for the robot cap or for fuel short of the interval.
			// The interval restarts from the surplus time modulo the full interval.
			passingTime = (int)(passingTime - machine.creationInterval);
			machine.creationInterval = passingTime%machineInterval;
		}
		
		machine.Suspend ();

		return robots.ToBuiltin (typeof(Recipe)) as Array;
	}

	/// <summary>
	/// Picks a point in the XZ plane within 3.5 units of the world origin. It retries while the
	/// vector is zero or lies within the capsule radius of this object's position. The collider
	/// must be a CapsuleCollider, or the cast throws.
	/// </summary>
	public virtual Vector3 GetRandomPosition() {
		Vector3 randomPosition = Vector3.zero;

		while(randomPosition == Vector3.zero) {
			randomPosition = new Vector3(UnityEngine.Random.value - 0.5f, 0, UnityEngine.Random.value - 0.5f);
			randomPosition.Normalize ();
			randomPosition *= UnityEngine.Random.value * 3.5f;
			float radius = ((CapsuleCollider)collider).radius;
			
			if(Vector3.Distance(this.transform.position,randomPosition) < radius) {
				randomPosition = Vector3.zero;
			}
		}

		return randomPosition;
	}

	/// <summary>
	/// Keeps only the rotation about Y by zeroing the X and then the Z Euler angle, so robots stand
	/// upright.
	/// </summary>
	public virtual Quaternion GetRandomRotation() {
		Quaternion quaternion = UnityEngine.Random.rotation;
		
		Vector3 euler = quaternion.eulerAngles;
		euler.x = 0;
		quaternion.eulerAngles = euler;
		euler = quaternion.eulerAngles;
		euler.z = 0;
		quaternion.eulerAngles = euler;
		
		return quaternion;
	}

	 /// <summary>
	 /// Grade 5 or below gives rate 1, higher grades rate 2, which halves the interval speed /
	 /// rate: speed 10 gives 10 or 5, and speed 7 gives 7 or 3.
	 /// </summary>
	 public static int GetCreationRate() {
		MachineData machine = MachineDataManager.GetInstance().GetData() as MachineData;
		return machine.grade <= 5 ? 1 : 2;
	}

	/// <summary>
	/// Returns true when the chosen materials can make at least one robot whose design is not yet
	/// owned. Slots hold material indexes 0 to 5, with -1 for empty; slots 2, 2, -1 give counts
	/// [0,0,2,0,0,0].
	/// </summary>
	public virtual bool RobotSenser(int slot1, int slot2, int slot3) {
		int[] materials = new int[6];
		if(slot1 != -1 && slot1 < 6)
			materials[slot1]++;
		if(slot2 != -1 && slot2 < 6)
			materials[slot2]++;
		if(slot3 != -1 && slot3 < 6)
			materials[slot3]++;
		
		Recipe[] recipes  = recipeBook.FindRecipe(materials) as Recipe[];
		DesignData design = DesignDataManager.GetInstance().GetData() as DesignData;
		
		bool isEmpty = false;
		foreach(Recipe recipe in recipes) {
			int robotId = recipe.robotId;
			if(!design.IsHavingDesign(robotId))
				isEmpty = true;
		}

		return isEmpty;
	}

	/// <summary>
	/// Marks a robot id for announcement by CheckNewRobot.
	/// </summary>
	private static void UpdateNewRobot(int robotId) {
		if(newRobot == null)
			newRobot = new bool[FEVER_TIME];

		newRobot [robotId] = true;
	}

	/// <summary>
	/// Posts a congratulatory news notification for each flagged robot and clears its flag, so each
	/// is announced once. Index i is read as a position in the master recipes, which matches
	/// robotId for books filled by UpdateSpreadsheet.
	/// </summary>
	public static void CheckNewRobot() {

		bool flag = true;
		if (newRobot == null)
			return;

		RecipeBook book = SelreriaManager.GetInstance ().masterRecipeBook;

		for (int i = 0; i < newRobot.Length; i++) {
			
			if (newRobot [i] == flag) {
				Recipe recipe = book.GetRecipe (i);

				String message = Localization.instance.Get ("new_robot");
				message = Format.Replace (message, new Boo.Lang.Hash () { 
					{ "$ROBOT", recipe.GetRobotName () }
				});
				
				SceneController.Notification newsnotification = new SceneController.Notification (message, SceneController.NotificationType.Congratulatory);
				SceneController.currentSceneController.SendMessage ("OnNews", newsnotification, SendMessageOptions.DontRequireReceiver);

				newRobot [i] = false;
			}
		}
	}
}
