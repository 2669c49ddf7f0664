// The start: does the host's part. It builds the vehicle's scene as a Unity scene would hold it,
// calls the scripts in Unity's order, as the engine would, and prints what came out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the vehicle's parts, wires the scripts to them and runs them. The scripts receive
/// messages in the order they were added: the chassis's ControlSurfaceDrag, the eight surfaces'
/// ControlSurfaceDrag, then VehicleInitialiser, VehicleInput, VehicleHUD, AxisTextPositionUpdate
/// and RotatableGuiItem.
/// </summary>
public class Scene
{
	/// <summary>
	/// Every axis is set to 0 in the constructor because Input.GetAxis indexes the dictionary and
	/// throws on a name that was never set; Main also uses this list to accept axis arguments.
	/// </summary>
	public static readonly string[] Axes = { "Thrust", "Lift", "Bank", "Pitch", "Yaw", "Brake" };
	/// <summary>
	/// Only scripts added through Add are listed, so the Camera, GUIText and GUITexture components
	/// never receive Awake, Update or OnGUI.
	/// </summary>
	public readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
	/// <summary>
	/// Keyed by object name; the reflection wiring and Named both depend on these names matching
	/// VehicleInput's field names and the prefixes Elevon, Rudder and Wheel.
	/// </summary>
	public readonly Dictionary<string, GameObject> parts = new Dictionary<string, GameObject>();
	public readonly GameObject Chassis;
	public readonly VehicleInitialiser Initialiser;
	public readonly VehicleInput Controls;
	public readonly VehicleHUD HUD;
	public readonly AxisTextPositionUpdate AxisLabel;
	public readonly RotatableGuiItem Dial;

	/// <summary>
	/// Screen, Input axes and Camera.main are static, so each new Scene resets them for every
	/// script, including those of an earlier Scene.
	/// </summary>
	public Scene()
	{
		Screen.width = 1920;
		Screen.height = 1080;
		foreach (string axis in Axes)
		{
			Input.axes[axis] = 0f;
		}
		// The camera keeps position zero and identity rotation, so it looks along +z and the
		// chassis below is 50 in front of it and 10 above.
		Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
		Camera.main.fieldOfView = 60f;
		Chassis = Part("Chassis");
		Chassis.transform.position = new Vector3(0f, 10f, 50f);
		// Adding a Rigidbody registers it with Physics, so the chassis and each surface move in
		// Physics.Simulate; the wheels, with no Rigidbody, stay where they are.
		Chassis.AddComponent<Rigidbody>();
		Add<ControlSurfaceDrag>(Chassis);
		foreach (string name in new[] { "ElevonFL", "ElevonFR", "ElevonRL", "ElevonRR", "RudderFL", "RudderFR", "RudderRL", "RudderRR" })
		{
			GameObject surface = Part(name);
			surface.AddComponent<Rigidbody>();
			Add<ControlSurfaceDrag>(surface);
			surface.AddComponent<HingeJoint>();
		}
		foreach (string name in new[] { "WheelFLB", "WheelFLU", "WheelFRB", "WheelFRU", "WheelRLB", "WheelRLU", "WheelRRB", "WheelRRU" })
		{
			Part(name).AddComponent<WheelCollider>();
		}

		GameObject vehicle = new GameObject("Vehicle");
		Initialiser = Add<VehicleInitialiser>(vehicle);
		Initialiser.Chassis = Chassis;
		Initialiser.Wheels = Named("Wheel").Select(p => p.GetComponent<WheelCollider>()).ToArray();
		Initialiser.Elevons = Named("Elevon").ToArray();
		Initialiser.Rudders = Named("Rudder").ToArray();
		Controls = Add<VehicleInput>(vehicle);
		// Each hinge and wheel field is joined to the part of the same name, as the scene holds it.
		foreach (var field in typeof(VehicleInput).GetFields().Where(f => parts.ContainsKey(f.Name)))
		{
			// A GameObject field gets the part itself, and any other field gets the part's
			// component of that field's type, e.g. a WheelCollider field named WheelFLB gets that
			// wheel's collider.
			field.SetValue(Controls, field.FieldType == typeof(GameObject) ? parts[field.Name] : parts[field.Name].GetComponent(field.FieldType));
		}
		// Tests trace these: SteerAngle 30 turns the front wheels by 30 at rest and 0.3 at 10 m/s,
		// and BrakeStrength 100 with Brake 0.25 gives a torque of 25.
		Controls.ThrustStrength = 40f;
		Controls.LiftAngle = 30f;
		Controls.PitchAngle = 20f;
		Controls.BankAngle = 20f;
		Controls.RudderAngle = 30f;
		Controls.SteerAngle = 30f;
		Controls.BrakeStrength = 100f;

		HUD = Add<VehicleHUD>(new GameObject("HUD"));
		HUD.Vehicle = Chassis;
		HUD.drawMypitch = true;
		HUD.bankindicator = Texture("bankindicator");
		HUD.pitchindicator = Texture("pitchindicator");
		HUD.AOAForward = Texture("AOAForward");
		HUD.AOAReverse = Texture("AOAReverse");
		HUD.AOAIndicator = Indicator("AOAIndicator");
		HUD.AxisIndicator = Indicator("AxisIndicator");
		HUD.BankHelper = new GameObject("BankHelper").transform;
		HUD.PitchHelper = new GameObject("PitchHelper").transform;

		GameObject axisLabel = new GameObject("AxisLabel");
		// The GUIText exists before the script is added, so AxisTextPositionUpdate can find it on
		// the same object.
		axisLabel.AddComponent<GUIText>();
		AxisLabel = Add<AxisTextPositionUpdate>(axisLabel);
		AxisLabel.target = Chassis;
		Dial = Add<RotatableGuiItem>(new GameObject("Dial"));
		Dial.bankindicator = Texture("dial");
		// pos is measured from the bottom-left. With a 1080-high screen the dial's pivot is (100,
		// 980), and its 128-square rect starts at (36, 916).
		Dial.pos = new Vector2(100f, 100f);
	}

	/// <summary>
	/// Stores and returns the new part; a repeated name would replace the earlier entry.
	/// </summary>
	private GameObject Part(string name) => parts[name] = new GameObject(name);

	public IEnumerable<GameObject> Named(string kind) => parts.Values.Where(p => p.name.StartsWith(kind));

	private T Add<T>(GameObject owner) where T : MonoBehaviour, new()
	{
		T script = owner.AddComponent<T>();
		scripts.Add(script);
		return script;
	}

	private static Texture2D Texture(string name) => new Texture2D { name = name };

	private static GUITexture Indicator(string name)
	{
		GUITexture indicator = new GameObject(name).AddComponent<GUITexture>();
		indicator.texture = Texture(name);
		return indicator;
	}

	/// <summary>
	/// Looks up a public method by name on each script's type, and the null-conditional skips
	/// scripts that lack it.
	/// </summary>
	public void Call(string message)
	{
		foreach (MonoBehaviour script in scripts)
		{
			script.GetType().GetMethod(message)?.Invoke(script, null);
		}
	}

	// One frame: the physics step with its scripts, then Update, then OnGUI on a cleared record.
	public void Step()
	{
		Call("FixedUpdate");
		// Forces added in FixedUpdate become velocity here, so Update and OnGUI see this step's
		// motion; the tests' drag arithmetic uses this 0.02 s.
		Physics.Simulate(0.02f);
		Call("Update");
		// Clearing first leaves only this frame's drawing in the record, which is all Main prints.
		GUI.drawn.Clear();
		Call("OnGUI");
	}

	public void Run(int steps)
	{
		// Every script gets Awake, then every script gets Start, before the first frame; Run(0)
		// stops there.
		Call("Awake");
		Call("Start");
		for (int i = 0; i < steps; i++)
		{
			Step();
		}
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		// Invariant culture makes float.Parse accept "1.5" and makes the printed numbers use dots
		// on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scene scene = new Scene();
		int steps = 50;
		foreach (string arg in args)
		{
			// "rotation=0,90,0" splits into "rotation" and "0,90,0", so v is [0, 90, 0]. An
			// argument with no '=' leaves v empty and falls through to the usage line, while a
			// value that is not a number throws from float.Parse.
			string[] pair = arg.Split('=', 2);
			float[] v = pair.Length == 2 ? pair[1].Split(',').Select(float.Parse).ToArray() : new float[0];
			if (pair[0] == "steps" && v.Length == 1)
			{
				// The cast truncates, so steps=2.7 runs 2 steps.
				steps = (int)v[0];
			}
			else if (pair[0] == "rotation" && v.Length == 3)
			{
				// Arguments are applied after the scene is built but before Run, so Awake and
				// Start already see them.
				scene.Chassis.transform.eulerAngles = new Vector3(v[0], v[1], v[2]);
			}
			else if (pair[0] == "velocity" && v.Length == 3)
			{
				scene.Chassis.GetComponent<Rigidbody>().velocity = new Vector3(v[0], v[1], v[2]);
			}
			else if (pair[0] == "dial" && v.Length == 1)
			{
				scene.Dial.bank = v[0];
			}
			else if (Scene.Axes.Contains(pair[0]) && v.Length == 1)
			{
				Input.axes[pair[0]] = v[0];
			}
			else
			{
				Console.Error.WriteLine("usage: [Thrust|Lift|Bank|Pitch|Yaw|Brake=value] [steps=n] [rotation=x,y,z] [velocity=x,y,z] [dial=degrees]");
				return 1;
			}
		}
		scene.Run(steps);

		Rigidbody chassis = scene.Chassis.GetComponent<Rigidbody>();
		Console.WriteLine($"Chassis: mass {chassis.mass}, drag {scene.Chassis.GetComponent<ControlSurfaceDrag>().DragFactor}");
		foreach (GameObject part in scene.Named("Wheel"))
		{
			WheelCollider wheel = part.GetComponent<WheelCollider>();
			Console.WriteLine($"{part.name}: radius {wheel.radius}, mass {wheel.mass}, spring {wheel.suspensionSpring.spring}, damper {wheel.suspensionSpring.damper}, travel {wheel.suspensionDistance}, sideways {Curve(wheel.sidewaysFriction)}, forward {Curve(wheel.forwardFriction)}, steer {wheel.steerAngle:0.##}, brake {wheel.brakeTorque}");
		}
		foreach (GameObject surface in scene.Initialiser.Elevons.Concat(scene.Initialiser.Rudders))
		{
			JointSpring hinge = surface.GetComponent<HingeJoint>().spring;
			Console.WriteLine($"{surface.name}: mass {surface.GetComponent<Rigidbody>().mass}, drag {surface.GetComponent<ControlSurfaceDrag>().DragFactor}, hinge spring {hinge.spring}, damper {hinge.damper}, target {hinge.targetPosition}");
		}
		Console.WriteLine($"Chassis position {scene.Chassis.transform.position}, velocity {chassis.velocity}, speed {chassis.velocity.magnitude:0.##} m/s");
		Console.WriteLine($"Velocity marker: {scene.HUD.AOAIndicator.transform.position}, {scene.HUD.AOAIndicator.texture.name}");
		GUIText label = scene.AxisLabel.GetComponent<GUIText>();
		Console.WriteLine($"Axis label: offset {label.pixelOffset}, {(label.enabled ? "shown" : "hidden")}");
		// Holds only the last frame's OnGUI calls, and is empty when steps=0.
		foreach (GUI.Drawn drawn in GUI.drawn)
		{
			Console.WriteLine($"GUI: {drawn.what} at {drawn.rect} in {drawn.color}" + (drawn.angle == 0f ? "" : $", rotated {drawn.angle:0.##} about {drawn.pivot}"));
		}
		return 0;
	}

	/// <summary>
	/// Prints the five curve values in the order of the struct's fields.
	/// </summary>
	private static string Curve(WheelFrictionCurve c) => $"({c.extremumSlip}, {c.extremumValue}, {c.asymptoteSlip}, {c.asymptoteValue}, {c.stiffness})";
}
