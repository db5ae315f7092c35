using UnityEngine;
using Xunit;

// The tutorial controller's rules, in the test process.
public class TutorialTests
{
	// A CallFunction target on the tutorial's object: it notes whether the design tutorial is the one running.
	public class NameProbe : MonoBehaviour
	{
		public bool designTutorial;
		void Probe() { designTutorial = TutorialController.IsTutorial("DesignTutorial"); }
	}

	[Fact]
	public void TheFirstEventAlreadySeesTheTutorialsName()
	{
		var go = new GameObject("Tutorial");
		go.SetActive(false);
		var tutorial = (DesignTutorialController)go.AddComponent(typeof(DesignTutorialController));
		tutorial.tutorialData = new[] {
			new TutorialEvent { eventType = TutorialEvent.Event.CallFunction, parameter = "Probe" },
			new TutorialEvent { eventType = TutorialEvent.Event.Stop },
		};
		var probe = (NameProbe)go.AddComponent(typeof(NameProbe));
		go.SetActive(true);
		Engine.Frame();
		Object.Destroy(go);
		Engine.Frame();
		Assert.True(probe.designTutorial);
	}
}
