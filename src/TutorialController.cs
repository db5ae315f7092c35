/*
 * Runs a scripted tutorial as a list of events loaded from a spreadsheet. A single live instance
 * is reachable through static methods. TutorialRun executes the event at index. Events that finish
 * at once call Next directly, while message, window and wait events advance later from GUI
 * callbacks, the Wait coroutine, or a Done call whose tutorial and context both match. Next moves
 * index on and re-enters TutorialRun through SendMessage. Subclasses set tutorial before
 * base.Start and set context in each step method.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TutorialController : MonoBehaviour
{
	/// <summary>
	/// A named anchor for an indicator. The prefab variant comes from indicatorType, and the clone
	/// is placed at the anchor's world position under the anchor's parent.
	/// </summary>
	[System.Serializable]
	public class IndicatorPosition
	{
		[System.Serializable]
		public enum IndicatorType
		{
			Normal,
			Down,
			NoTap
		}

		public string name;

		public IndicatorType indicatorType;

		public Transform transform;

		public virtual Vector3 GetPosition()
		{
			return transform.position;
		}

		/// <summary>
		/// Returns the prefab name suffix. For example, Down makes ShowIndicator load
		/// "IndicatorDown".
		/// </summary>
		public virtual string GetTypeName()
		{
			string result = string.Empty;
			switch (indicatorType)
			{
			case IndicatorType.Normal:
				result = "Normal";
				break;
			case IndicatorType.Down:
				result = "Down";
				break;
			case IndicatorType.NoTap:
				result = "NoTap";
				break;
			}
			return result;
		}
	}

	/// <summary>
	/// The most recently awoken controller. Static queries see only this one, and OnDestroy clears
	/// it.
	/// </summary>
	[NonSerialized]
	private static TutorialController instance;

	public TutorialGUI tutorialGUI;

	public TutorialEvent[] tutorialData;

	public IndicatorPosition[] indicators;

	/// <summary>
	/// Position of the current event in tutorialData. It only ever increases.
	/// </summary>
	private int index;

	private GameObject indicator;

	protected string tutorial;

	/// <summary>
	/// Step name that Done must match to advance. Subclasses set it when a step begins.
	/// </summary>
	protected string context;

	/// <summary>
	/// Counts rows from row index 1 up to the first one whose column 0 is empty, then reads the
	/// event name from column 0 and the parameter from column 1. Example: rows 1 to 3 filled and
	/// row 4 empty gives three events, with tutorialData[0] taken from row 1.
	/// </summary>
	public virtual void UpdateSpreadsheet(SpreadsheetWorkbook book)
	{
		int num = 0;
		while (book.GetString(0, num + 1, 0).Length > 0)
		{
			num++;
		}
		tutorialData = new TutorialEvent[num];
		for (int i = 0; i < num; i++)
		{
			int num2 = i + 1;
			int num3 = 0;
			int num4 = 0;
			tutorialData[i] = new TutorialEvent();
			tutorialData[i].eventType = StringToEventType(book.GetString(num3, num2, num4++));
			tutorialData[i].parameter = book.GetString(num3, num2, num4++);
		}
		UnityEngine.Debug.Log(RuntimeServices.op_Addition(num, " tutorial event create"));
	}

	/// <summary>
	/// An unknown name falls through to the default, which is OpenMessageWindow, the first enum
	/// member.
	/// </summary>
	public virtual TutorialEvent.Event StringToEventType(string typeName)
	{
		TutorialEvent.Event result = default(TutorialEvent.Event);
		string text = typeName;
		if (text == "OpenMessageWindow")
		{
			result = TutorialEvent.Event.OpenMessageWindow;
		}
		else if (text == "CloseMessageWindow")
		{
			result = TutorialEvent.Event.CloseMessageWindow;
		}
		else if (text == "ShowMessage")
		{
			result = TutorialEvent.Event.ShowMessage;
		}
		else if (text == "ShowThrewMessage")
		{
			result = TutorialEvent.Event.ShowThrewMessage;
		}
		else if (text == "CallFunction")
		{
			result = TutorialEvent.Event.CallFunction;
		}
		else if (text == "ChangeScene")
		{
			result = TutorialEvent.Event.ChangeScene;
		}
		else if (text == "Wait")
		{
			result = TutorialEvent.Event.Wait;
		}
		else if (text == "Stop")
		{
			result = TutorialEvent.Event.Stop;
		}
		else if (text == "Next")
		{
			result = TutorialEvent.Event.Next;
		}
		else if (text == "ShowIndicator")
		{
			result = TutorialEvent.Event.ShowIndicator;
		}
		else if (text == "HideIndicator")
		{
			result = TutorialEvent.Event.HideIndicator;
		}
		return result;
	}

	public static bool IsTutorial()
	{
		if ((UnityEngine.Object)instance != (UnityEngine.Object)null)
		{
			return true;
		}
		return false;
	}

	public static bool IsTutorial(string tutorial)
	{
		if ((UnityEngine.Object)instance == (UnityEngine.Object)null)
		{
			return false;
		}
		if (instance.tutorial != tutorial)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Calls whose tutorial or context differ from the live instance's are ignored. A match hides
	/// the indicator and then advances.
	/// </summary>
	public static void Done(string tutorial, string context)
	{
		if (!((UnityEngine.Object)instance == (UnityEngine.Object)null))
		{
			if (!(instance.tutorial != tutorial))
			{
				if (!(instance.context != context))
				{
					instance.HideIndicator();
					instance.Next();
				}
			}
		}
	}

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void OnDestroy()
	{
		instance = null;
	}

	public virtual void Start()
	{
		TutorialController tutorialController = this;
		tutorialController.TutorialRun();
	}

	private void TutorialRun()
	{
		TutorialController tutorialController = this;
		// An empty list returns before indexing. Index is not checked against Length here; Next
		// does that.
		if (tutorialData.Length == 0)
		{
			return;
		}
		string text = tutorialData[index].parameter;
		// ShowMessage, Open/CloseMessageWindow, ChangeScene and Wait don't advance here. Stop has
		// no case, so it waits until a matching Done arrives.
		switch (tutorialData[index].eventType)
		{
		case TutorialEvent.Event.OpenMessageWindow:
			tutorialController.OpenMessageWindow();
			break;
		case TutorialEvent.Event.CloseMessageWindow:
			tutorialController.CloseMessageWindow();
			break;
		case TutorialEvent.Event.ShowMessage:
			tutorialController.ShowMessage(text, true);
			break;
		case TutorialEvent.Event.ShowThrewMessage:
			tutorialController.ShowMessage(text, false);
			Next();
			break;
		case TutorialEvent.Event.CallFunction:
			tutorialController.CallFunction(text);
			Next();
			break;
		case TutorialEvent.Event.ChangeScene:
			tutorialController.ChangeScene(text);
			break;
		case TutorialEvent.Event.Wait:
			// The parameter is a number of seconds, for example "1.5" waits 1.5 seconds before
			// Next.
			StartCoroutine_Auto(tutorialController.Wait(float.Parse(text)));
			break;
		case TutorialEvent.Event.Next:
			Next();
			break;
		case TutorialEvent.Event.ShowIndicator:
			ShowIndicator(text);
			Next();
			break;
		case TutorialEvent.Event.HideIndicator:
			HideIndicator();
			Next();
			break;
		}
	}

	protected virtual void ShowIndicator(string indicatorName)
	{
		for (int i = 0; i < indicators.Length; i++)
		{
			if (!(indicators[i].name != indicatorName))
			{
				// The prefab name is "Indicator" plus the type name. Only the first anchor with a
				// matching name is used.
				indicator = SelreriaGUI.InstantiateToParent(indicators[i].transform.parent.gameObject, (GameObject)SelreriaGUI.Load(RuntimeServices.op_Addition("Indicator", indicators[i].GetTypeName())));
				indicator.transform.position = indicators[i].GetPosition();
				return;
			}
		}
		UnityEngine.Debug.Log("no indicator");
	}

	protected virtual void HideIndicator()
	{
		if ((UnityEngine.Object)indicator != (UnityEngine.Object)null)
		{
			UnityEngine.Object.Destroy(indicator);
		}
	}

	private void OpenMessageWindow()
	{
		tutorialGUI.OpenMessageWindow();
	}

	private void CloseMessageWindow()
	{
		tutorialGUI.CloseMessageWindow();
	}

	private void ShowMessage(string message, bool stop)
	{
		tutorialGUI.RefreshText(message, stop);
	}

	private void CallFunction(string functionName)
	{
		// SendMessage reaches every component on this GameObject, which is how subclass step
		// methods are invoked by name.
		gameObject.SendMessage(functionName);
	}

	private IEnumerator Wait(float time)
	{
		yield return new WaitForSeconds(time);
		Next();
	}

	private void ChangeScene(string sceneName)
	{
		SceneController.currentSceneController.ChangeScene(sceneName);
	}

	/// <summary>
	/// Past the last event, index stays at Length or beyond and nothing runs. The GUI callbacks'
	/// bounds checks then fail too.
	/// </summary>
	protected virtual void Next()
	{
		index++;
		if (index < tutorialData.Length)
		{
			// SendMessage calls TutorialRun synchronously, so a chain of immediate events nests
			// Next and TutorialRun calls until a waiting event is reached.
			gameObject.SendMessage("TutorialRun");
		}
	}

	public virtual void OnMessageBoxNext()
	{
		// A click advances only on a ShowMessage event. ShowThrewMessage has already moved on by
		// itself.
		if (index < tutorialData.Length)
		{
			if (tutorialData[index].eventType == TutorialEvent.Event.ShowMessage)
			{
				Next();
			}
		}
	}

	public virtual void OnMessageComplete()
	{
	}

	public virtual void OnMessagePanelChangeState()
	{
		// Advances only when the current event is opening or closing the window, so panel
		// animations during other events don't skip steps.
		if (index < tutorialData.Length && (tutorialData[index].eventType == TutorialEvent.Event.OpenMessageWindow || tutorialData[index].eventType == TutorialEvent.Event.CloseMessageWindow))
		{
			Next();
		}
	}
}
