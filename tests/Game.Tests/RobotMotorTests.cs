using UnityEngine;
using Xunit;

// The robot motor's steering, in the test process.
public class RobotMotorTests
{
	[Fact]
	public void ASmallHeadingErrorTurnsByThatAngleInRadiansPerSecond()
	{
		var go = new GameObject("Robot");
		go.AddComponent(typeof(Rigidbody));
		var motor = (SelreriaMotor)go.AddComponent(typeof(SelreriaMotor));
		motor.Move(Quaternion.Euler(0, 3, 0) * Vector3.forward);
		go.SetActive(false);	// no Start in later frames: it wants an animation
		Assert.InRange(go.rigidbody.angularVelocity.y, 0.05f, 0.055f);
	}
}
