/*
 * Persists game state to PlayerPrefs through one manager per data class. The base class holds the
 * data object, builds each key from the data's runtime type name plus a field name, wraps the
 * typed PlayerPrefs and PlayerPrefsX getters and setters, and resizes loaded arrays. Each subclass
 * is a lazily created singleton whose private constructor makes its data object. Its Save runs the
 * base checks, writes its fields, then calls Commit. Its Load copies stored values back, resizing
 * arrays to the lengths the data object already has. The static ignoreSave flag blocks saves for
 * all managers but never loads.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DataManager
{
	/// <summary>
	/// Static, so one value covers every manager: while it is true each Save returns false before
	/// writing anything, while Load still reads normally.
	/// </summary>
	[NonSerialized]
	public static bool ignoreSave;

	/// <summary>
	/// Set once by each subclass constructor; its runtime type is part of every key, and subclasses
	/// cast it back to their own data type with as.
	/// </summary>
	protected object data;

	public DataManager()
	{
	}

	public static void IgnoreFlag(
		bool flag)
	{
		DataManager.ignoreSave = flag;
		return;
	}

	public virtual object GetData()
	{
		return this.data;
	}

	/// <summary>
	/// Replaces the object that Save and Load work on. It must be of the subclass's data type,
	/// because the as casts there give null for any other type and the first field access then
	/// throws; its arrays also fix the lengths Load resizes to.
	/// </summary>
	public virtual void SetData(
		object data)
	{
		this.data = data;
		return;
	}

	/// <summary>
	/// Builds the key as the data's type name, an underscore and the field key; for a data type
	/// whose full name is FactoryData, key grade becomes FactoryData_grade. Renaming or moving the
	/// data class therefore changes every key, and values stored under the old names are no longer
	/// found. Needs data to be non-null.
	/// </summary>
	protected virtual string GetSaveDataKey(
		string key)
	{
		string obj = this.data.GetType().ToString();
		string obj2 = obj + "_";
		return obj2 + key;
	}

	/// <summary>
	/// Only the check shared by the subclasses: returns false and logs when saving is switched off
	/// or there is no data, true otherwise; it writes nothing itself.
	/// </summary>
	public virtual bool Save()
	{
		bool result;
		if (DataManager.ignoreSave)
		{
			Debug.Log(RuntimeServices.Coerce("save ignored", typeof(object)));
			result = false;
		}
		else if (this.data == null)
		{
			Debug.Log(RuntimeServices.Coerce("data is null", typeof(object)));
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Flushes pending PlayerPrefs changes to storage; the subclasses call it once after all their
	/// Put calls.
	/// </summary>
	public virtual void Commit()
	{
		PlayerPrefs.Save();
		return;
	}

	/// <summary>
	/// Checks only for null data; unlike Save it ignores the ignoreSave flag.
	/// </summary>
	public virtual bool Load()
	{
		bool result;
		if (this.data == null)
		{
			Debug.Log(RuntimeServices.Coerce("data is null", typeof(object)));
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	protected virtual void PutInt(
		string key,
		int value)
	{
		string key2 = this.GetSaveDataKey(key);
		PlayerPrefs.SetInt(key2, (int) RuntimeServices.Coerce(value, typeof(int)));
		return;
	}

	/// <summary>
	/// PlayerPrefs returns 0 for a key that was never written, so a first Load sets int fields to 0
	/// instead of failing.
	/// </summary>
	protected virtual int GetInt(
		string key)
	{
		return (int) PlayerPrefs.GetInt(this.GetSaveDataKey(key));
	}

	protected virtual void PutIntArray(
		string key,
		int[] value)
	{
		PlayerPrefsX.SetIntArray(this.GetSaveDataKey(key), value);
		return;
	}

	protected virtual int[] GetIntArray(
		string key)
	{
		return PlayerPrefsX.GetIntArray(this.GetSaveDataKey(key));
	}

	protected virtual void PutFloat(
		string key,
		float value)
	{
		PlayerPrefs.SetFloat(this.GetSaveDataKey(key), (float) RuntimeServices.Coerce(value, typeof(float)));
		return;
	}

	/// <summary>
	/// Returns 0 for an unwritten key, as GetInt does.
	/// </summary>
	protected virtual float GetFloat(
		string key)
	{
		return PlayerPrefs.GetFloat(this.GetSaveDataKey(key));
	}

	protected virtual void PutFloatArray(
		string key,
		float[] value)
	{
		PlayerPrefsX.SetFloatArray(this.GetSaveDataKey(key), value);
		return;
	}

	protected virtual float[] GetFloatArray(
		string key)
	{
		return PlayerPrefsX.GetFloatArray(this.GetSaveDataKey(key));
	}

	protected virtual void PutBool(
		string key,
		bool value)
	{
		PlayerPrefsX.SetBool(this.GetSaveDataKey(key), value);
		return;
	}

	protected virtual bool GetBool(
		string key)
	{
		return PlayerPrefsX.GetBool(this.GetSaveDataKey(key));
	}

	protected virtual void PutBoolArray(
		string key,
		bool[] value)
	{
		PlayerPrefsX.SetBoolArray(this.GetSaveDataKey(key), value);
		return;
	}

	protected virtual bool[] GetBoolArray(
		string key)
	{
		return PlayerPrefsX.GetBoolArray(this.GetSaveDataKey(key));
	}

	protected virtual void PutString(
		string key,
		string value)
	{
		PlayerPrefs.SetString(this.GetSaveDataKey(key), (string) RuntimeServices.Coerce(value, typeof(string)));
		return;
	}

	/// <summary>
	/// Returns an empty string for an unwritten key, which is why the date loaders test for an
	/// empty string before parsing.
	/// </summary>
	protected virtual string GetString(
		string key)
	{
		return PlayerPrefs.GetString(this.GetSaveDataKey(key));
	}

	/// <summary>
	/// Replaces null entries with empty strings before storing. The loop writes into the caller's
	/// array itself, so nulls inside the data object's array become empty strings too.
	/// </summary>
	protected virtual void PutStringArray(
		string key,
		string[] value)
	{
		string[] array = value;
		for (int i = 0; i < array.Length; i++)
		{
			string a = array[i];
			if (a == null)
			{
				array[i] = string.Empty;
			}
		}
		string key2 = this.GetSaveDataKey(key);
		PlayerPrefsX.SetStringArray(key2, value);
		return;
	}

	protected virtual string[] GetStringArray(
		string key)
	{
		return PlayerPrefsX.GetStringArray(this.GetSaveDataKey(key));
	}

	/// <summary>
	/// Copies the first values, up to the smaller of length and the source length, into a new array
	/// of exactly length elements, padding with the type's default. For example, [5, 7, 9] resized
	/// to 2 gives [5, 7] and resized to 5 gives [5, 7, 9, 0, 0]. The source must not be null. The
	/// other overloads do the same for bool, float and string, padding with false, 0 and null.
	/// </summary>
	protected static int[] ResizeArray(
		int[] array,
		int length)
	{
		int[] array2 = new int[length];
		int num = 0;
		while (num < length && num < array.Length)
		{
			array2[num] = array[num];
			num++;
		}
		return array2;
	}

	protected static bool[] ResizeArray(
		bool[] array,
		int length)
	{
		bool[] array2 = new bool[length];
		int num = 0;
		while (num < length && num < array.Length)
		{
			array2[num] = array[num];
			num++;
		}
		return array2;
	}

	protected static float[] ResizeArray(
		float[] array,
		int length)
	{
		float[] array2 = new float[length];
		int num = 0;
		while (num < length && num < array.Length)
		{
			array2[num] = array[num];
			num++;
		}
		return array2;
	}

	protected static string[] ResizeArray(
		string[] array,
		int length)
	{
		string[] array2 = new string[length];
		int num = 0;
		while (num < length && num < array.Length)
		{
			array2[num] = array[num];
			num++;
		}
		return array2;
	}
}

/// <summary>
/// Singleton manager for DesignData; the private constructor makes GetInstance the only way to
/// obtain it.
/// </summary>
[Serializable]
public class DesignDataManager : DataManager
{
	[NonSerialized]
	private static DesignDataManager instance;

	private DesignDataManager()
	{
		this.data = new DesignData();
		return;
	}

	/// <summary>
	/// Creates the manager and its data object on the first call and returns that same instance
	/// afterwards, so every caller shares one manager.
	/// </summary>
	public static DesignDataManager GetInstance()
	{
		if (DesignDataManager.instance == null)
		{
			DesignDataManager.instance = new DesignDataManager();
		}
		return DesignDataManager.instance;
	}

	/// <summary>
	/// Returns false without writing when the base checks fail; otherwise writes each field under
	/// its own key, then commits once.
	/// </summary>
	public override bool Save()
	{
		bool result;
		if (!base.Save())
		{
			result = false;
		}
		else
		{
			DesignData designData = this.data as DesignData;
			// Key strings must match those in Load exactly, including this spelling; changing one
			// leaves the stored value under the old key unread.
			this.PutIntArray("shippedQuantites", designData.shippedQuantites);
			this.PutInt("totalShippedQuantity", designData.totalShippedQuantity);
			this.PutBoolArray("possessions", designData.possessions);
			this.PutBoolArray("checkDesign", designData.checkDesign);
			this.PutBoolArray("shippingBadge", designData.shippingBadge);
			this.PutBoolArray("unifyBadge", designData.unifyBadge);
			this.PutBoolArray("checkShippingBadge", designData.checkShippingBadge);
			this.PutBoolArray("checkUnifyBadge", designData.checkUnifyBadge);
			this.Commit();
			Debug.Log(RuntimeServices.Coerce("save DesignData", typeof(object)));
			result = true;
		}
		return result;
	}

	public override bool Load()
	{
		bool result;
		if (!base.Load())
		{
			result = false;
		}
		else
		{
			DesignData designData = this.data as DesignData;
			// Each stored array is resized to the length the in-memory array already has, so the
			// data object's arrays must be non-null before Load; extra stored entries are dropped
			// and missing ones become 0 or false.
			designData.shippedQuantites = DataManager.ResizeArray(this.GetIntArray("shippedQuantites"), designData.shippedQuantites.Length);
			designData.totalShippedQuantity = this.GetInt("totalShippedQuantity");
			designData.possessions = DataManager.ResizeArray(this.GetBoolArray("possessions"), designData.possessions.Length);
			designData.checkDesign = DataManager.ResizeArray(this.GetBoolArray("checkDesign"), designData.checkDesign.Length);
			designData.shippingBadge = DataManager.ResizeArray(this.GetBoolArray("shippingBadge"), designData.shippingBadge.Length);
			designData.unifyBadge = DataManager.ResizeArray(this.GetBoolArray("unifyBadge"), designData.unifyBadge.Length);
			designData.checkShippingBadge = DataManager.ResizeArray(this.GetBoolArray("checkShippingBadge"), designData.checkShippingBadge.Length);
			designData.checkUnifyBadge = DataManager.ResizeArray(this.GetBoolArray("checkUnifyBadge"), designData.checkUnifyBadge.Length);
			Debug.Log(RuntimeServices.Coerce("load DesignData", typeof(object)));
			result = true;
		}
		return result;
	}
}

/// <summary>
/// Same singleton pattern for FactoryData, storing the grade and the robots array.
/// </summary>
[Serializable]
public class FactoryDataManager : DataManager
{
	[NonSerialized]
	private static FactoryDataManager instance;

	private FactoryDataManager()
	{
		this.data = new FactoryData();
		return;
	}

	public static FactoryDataManager GetInstance()
	{
		if (FactoryDataManager.instance == null)
		{
			FactoryDataManager.instance = new FactoryDataManager();
		}
		return FactoryDataManager.instance;
	}

	public override bool Save()
	{
		bool result;
		if (!base.Save())
		{
			result = false;
		}
		else
		{
			FactoryData factoryData = this.data as FactoryData;
			this.PutInt("grade", factoryData.grade);
			this.PutIntArray("robots", factoryData.robots);
			this.Commit();
			Debug.Log(RuntimeServices.Coerce("save FactoryData", typeof(object)));
			result = true;
		}
		return result;
	}

	public override bool Load()
	{
		bool result;
		if (!base.Load())
		{
			result = false;
		}
		else
		{
			FactoryData factoryData = this.data as FactoryData;
			factoryData.grade = this.GetInt("grade");
			factoryData.robots = DataManager.ResizeArray(this.GetIntArray("robots"), factoryData.robots.Length);
			Debug.Log(RuntimeServices.Coerce("load FactoryData", typeof(object)));
			result = true;
		}
		return result;
	}
}

/// <summary>
/// Same singleton pattern for MachineData, covering running state, grade, fuel and materials,
/// timing values, a suspended time and a fever count.
/// </summary>
[Serializable]
public class MachineDataManager : DataManager
{
	[NonSerialized]
	private static MachineDataManager instance;

	private MachineDataManager()
	{
		this.data = new MachineData();
		return;
	}

	public static MachineDataManager GetInstance()
	{
		if (MachineDataManager.instance == null)
		{
			MachineDataManager.instance = new MachineDataManager();
		}
		return MachineDataManager.instance;
	}

	public override bool Save()
	{
		bool result;
		if (!base.Save())
		{
			result = false;
		}
		else
		{
			MachineData machineData = this.data as MachineData;
			this.PutBool("isRunning", machineData.isRunning);
			this.PutInt("grade", machineData.grade);
			this.PutInt("fuel", machineData.fuel);
			this.PutInt("material1", machineData.material1);
			this.PutInt("material2", machineData.material2);
			this.PutInt("material3", machineData.material3);
			this.PutFloat("remainingFuel", machineData.remainingFuel);
			this.PutFloat("creationInterval", machineData.creationInterval);
			// The DateTime is stored as the string from ToString, which follows the current
			// culture's format; Load reads it back with DateTime.Parse.
			DateTime t = machineData.suspendedTime;
			this.PutString("suspendedTime", t.ToString());
			this.PutInt("feverCount", machineData.feverCount);
			this.Commit();
			Debug.Log(RuntimeServices.Coerce("save MachineData", typeof(object)));
			result = true;
		}
		return result;
	}

	public override bool Load()
	{
		bool result;
		if (!base.Load())
		{
			result = false;
		}
		else
		{
			MachineData machineData = this.data as MachineData;
			machineData.isRunning = this.GetBool("isRunning");
			machineData.grade = this.GetInt("grade");
			machineData.fuel = this.GetInt("fuel");
			machineData.material1 = this.GetInt("material1");
			machineData.material2 = this.GetInt("material2");
			machineData.material3 = this.GetInt("material3");
			machineData.remainingFuel = this.GetFloat("remainingFuel");
			machineData.creationInterval = this.GetFloat("creationInterval");
			// An unwritten key reads as an empty string; skipping the parse then leaves
			// suspendedTime at whatever value the data object already has.
			if (this.GetString("suspendedTime") != string.Empty)
			{
				machineData.suspendedTime = DateTime.Parse(this.GetString("suspendedTime"));
			}
			machineData.feverCount = this.GetInt("feverCount");
			Debug.Log(RuntimeServices.Coerce("load MachineData", typeof(object)));
			result = true;
		}
		return result;
	}
}

/// <summary>
/// Same singleton pattern for MissionData.
/// </summary>
[Serializable]
public class MissionDataManager : DataManager
{
	[NonSerialized]
	private static MissionDataManager instance;

	private MissionDataManager()
	{
		this.data = new MissionData();
		return;
	}

	public static MissionDataManager GetInstance()
	{
		if (MissionDataManager.instance == null)
		{
			MissionDataManager.instance = new MissionDataManager();
		}
		return MissionDataManager.instance;
	}

	public override bool Save()
	{
		bool result;
		if (!base.Save())
		{
			result = false;
		}
		else
		{
			MissionData missionData = this.data as MissionData;
			// PutStringArray turns null entries of doneDates into empty strings inside missionData
			// itself.
			this.PutIntArray("states", missionData.states);
			this.PutStringArray("doneDates", missionData.doneDates);
			this.PutInt("current", missionData.current);
			this.PutIntArray("progress", missionData.progress);
			this.Commit();
			Debug.Log(RuntimeServices.Coerce("save MissionData", typeof(object)));
			result = true;
		}
		return result;
	}

	public override bool Load()
	{
		bool result;
		if (!base.Load())
		{
			result = false;
		}
		else
		{
			MissionData missionData = this.data as MissionData;
			missionData.states = DataManager.ResizeArray(this.GetIntArray("states"), missionData.states.Length);
			// When fewer dates are stored than the array holds, the extra slots come back as null,
			// not as empty strings.
			missionData.doneDates = DataManager.ResizeArray(this.GetStringArray("doneDates"), missionData.doneDates.Length);
			missionData.current = this.GetInt("current");
			missionData.progress = DataManager.ResizeArray(this.GetIntArray("progress"), missionData.progress.Length);
			Debug.Log(RuntimeServices.Coerce("load MissionData", typeof(object)));
			result = true;
		}
		return result;
	}
}

/// <summary>
/// Same singleton pattern for NejikoData; its Save and Load read and write no fields, so Save only
/// runs the base checks, commits pending PlayerPrefs changes and logs.
/// </summary>
[Serializable]
public class NejikoDataManager : DataManager
{
	[NonSerialized]
	private static NejikoDataManager instance;

	private NejikoDataManager()
	{
		this.data = new NejikoData();
		return;
	}

	public static NejikoDataManager GetInstance()
	{
		if (NejikoDataManager.instance == null)
		{
			NejikoDataManager.instance = new NejikoDataManager();
		}
		return NejikoDataManager.instance;
	}

	public override bool Save()
	{
		bool result;
		if (!base.Save())
		{
			result = false;
		}
		else
		{
			NejikoData nejikoData = this.data as NejikoData;
			this.Commit();
			Debug.Log(RuntimeServices.Coerce("save NejikoData", typeof(object)));
			result = true;
		}
		return result;
	}

	public override bool Load()
	{
		bool result;
		if (!base.Load())
		{
			result = false;
		}
		else
		{
			NejikoData nejikoData = this.data as NejikoData;
			Debug.Log(RuntimeServices.Coerce("load NejikoData", typeof(object)));
			result = true;
		}
		return result;
	}
}

/// <summary>
/// Same singleton pattern for UserData.
/// </summary>
[Serializable]
public class UserDataManager : DataManager
{
	[NonSerialized]
	private static UserDataManager instance;

	private UserDataManager()
	{
		this.data = new UserData();
		return;
	}

	public static UserDataManager GetInstance()
	{
		if (UserDataManager.instance == null)
		{
			UserDataManager.instance = new UserDataManager();
		}
		return UserDataManager.instance;
	}

	public override bool Save()
	{
		bool result;
		if (!base.Save())
		{
			result = false;
		}
		else
		{
			UserData userData = this.data as UserData;
			this.PutInt("money", userData.money);
			this.PutBool("fever777", userData.fever777);
			this.PutBool("fever7777", userData.fever7777);
			this.PutBool("fever77777", userData.fever77777);
			this.PutBool("feverAnnouncementShowed", userData.feverAnnouncementShowed);
			this.PutBool("preShippingFever", userData.preShippingFever);
			this.PutIntArray("reportMoney", userData.reportMoney);
			this.PutIntArray("reportShip", userData.reportShip);
			DateTime t = userData.today;
			// Stored with the same ToString and DateTime.Parse round trip as the suspended time in
			// MachineDataManager.
			this.PutString("today", t.ToString());
			this.PutBool("designComplete", userData.designComplete);
			this.PutBool("missionComplete", userData.missionComplete);
			this.Commit();
			Debug.Log(RuntimeServices.Coerce("save UserData", typeof(object)));
			result = true;
		}
		return result;
	}

	public override bool Load()
	{
		bool result;
		if (!base.Load())
		{
			result = false;
		}
		else
		{
			UserData userData = this.data as UserData;
			userData.money = this.GetInt("money");
			userData.fever777 = this.GetBool("fever777");
			userData.fever7777 = this.GetBool("fever7777");
			userData.fever77777 = this.GetBool("fever77777");
			userData.feverAnnouncementShowed = this.GetBool("feverAnnouncementShowed");
			userData.preShippingFever = this.GetBool("preShippingFever");
			userData.reportMoney = DataManager.ResizeArray(this.GetIntArray("reportMoney"), userData.reportMoney.Length);
			userData.reportShip = DataManager.ResizeArray(this.GetIntArray("reportShip"), userData.reportShip.Length);
			// A missing key reads as empty, so today keeps its current value.
			if (this.GetString("today") != string.Empty)
			{
				userData.today = DateTime.Parse(this.GetString("today"));
			}
			userData.designComplete = this.GetBool("designComplete");
			userData.missionComplete = this.GetBool("missionComplete");
			Debug.Log(RuntimeServices.Coerce("load UserData", typeof(object)));
			result = true;
		}
		return result;
	}
}
