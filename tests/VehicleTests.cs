// The scripts' jobs, run through the example's own scene and frames.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-ins hold static state (screen, input axes, main camera, GUI record): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds a fresh Scene, whose constructor resets the screen, axes and camera, and then
/// sets its own inputs before Run.
/// </summary>
public class VehicleTests
{
	/// <summary>
	/// Returns the first record with that text; if none was drawn, First throws and the test fails.
	/// </summary>
	private static GUI.Drawn Drawn(string what) => GUI.drawn.First(d => d.what == what);

	/// <summary>
	/// Returns one value per name, in the order of names.
	/// </summary>
	private static float[] Read(Scene scene, string[] names, Func<GameObject, float> value) => names.Select(n => value(scene.parts[n])).ToArray();

	[Fact]
	public void AwakeTunesChassisWheelsAndSurfaces()
	{
		Scene scene = new Scene();
		// Run(0) calls only Awake and Start, so these are the values set up before any frame.
		scene.Run(0);
		Assert.Equal(4f, scene.Chassis.GetComponent<Rigidbody>().mass);
		Assert.Equal(0.01f, scene.Chassis.GetComponent<ControlSurfaceDrag>().DragFactor.z);
		foreach (WheelCollider wheel in scene.Initialiser.Wheels)
		{
			Assert.Equal((1f, 1f, 10f, 20f, 0.1f), (wheel.radius, wheel.mass, wheel.suspensionSpring.spring, wheel.suspensionSpring.damper, wheel.suspensionDistance));
			Assert.Equal((1f, 20000f, 1f, 10000f, 1f), (wheel.sidewaysFriction.extremumSlip, wheel.sidewaysFriction.extremumValue, wheel.sidewaysFriction.asymptoteSlip, wheel.sidewaysFriction.asymptoteValue, wheel.sidewaysFriction.stiffness));
			// The record struct compares field by field, so forward friction must match sideways
			// friction in all five values.
			Assert.Equal(wheel.sidewaysFriction, wheel.forwardFriction);
		}
		foreach (GameObject surface in scene.Initialiser.Elevons.Concat(scene.Initialiser.Rudders))
		{
			bool elevon = surface.name.StartsWith("Elevon");
			JointSpring hinge = surface.GetComponent<HingeJoint>().spring;
			Assert.Equal((100f, 1f), (hinge.spring, hinge.damper));
			Assert.Equal(elevon ? 0.1f : 0.05f, surface.GetComponent<Rigidbody>().mass);
			Assert.Equal(elevon ? 0.05f : 0.025f, surface.GetComponent<ControlSurfaceDrag>().DragFactor.y);
		}
	}

	[Fact]
	public void ThrustPushesAlongTheChassisOwnZAxis()
	{
		Scene scene = new Scene();
		Input.axes["Thrust"] = 1f;
		// Yawing 90 degrees turns the chassis's own z onto world +x, so the thrust must show up in
		// x and leave z at 0.
		scene.Chassis.transform.eulerAngles = new Vector3(0f, 90f, 0f);
		scene.Run(50);
		Vector3 velocity = scene.Chassis.GetComponent<Rigidbody>().velocity;
		Assert.Equal(9.92f, velocity.x, 2);
		Assert.Equal(0f, velocity.z, 4);
		Assert.Contains(GUI.drawn, d => d.what == "Speed: 37Km/h");
	}

	[Fact]
	public void InputSetsSurfaceTargetsSteeringCappedAtRestAndBrakes()
	{
		Scene scene = new Scene();
		Input.axes["Lift"] = 1f;
		Input.axes["Bank"] = -1f;
		Input.axes["Pitch"] = 0.5f;
		Input.axes["Yaw"] = 0.5f;
		Input.axes["Brake"] = 0.25f;
		scene.Run(1);
		string[] surfaces = { "ElevonFL", "ElevonFR", "ElevonRL", "ElevonRR", "RudderFL", "RudderFR", "RudderRL", "RudderRR" };
		// The rudders follow Yaw 0.5 times RudderAngle 30, giving 15: the front pair gets +15 and
		// the rear pair -15.
		Assert.Equal(new[] { -20f, -60f, 0f, -40f, 15f, 15f, -15f, -15f }, Read(scene, surfaces, p => p.GetComponent<HingeJoint>().spring.targetPosition));
		// At rest SteerAngle / 0 is infinite and the cap of 60 holds; only the front wheels steer.
		string[] wheels = { "WheelFLB", "WheelFLU", "WheelFRB", "WheelFRU", "WheelRLB", "WheelRLU", "WheelRRB", "WheelRRU" };
		Assert.Equal(new[] { 30f, -30f, 30f, -30f, 0f, 0f, 0f, 0f }, Read(scene, wheels, p => p.GetComponent<WheelCollider>().steerAngle));
		// 100 BrakeStrength times 0.25 Brake gives 25 on all eight wheels.
		Assert.All(Read(scene, wheels, p => p.GetComponent<WheelCollider>().brakeTorque), torque => Assert.Equal(25f, torque));
	}

	[Fact]
	public void SteeringEasesWithSpeedSquared()
	{
		Scene scene = new Scene();
		Input.axes["Yaw"] = 1f;
		scene.Chassis.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 10f);
		scene.Run(1);
		// At 10 m/s, 30 / 10² = 0.3; front-left takes the positive angle and front-right the
		// negative one.
		Assert.Equal(0.3f, scene.Controls.WheelFLB.steerAngle, 4);
		Assert.Equal(-0.3f, scene.Controls.WheelFRU.steerAngle, 4);
	}

	[Fact]
	public void DragOpposesEachLocalAxisWithSpeedSquared()
	{
		Scene scene = new Scene();
		scene.Chassis.transform.eulerAngles = new Vector3(0f, 90f, 0f);
		scene.Chassis.GetComponent<Rigidbody>().velocity = new Vector3(2f, 0f, 2f);
		scene.Run(1);
		// Facing +x, world x is the chassis's z (factor 0.01) and world z its -x (factor 0.1):
		// -factor * |v| * v over mass 4 for 0.02 s.
		Vector3 velocity = scene.Chassis.GetComponent<Rigidbody>().velocity;
		// Each axis uses its own speed of 2, not the total of 2.83, so the drag here is 0.01 × 2 ×
		// 2 = 0.04 and along z it is 0.1 × 2 × 2 = 0.4.
		Assert.Equal(2f - 0.04f / 4f * 0.02f, velocity.x, 6);
		Assert.Equal(2f - 0.4f / 4f * 0.02f, velocity.z, 6);
	}

	[Fact]
	public void HudRollsBankAndLadderAboutTheCentreAndShowsReadouts()
	{
		Scene scene = new Scene();
		// Rolling by -20 turns the bank indicator and ladder by 20 about the screen centre (960,
		// 540), and pitch -10 puts the 10 rung at the centre.
		scene.Chassis.transform.eulerAngles = new Vector3(-10f, 0f, -20f);
		scene.Chassis.GetComponent<Rigidbody>().velocity = new Vector3(0f, 3f, 0f);
		scene.Run(1);
		foreach (GUI.Drawn rolled in new[] { Drawn("bankindicator"), Drawn("10") })
		{
			Assert.Equal(20f, rolled.angle, 3);
			Assert.Equal(960f, rolled.pivot.x, 2);
			Assert.Equal(540f, rolled.pivot.y, 2);
		}
		// Pitch 10 centres the rung labelled 10 in the pitch window.
		Assert.Equal(540f, Drawn("10").rect.y + 10f, 2);
		// The readouts have angle 0, so the rotation is no longer in force when they are drawn.
		Assert.Equal(0f, Drawn("Alt: 21m").angle);
		Assert.Contains(GUI.drawn, d => d.what == "Climb: 0.3m/s");
		// Level, the rungs labelled 5 show in medium blue and those labelled -5 in orange.
		scene.Chassis.transform.eulerAngles = Vector3.zero;
		scene.Step();
		Assert.Equal(new Color(0f, 127f / 255f, 1f), Drawn("5").color);
		Assert.Equal(new Color(1f, 127f / 255f, 0f), Drawn("-5").color);
	}

	[Fact]
	public void MarkerParksWhenSlowAndShowsForwardOrReverse()
	{
		Scene scene = new Scene();
		Rigidbody chassis = scene.Chassis.GetComponent<Rigidbody>();
		GUITexture marker = scene.HUD.AOAIndicator;
		chassis.velocity = new Vector3(0f, 0.3f, 0f);
		scene.Run(1);
		// At 0.3 m/s the marker stays at the centre of the view with the plain indicator texture.
		Assert.Equal((0.5f, 0.5f, 1f), (marker.transform.position.x, marker.transform.position.y, marker.transform.position.z));
		Assert.Equal("AOAIndicator", marker.texture.name);
		chassis.velocity = new Vector3(5f, 0f, 10f);
		scene.Step();
		// This matches Camera.WorldToViewportPoint for a point 5 right and 10 ahead, with a tan
		// 30° half-height and a 1920/1080 aspect.
		Assert.Equal(0.5f + 0.5f * 5f / (10f * MathF.Tan(MathF.PI / 6f) * 1920f / 1080f), marker.transform.position.x, 2);
		Assert.Equal("AOAForward", marker.texture.name);
		chassis.velocity = new Vector3(0f, 0f, -10f);
		scene.Step();
		// Moving backwards puts the point behind the camera, so the viewport depth is negative and
		// the reverse texture is shown.
		Assert.True(marker.transform.position.z < 0f);
		Assert.Equal("AOAReverse", marker.texture.name);
	}

	[Fact]
	public void WithoutVehicleUpdateDoesNothingAndOnlyReadoutsAreSkipped()
	{
		Scene scene = new Scene();
		scene.HUD.Vehicle = null;
		scene.Run(1);
		// With no vehicle the marker is never placed, and the GUI still draws the level ladder and
		// the bank indicator.
		Assert.Equal(0f, scene.HUD.AOAIndicator.transform.position.z);
		Assert.Equal(540f, Drawn("0").rect.y + 10f);
		Assert.Contains(GUI.drawn, d => d.what == "bankindicator");
		Assert.DoesNotContain(GUI.drawn, d => d.what.StartsWith("Speed") || d.what.StartsWith("Alt") || d.what.StartsWith("Climb"));
	}

	[Fact]
	public void LayoutIsRedoneWhenScreenHeightOrFieldOfViewChanges()
	{
		Scene scene = new Scene();
		scene.Run(1);
		// The first Step after changing only the width is checked, then a height change moves both
		// of the label's coordinates, then a field-of-view change moves the rungs.
		Screen.width = 1280;
		scene.Step();
		Assert.Equal(832f, Drawn("Alt: 21m").rect.x);
		Screen.height = 720;
		scene.Step();
		Assert.Equal((512f, 202f), (Drawn("Alt: 21m").rect.x, Drawn("Alt: 21m").rect.y));
		float rung = Drawn("5").rect.y;
		Camera.main.fieldOfView = 30f;
		scene.Step();
		Assert.NotEqual(rung, Drawn("5").rect.y);
	}

	[Fact]
	public void AxisLabelFollowsTheChassisAndHidesBehindTheCamera()
	{
		Scene scene = new Scene();
		scene.Run(1);
		GUIText label = scene.AxisLabel.GetComponent<GUIText>();
		Assert.Equal(960f, label.pixelOffset.x, 2);
		// The chassis is 10 above and 50 ahead of the camera, so it lands centred in x and 540 ×
		// 10 / (50 tan 30°) pixels above the centre line.
		Assert.Equal(540f + 540f * 10f / (50f * MathF.Tan(MathF.PI / 6f)), label.pixelOffset.y, 2);
		Assert.True(label.enabled);
		// z = -5 is behind the camera, so the projected depth is negative and the label is hidden.
		scene.Chassis.transform.position = new Vector3(0f, 10f, -5f);
		scene.Step();
		Assert.False(label.enabled);
	}

	[Fact]
	public void DialDrawsCentredAtPosFromTheBottomRotatedByBank()
	{
		Scene scene = new Scene();
		scene.Dial.bank = 30f;
		scene.Run(1);
		GUI.Drawn dial = Drawn("dial");
		// A 128-square rect centred on (100, 1080 - 100) starts at 100 - 64 = 36 and 980 - 64 =
		// 916.
		Assert.Equal((36f, 916f, 128f, 128f), (dial.rect.x, dial.rect.y, dial.rect.width, dial.rect.height));
		Assert.Equal(30f, dial.angle, 3);
		Assert.Equal(100f, dial.pivot.x, 2);
		Assert.Equal(980f, dial.pivot.y, 2);
	}
}
