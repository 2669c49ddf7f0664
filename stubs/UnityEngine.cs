// Stands in for Unity's UnityEngine so that the scripts in src/ build and run on plain .NET. It is
// not the engine: it holds only the members that the scripts and the example call. It computes
// transforms, the camera's projection and forces into velocity as the scripts rely on, with no
// gravity, collisions, joint or wheel physics, and GUI draws nothing but keeps a record.
using System;
using System.Collections.Generic;
using Num = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0f, 0f);

		public override string ToString() => FormattableString.Invariant($"({x:0.###}, {y:0.###})");
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		internal Vector3(Num.Vector3 v) : this(v.X, v.Y, v.Z) { }

		internal Num.Vector3 num => new Num.Vector3(x, y, z);

		public static Vector3 zero => new Vector3(0f, 0f, 0f);

		public float sqrMagnitude => x * x + y * y + z * z;

		public float magnitude => MathF.Sqrt(sqrMagnitude);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.num + b.num);

		public static float Dot(Vector3 lhs, Vector3 rhs) => Num.Vector3.Dot(lhs.num, rhs.num);

		// Degrees between the two directions, 0 to 180.
		public static float Angle(Vector3 from, Vector3 to) => MathF.Acos(Math.Clamp(Dot(from, to) / (from.magnitude * to.magnitude), -1f, 1f)) * 180f / MathF.PI;

		public override string ToString() => FormattableString.Invariant($"({x:0.###}, {y:0.###}, {z:0.###})");
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float xMin => x;

		public float yMin => y;

		public override string ToString() => FormattableString.Invariant($"({x:0.###}, {y:0.###}, {width:0.###}, {height:0.###})");
	}

	// Only GUI.matrix holds one: the GUI's 2D transform from GUI points to screen points.
	public struct Matrix4x4
	{
		internal Num.Matrix3x2 m;

		// The rotation in degrees, positive clockwise on screen, and the point it turns about.
		internal float angle => MathF.Atan2(m.M12, m.M11) * 180f / MathF.PI;

		internal Vector2 pivot
		{
			get
			{
				float det = (1f - m.M11) * (1f - m.M22) - m.M21 * m.M12;
				return det == 0f ? new Vector2(0f, 0f) : new Vector2((m.M31 * (1f - m.M22) + m.M21 * m.M32) / det, ((1f - m.M11) * m.M32 + m.M12 * m.M31) / det);
			}
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
		}

		public static Color green => new Color(0f, 1f, 0f);

		public override string ToString() => FormattableString.Invariant($"({r:0.###}, {g:0.###}, {b:0.###})");
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip;
		public float extremumValue;
		public float asymptoteSlip;
		public float asymptoteValue;
		public float stiffness;
	}

	public class Texture2D
	{
		public string name;
	}

	public class GameObject
	{
		public string name;
		public readonly Transform transform;
		private readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if (component is Rigidbody body)
			{
				Physics.bodies.Add(body);
			}
			return component;
		}

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);
	}

	public class Component
	{
		internal GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector3 position;
		internal Num.Quaternion rotation = Num.Quaternion.Identity;

		// Unity's order: z first, then x, then y, in degrees.
		public Vector3 eulerAngles
		{
			set { rotation = Num.Quaternion.CreateFromYawPitchRoll(value.y * MathF.PI / 180f, value.x * MathF.PI / 180f, value.z * MathF.PI / 180f); }
		}

		// Setting it looks along the vector with world up kept, so right stays horizontal.
		public Vector3 forward
		{
			get { return Turn(Num.Vector3.UnitZ); }
			set
			{
				Num.Vector3 f = Num.Vector3.Normalize(value.num);
				Num.Vector3 r = Num.Vector3.Normalize(Num.Vector3.Cross(Num.Vector3.UnitY, f));
				Num.Vector3 u = Num.Vector3.Cross(f, r);
				rotation = Num.Quaternion.CreateFromRotationMatrix(new Num.Matrix4x4(r.X, r.Y, r.Z, 0f, u.X, u.Y, u.Z, 0f, f.X, f.Y, f.Z, 0f, 0f, 0f, 0f, 1f));
			}
		}

		public Vector3 right => Turn(Num.Vector3.UnitX);

		public Vector3 up => Turn(Num.Vector3.UnitY);

		public Vector3 InverseTransformDirection(Vector3 direction) => new Vector3(Num.Vector3.Transform(direction.num, Num.Quaternion.Conjugate(rotation)));

		private Vector3 Turn(Num.Vector3 axis) => new Vector3(Num.Vector3.Transform(axis, rotation));
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class GUIText : Behaviour
	{
		public Vector2 pixelOffset;
	}

	public class GUITexture : Behaviour
	{
		public Texture2D texture;
	}

	public class Camera : Behaviour
	{
		public static Camera main;
		public float fieldOfView = 60f;

		// x and y from 0 to 1 across the view, z the depth in front of the camera (negative behind).
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformDirection(new Vector3(position.num - transform.position.num));
			float halfHeight = MathF.Tan(fieldOfView * MathF.PI / 360f) * local.z;
			float halfWidth = halfHeight * Screen.width / Screen.height;
			return new Vector3(0.5f + 0.5f * local.x / halfWidth, 0.5f + 0.5f * local.y / halfHeight, local.z);
		}

		// Pixels from the bottom-left corner.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 viewport = WorldToViewportPoint(position);
			return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		internal Num.Vector3 force;

		public void AddRelativeForce(float x, float y, float z)
		{
			force += Num.Vector3.Transform(new Num.Vector3(x, y, z), transform.rotation);
		}
	}

	public class WheelCollider : Component
	{
		public float radius;
		public float mass;
		public JointSpring suspensionSpring;
		public float suspensionDistance;
		public WheelFrictionCurve sidewaysFriction;
		public WheelFrictionCurve forwardFriction;
		public float steerAngle;
		public float brakeTorque;
	}

	public class HingeJoint : Component
	{
		public JointSpring spring;
	}

	public static class Physics
	{
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();

		// The forces added since the last step turn into velocity by mass, and velocity into position.
		public static void Simulate(float step)
		{
			foreach (Rigidbody body in bodies)
			{
				body.velocity = new Vector3(body.velocity.num + body.force / body.mass * step);
				body.transform.position = new Vector3(body.transform.position.num + body.velocity.num * step);
				body.force = Num.Vector3.Zero;
			}
		}
	}

	public static class Input
	{
		// The axes the host holds, by name; an axis it never set is missing, as in an Input Manager.
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis(string axisName) => axes[axisName];
	}

	public static class Screen
	{
		public static int width;
		public static int height;
	}

	public static class Application
	{
		public static bool isEditor;
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180f;

		public static float Abs(float f) => Math.Abs(f);

		public static float Pow(float f, float p) => MathF.Pow(f, p);

		public static float Exp(float power) => MathF.Exp(power);
	}

	public static class GUI
	{
		// What one DrawTexture or Label asked for: the texture's name or the label's text, the rect
		// on screen, the rotation and the content colour in force.
		public record Drawn(string what, Rect rect, float angle, Vector2 pivot, Color color);

		public static readonly List<Drawn> drawn = new List<Drawn>();
		public static Matrix4x4 matrix = new Matrix4x4 { m = Num.Matrix3x2.Identity };
		public static Color contentColor;
		private static readonly Stack<Rect> groups = new Stack<Rect>();

		public static void BeginGroup(Rect position)
		{
			groups.Push(Place(position));
		}

		public static void EndGroup()
		{
			groups.Pop();
		}

		public static void DrawTexture(Rect position, Texture2D image)
		{
			Record(image?.name, position);
		}

		public static void Label(Rect position, string text)
		{
			Record(text, position);
		}

		private static Rect Place(Rect rect)
		{
			if (groups.Count > 0)
			{
				rect.x += groups.Peek().x;
				rect.y += groups.Peek().y;
			}
			return rect;
		}

		// Inside a group, what falls wholly outside it is left out.
		private static void Record(string what, Rect position)
		{
			Rect rect = Place(position);
			if (groups.Count > 0)
			{
				Rect group = groups.Peek();
				if (rect.x >= group.x + group.width || rect.x + rect.width <= group.x || rect.y >= group.y + group.height || rect.y + rect.height <= group.y)
				{
					return;
				}
			}
			drawn.Add(new Drawn(what, rect, matrix.angle, matrix.pivot, contentColor));
		}
	}

	public static class GUIUtility
	{
		// Positive angles turn clockwise on screen about the pivot, before the matrix already in force.
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			GUI.matrix.m = Num.Matrix3x2.CreateRotation(angle * MathF.PI / 180f, new Num.Vector2(pivotPoint.x, pivotPoint.y)) * GUI.matrix.m;
		}
	}
}
