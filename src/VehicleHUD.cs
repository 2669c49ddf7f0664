/*
 * Draws a flight HUD for Vehicle: a bank indicator and pitch ladder rolled about the screen
 * centre, a flight-path marker, and speed, altitude and climb labels. Update measures bank, pitch
 * and speed into fields that OnGUI then draws. UpdateSettings rebuilds the layout rects and the
 * ladder scale whenever the field of view or the screen height changes.
 */
using System;
using UnityEngine;

[Serializable]
public class VehicleHUD : MonoBehaviour
{
	public Texture2D bankindicator;

	private float bank;

	public Texture2D pitchindicator;

	private float pitch;

	public bool drawMypitch;

	/// <summary>
	/// Ladder pixels per degree of pitch; UpdateSettings overwrites any value set here.
	/// </summary>
	public float PitchSpeed;

	public float degreemarkeroffset = 30f;

	public float factorVelocity = 3.715f;

	public float factorClimb = 0.1f;

	public float factorAlt = 1.9f;

	public Vector2 banksize = new Vector2(256f, 128f);

	public Vector2 pitchsize = new Vector2(256f, 128f);

	public Vector2 pitchwindowsize = new Vector2(256f, 256f);

	private Vector2 pos = Vector2.zero;
	private Rect bankrect;

	private Rect pitchrect;

	private Rect pitchwindowrect;

	private Vector2 pivot;

	private Matrix4x4 matrixBackup;

	private float LastFOV;

	private float LastScreenHeight;

	public GUITexture AOAIndicator;

	public GUITexture AxisIndicator;

	public Texture2D AOAForward;

	public Texture2D AOAReverse;

	public Transform BankHelper;

	public Transform PitchHelper;

	public GameObject Vehicle;

	private Vector3 localvelocity;

	private float IAS;

	private Vector3[] LastVel;

	private int GForceFrames;

	private float GForce;
	private Rect IASRect;

	private Rect MachRect;

	private Rect AltRect;

	private Rect ClimbRect;
	private Vector2 AOAPosition;

	public virtual void Start()
	{
		AxisIndicator.transform.position = new Vector3(0.5f, 0.5f, 1f);
		UpdateSettings();
		GForceFrames = 4;
		LastVel = new Vector3[GForceFrames];
		for (int i = 0; i < GForceFrames; i++)
		{
			LastVel[i] = Vector3.zero;
		}
	}

	public virtual void UpdateSettings()
	{
		pos = new Vector2(Screen.width / 2, Screen.height / 2);
		bankrect = new Rect(pos.x - banksize.x * 0.5f, pos.y - banksize.y * 0.5f, banksize.x, banksize.y);
		pitchrect = new Rect(pitchwindowsize.x / 2 - pitchsize.x * 0.5f, pitchwindowsize.y / 2 - pitchsize.y * 0.5f, pitchsize.x, pitchsize.y);
		pitchwindowrect = new Rect(pos.x - pitchwindowsize.x * 0.5f, pos.y - pitchwindowsize.y * 0.5f, pitchwindowsize.x, pitchwindowsize.y);
		pivot = new Vector2(bankrect.xMin + bankrect.width * 0.5f, bankrect.yMin + bankrect.height * 0.5f);
		// The speed label sits 10 px below the pitch window; the altitude and climb labels sit 30
		// px above it.
		IASRect = new Rect(pos.x - pitchwindowsize.x * 0.5f, pos.y + pitchwindowsize.y * 0.5f + 10f, 150f, 20f);
		MachRect = new Rect(pos.x + pitchwindowsize.x * 0.5f - 40f, pos.y + pitchwindowsize.y * 0.5f + 10f, 150f, 20f);
		AltRect = new Rect(pos.x - pitchwindowsize.x * 0.5f, pos.y - pitchwindowsize.y * 0.5f - 30f, 150f, 20f);
		ClimbRect = new Rect(pos.x + pitchwindowsize.x * 0.5f - 60f, pos.y - pitchwindowsize.y * 0.5f - 30f, 150f, 20f);
		// Screen height over FOV, reduced by the cube root of cosh(FOV). Example: height 1080 and
		// FOV 60 give 18 / 1.17 ≈ 15.4.
		PitchSpeed = Screen.height / Camera.main.fieldOfView / Mathf.Pow(Cosh(Camera.main.fieldOfView * Mathf.Deg2Rad), 1f / 3f);
	}

	public virtual float Cosh(float x)
	{
		return (Mathf.Exp(x) + Mathf.Exp(-x)) / 2f;
	}

	public virtual void Update()
	{
		// Without a vehicle, bank and pitch keep their last values and OnGUI skips the text
		// labels.
		if (Vehicle == null)
		{
			return;
		}
		// Both fields start at 0, so the first frame with a vehicle builds the layout.
		if (LastFOV != Camera.main.fieldOfView || LastScreenHeight != Screen.height)
		{
			UpdateSettings();
			LastFOV = Camera.main.fieldOfView;
			LastScreenHeight = Screen.height;
		}
		// Below about 0.32 m/s (a squared speed of 0.1), the marker is parked at the screen
		// centre.
		if (Vehicle.GetComponent<Rigidbody>().velocity.sqrMagnitude >= 0.1f)
		{
			// Projecting one velocity vector ahead of the camera gives the flight direction on
			// screen; negative z means the velocity points behind the camera, which shows
			// AOAReverse.
			AOAIndicator.transform.position = Camera.main.WorldToViewportPoint(Camera.main.transform.position + Vehicle.GetComponent<Rigidbody>().velocity);
			if (AOAIndicator.transform.position.z >= 0f)
			{
				AOAIndicator.GetComponent<GUITexture>().texture = AOAForward;
			}
			else
			{
				AOAIndicator.GetComponent<GUITexture>().texture = AOAReverse;
			}
		}
		else
		{
			AOAIndicator.transform.position = new Vector3(0.5f, 0.5f, 1f);
		}
		// Setting forward levels the helper's right against world up, so its angle to the
		// vehicle's right is the bank, signed by which side of the vehicle's up it lies on.
		BankHelper.forward = Vehicle.transform.forward;
		if (Vector3.Dot(BankHelper.right, Vehicle.transform.up) > 0f)
		{
			bank = Vector3.Angle(BankHelper.right, Vehicle.transform.right);
		}
		else
		{
			bank = -Vector3.Angle(BankHelper.right, Vehicle.transform.right);
		}
		// The helper faces the heading flattened to the horizontal, so its angle to the true
		// forward is the pitch, positive when the nose is up.
		PitchHelper.forward = new Vector3(Vehicle.transform.forward.x, 0f, Vehicle.transform.forward.z);
		if (Vector3.Dot(PitchHelper.up, Vehicle.transform.forward) > 0f)
		{
			pitch = Vector3.Angle(PitchHelper.forward, Vehicle.transform.forward);
		}
		else
		{
			pitch = -Vector3.Angle(PitchHelper.forward, Vehicle.transform.forward);
		}
		localvelocity = Vehicle.transform.InverseTransformDirection(Vehicle.GetComponent<Rigidbody>().velocity);
		IAS = Vehicle.GetComponent<Rigidbody>().velocity.magnitude;
	}

	public virtual void OnGUI()
	{
		// This rotation covers both the bank texture and the ladder group, so the ladder rolls
		// with the bank.
		matrixBackup = GUI.matrix;
		GUIUtility.RotateAroundPivot(bank, pivot);
		GUI.DrawTexture(bankrect, bankindicator);
		GUI.BeginGroup(pitchwindowrect);
		GUI.contentColor = new Color(0f, 127f / 255f, 1f);
		if (drawMypitch)
		{
			// Rungs are drawn every 5 degrees from -90 to 90: blue below zero, green at zero,
			// orange above.
			for (int degree = -90; degree < 91; degree += 5)
			{
				if (degree == 0)
				{
					GUI.contentColor = Color.green;
				}
				else if (degree > 0)
				{
					GUI.contentColor = new Color(1f, 127f / 255f, 0f);
				}
				// An offset of (pitch + degree) * PitchSpeed centres the rung labelled with the
				// current pitch. Example: pitch 10 and degree -10 give offset 0 and label 10.
				pitchrect.y = pitchwindowsize.y / 2 - pitchsize.y * 0.5f + (pitch + degree) * PitchSpeed;
				GUI.DrawTexture(pitchrect, pitchindicator);
				GUI.Label(new Rect(pitchwindowsize.x / 2 + pitchsize.x * 0.5f - degreemarkeroffset - 10f, pitchrect.y + pitchsize.y / 2 - 10f, 30f, 30f), (-degree).ToString());
				GUI.Label(new Rect(pitchwindowsize.x / 2 - pitchsize.x * 0.5f + degreemarkeroffset - 10f, pitchrect.y + pitchsize.y / 2 - 10f, 30f, 30f), (-degree).ToString());
			}
		}
		GUI.EndGroup();
		GUI.matrix = matrixBackup;
		GUI.contentColor = Color.green;
		if (Vehicle == null)
		{
			return;
		}
		float climb = Vehicle.GetComponent<Rigidbody>().velocity.y * factorClimb;
		GUI.Label(IASRect, "Speed: " + (IAS * factorVelocity).ToString("#0") + "Km/h");
		// Example: a height of 100 with factorAlt 1.9 shows 192 m.
		GUI.Label(AltRect, "Alt: " + (Vehicle.transform.position.y * factorAlt + 2f).ToString("#0") + "m");
		GUI.Label(ClimbRect, "Climb: " + climb.ToString("#0.0") + "m/s");
	}

	public virtual void Main()
	{
	}
}
