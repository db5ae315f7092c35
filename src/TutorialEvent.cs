/*
 * One spreadsheet-loaded tutorial step: the action and its text parameter, which
 * TutorialController interprets per action.
 */
using System;

[System.Serializable]
public class TutorialEvent
{
	public Event eventType;

	public string parameter;

	[System.Serializable]
	public enum Event
	{
		OpenMessageWindow,
		CloseMessageWindow,
		ShowMessage,
		ShowThrewMessage,
		CallFunction,
		ChangeScene,
		Wait,
		Stop,
		Next,
		ShowIndicator,
		HideIndicator
	}
}
