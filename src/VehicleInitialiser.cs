using UnityEngine;

[System.Serializable]
public class VehicleInitialiser : MonoBehaviour
{
	public WheelCollider[] Wheels;
	public Transform[] WheelHolders;
	public GameObject[] Elevons;
	private ControlSurfaceDrag[] ElevonScript;
	private HingeJoint[] ElevonHinge;
	public GameObject[] Rudders;
	private ControlSurfaceDrag[] RudderScript;
	private HingeJoint[] RudderHinge;
	public GameObject Chassis;
	private ControlSurfaceDrag ChassisDragScript;
	
	//Here we define some defaults so that the code will work without any customisation
	
	public float ChassisMass=4;
	public Vector3 ChassisDrag=new Vector3(0.1f,0.1f,0.01f);
	public float ElevonInfluence=0.05f;
	public float ElevonSpring=100;
	public float ElevonDamper=1;
	public float ElevonMass=0.1f;
	public float RudderInfluence=0.025f;
	public float RudderSpring=100;
	public float RudderDamper=1;
	public float RudderMass=0.05f;
	public float WheelRadius=1;
	public float WheelMass=1;
	public float WheelSpring=10;
	public float WheelDamper=20;
	public float WheelSpringTravel=0.1f;
	public float WheelExtremumSlip=1;
	public float WheelExtremumValue=20000;
	public float WheelAsymptoteSlip=1;
	public float WheelAsymptoteValue=10000;
	public float WheelStiffnessFactor=1;
	
	public void Awake() 
	{
		//During `Awake`, initialize all values of objects...
		
		int i;
		// Chassis, each wheel, elevon and rudder must carry the named components, since each
		// lookup result is used with no null check and a missing one stops Awake partway.
		ChassisDragScript=(ControlSurfaceDrag)Chassis.GetComponent("ControlSurfaceDrag");
		Chassis.GetComponent<Rigidbody>().mass=ChassisMass;
		ChassisDragScript.DragFactor=ChassisDrag;
		
		//Initialise the Wheels using the Tuning parameters declared above
		
		i=0;
		for(i=0;i<Wheels.Length;i++)
		{
			//Initialise basic wheel parameters
			Wheels[i].radius=WheelRadius;
			Wheels[i].mass=WheelMass;
			
			//Initialise suspension and suspension springs for each wheel
			JointSpring Suspension=Wheels[i].suspensionSpring;
			Suspension.spring=WheelSpring;
			Wheels[i].suspensionSpring=Suspension;
			// Re-reading after the write-back keeps the spring value just set while the damper is
			// changed.
			Suspension=Wheels[i].suspensionSpring;
			Suspension.damper=WheelDamper;
			Wheels[i].suspensionSpring=Suspension;
			Wheels[i].suspensionDistance=WheelSpringTravel;
			
			//Initialise friction curves for each wheel
			
			//Sideways (Slip angle) Friction Curve
			WheelFrictionCurve Sideways=Wheels[i].sidewaysFriction;
			Sideways.extremumSlip=WheelExtremumSlip;
			Sideways.extremumValue=WheelExtremumValue;
			Sideways.asymptoteSlip=WheelAsymptoteSlip;
			Sideways.asymptoteValue=WheelAsymptoteValue;
			Sideways.stiffness=WheelStiffnessFactor;
			Wheels[i].sidewaysFriction=Sideways;
			
			//Forward (Longitudinal slip) Friction Curve
			WheelFrictionCurve Forward=Wheels[i].forwardFriction;
			Forward.extremumSlip=WheelExtremumSlip;
			Forward.extremumValue=WheelExtremumValue;
			Forward.asymptoteSlip=WheelAsymptoteSlip;
			Forward.asymptoteValue=WheelAsymptoteValue;
			Forward.stiffness=WheelStiffnessFactor;
			Wheels[i].forwardFriction=Forward;
			
		}
		
		//Initialise Elevons
		ElevonScript=new ControlSurfaceDrag[Elevons.Length]; //Initialise arrays used to opperate elevons
		ElevonHinge=new HingeJoint[Elevons.Length];
		
		RudderScript=new ControlSurfaceDrag[Rudders.Length]; //Initialise arrays used to operate rudders
		RudderHinge=new HingeJoint[Rudders.Length];
		
		//Initialise arrays to store elevon control scripts and hinge joints
		i=0;
		for(i=0;i<Elevons.Length;i++)
		{
			ElevonScript[i]=(ControlSurfaceDrag)Elevons[i].GetComponent("ControlSurfaceDrag");
			ElevonHinge[i]=(HingeJoint)Elevons[i].GetComponent("HingeJoint");
			Elevons[i].GetComponent<Rigidbody>().mass=ElevonMass;
			// Only the y part of each surface's drag factor is set; x and z keep whatever the
			// component already holds.
			ElevonScript[i].DragFactor.y=ElevonInfluence;
			// The hinge spring is a struct copy, so each change is written back before the hinge
			// is read again; the damper edit reads it fresh so the new spring value is kept.
			var HingeSpring=ElevonHinge[i].spring;
			HingeSpring.spring=ElevonSpring;
			ElevonHinge[i].spring=HingeSpring;
			HingeSpring=ElevonHinge[i].spring;
			HingeSpring.damper=ElevonDamper;
			ElevonHinge[i].spring=HingeSpring;
		}
		
		
		//Initialise arrays to store rudder control scripts and hinge joints
		i=0;
		for(i=0;i<Rudders.Length;i++)
		{
			RudderScript[i]=(ControlSurfaceDrag)Rudders[i].GetComponent("ControlSurfaceDrag");
			RudderHinge[i]=(HingeJoint)Rudders[i].GetComponent("HingeJoint");
			Rudders[i].GetComponent<Rigidbody>().mass=RudderMass;
			RudderScript[i].DragFactor.y=RudderInfluence;
			// Same copy-and-write-back pattern as the elevons, with the rudder tuning values.
			var HingeSpring=RudderHinge[i].spring;
			HingeSpring.spring=RudderSpring;
			RudderHinge[i].spring=HingeSpring;
			HingeSpring=RudderHinge[i].spring;
			HingeSpring.damper=RudderDamper;
			RudderHinge[i].spring=HingeSpring;
		}
				
	} 
	
}
