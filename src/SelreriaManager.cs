/*
 * Singleton component that survives scene loads, starts shared services once, and caches
 * references to the five saved data objects. Awake keeps the first instance and destroys later
 * copies. Init then creates the localization and mission manager objects, either loads saved data
 * or enters the tutorial depending on a PlayerPrefs flag, and calls UpdateData to fetch the live
 * objects. LoadData, SaveData and UpdateData each go through the same five managers, so a new data
 * type must be added to all three.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class SelreriaManager : MonoBehaviour
{
    private const string TUTORIAL_FLAG = "IsTutorialCompleted";
	public const int FPS        = 60;
	
	/// <summary>
	/// Number of robot kinds; it sizes the per-robot arrays in DesignData and FactoryData.
	/// </summary>
	public const int ROBOT_VARIETY = 30;
	
	
	private static SelreriaManager instance;
	private static bool            initialized = false;
	public GameObject              localization;
	public RecipeBook              masterRecipeBook;
    public GameObject              missionManager;
	
	public MachineFuel[]           machineFuels;
	public RobotMaterial[]         robotMaterials;
	
	public MachineInfo[]           machineInfos;
	public FactoryInfo[]           factoryInfos;

	[SerializeField] private UserData        userData;
	[SerializeField] private DesignData      designData;
	[SerializeField] private MachineData     machineData;
	[SerializeField] private FactoryData     factoryData;
	[SerializeField] private MissionData     missionData;
   
    private bool isTutorial;

    public static SelreriaManager GetInstance()
    {
        return instance;
    }
    
    public static bool IsInitialized()
    {
    	return initialized;
    }
    
    public void Awake()
    {
        // Any later copy is destroyed, so Init runs only for the first instance.
        if( instance == null ) {
        	instance = this;
            DontDestroyOnLoad( gameObject );
            Init();
            initialized = true;
        } else {
	        Destroy( gameObject );
        }
    }
    
    private void Init() {
    	Application.targetFrameRate = FPS;
    	
    	GameObject go = (GameObject)Instantiate( localization );
    	go.name = "Localization";
    	Localization.instance.currentLanguage = "Japanese";
    	
    	masterRecipeBook.Init();
    	
    	GameObject mission = (GameObject)Instantiate( missionManager );
    	mission.name = "MissionManager";
    	
        // Without the tutorial flag, no saved data is loaded, but UpdateData still runs to fetch
        // whatever objects the managers hold.
        if( PlayerPrefs.HasKey( TUTORIAL_FLAG ) ) {
		    LoadData();
        } else {
        	EnterTutorial();
        }
        
        UpdateData();
    }

    public virtual bool IsTutorial()
    {
        return isTutorial;
    }

    public virtual void EnterTutorial()
	{
	    isTutorial = true;
	    // Set to true on entry; CompleteTutorial sets it back to false and saves the flag, so the
	    // next launch loads saved data.
	    DataManager.IgnoreFlag( true );
        Debug.Log("Tutorial");
        FlurryManager.logEvent( "Tutorial Start" );
	}

    public virtual void CompleteTutorial()
	{
	    isTutorial = false;
	    DataManager.IgnoreFlag( false );
	    PlayerPrefsX.SetBool( TUTORIAL_FLAG, true );
		PlayerPrefs.Save();
        Debug.Log("tutorial completed");
        FlurryManager.logEvent( "Tutorial End" );
	}
	
	private void LoadData() {
	    UserDataManager.GetInstance().Load();
	    DesignDataManager.GetInstance().Load();
	    MachineDataManager.GetInstance().Load();
	    FactoryDataManager.GetInstance().Load();
	    MissionDataManager.GetInstance().Load();
	}
	
	/// <summary>
	/// These fields are plain references read here; call this again whenever a manager's data
	/// object may have been replaced.
	/// </summary>
	public virtual void UpdateData()
	{
		userData     = ((DataManager)UserDataManager.GetInstance()).GetData() as UserData;
		designData   = ((DataManager)DesignDataManager.GetInstance()).GetData() as DesignData;
		machineData  = ((DataManager)MachineDataManager.GetInstance()).GetData() as MachineData;
		factoryData  = ((DataManager)FactoryDataManager.GetInstance()).GetData() as FactoryData;
		missionData  = ((DataManager)MissionDataManager.GetInstance()).GetData() as MissionData;
	}
	
	public static string GetPersistentDataPath()
	{
		// In the editor this returns the parent of the Assets folder, so /proj/Assets gives /proj;
		// on devices it returns the persistent data path.
		if( Application.isEditor ) {
			string currentDirectoryPath = Application.dataPath;
			return currentDirectoryPath.Substring( 0, currentDirectoryPath.LastIndexOf("/") );
		} else {
			string dataPath = Application.persistentDataPath;
			Debug.Log( "dataPath : " + dataPath );
			return dataPath;
		}
	}
	
	/// <summary>
	/// Adds the costs of the chosen fuel and materials, skipping any argument of -1; fuel alone
	/// gives machineFuels[f].cost.
	/// </summary>
	public virtual int CalcCost( int f, int m1, int m2, int m3 )
	{
		int cost = 0;
		if( f != -1  ) cost += machineFuels[f].cost;
		if( m1 != -1 ) cost += robotMaterials[m1].cost;
		if( m2 != -1 ) cost += robotMaterials[m2].cost;
		if( m3 != -1 ) cost += robotMaterials[m3].cost;
		return cost;
	}
	
	public virtual void SaveData()
	{
		UserDataManager.GetInstance().Save();
		DesignDataManager.GetInstance().Save();
		MachineDataManager.GetInstance().Save();
		FactoryDataManager.GetInstance().Save();
		MissionDataManager.GetInstance().Save();
	}

	public static string PreComposePostMessage( string message ) {
		string message_composed = message;

		// $APPNAME is replaced first, then $OSNAME with the android_app label on Android or the
		// ios_app label on any other platform.
		Hashtable tmp = new Hashtable { { "$APPNAME", Localization.instance.Get( "app_name" ) } };
		message_composed = Format.Replace( message, tmp );
		if (Application.platform == RuntimePlatform.Android) {
			tmp = new Hashtable { { "$OSNAME", Localization.instance.Get( "android_app" ) } };
			message_composed = Format.Replace( message_composed, tmp );
		} else {
			tmp = new Hashtable { { "$OSNAME", Localization.instance.Get( "ios_app" ) } };
			message_composed = Format.Replace( message_composed, tmp );
		}

		return message_composed;
	}

	public static bool IsIPad() 
	{
		return false;
	}

	public virtual void PlayFactoryBGM()
	{
		// Grades 0 to 2 each choose a track; any other grade plays nothing.
		int factoryGrade = factoryData.grade;
		if(factoryGrade == 0) AudioManager.GetInstance().Play( "Factory1" );
		else if(factoryGrade == 1) AudioManager.GetInstance().Play( "Factory2" );
		else if(factoryGrade == 2) AudioManager.GetInstance().Play( "Factory3" );
	}
}
