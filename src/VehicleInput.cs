using UnityEngine;

[System.Serializable]
public class VehicleInput : MonoBehaviour {
	
	public HingeJoint ElevonFL;
	public HingeJoint ElevonFR;
	public HingeJoint ElevonRL;
	public HingeJoint ElevonRR;
	public HingeJoint RudderFL;
	public HingeJoint RudderFR;
	public HingeJoint RudderRL;
	public HingeJoint RudderRR;
	public WheelCollider WheelFLB;
	public WheelCollider WheelFLU;
	public WheelCollider WheelFRB;
	public WheelCollider WheelFRU;
	public WheelCollider WheelRLB;
	public WheelCollider WheelRLU;
	public WheelCollider WheelRRB;
	public WheelCollider WheelRRU;
	public GameObject Chassis;
	public float ThrustStrength=0;
	public float LiftAngle=0;
	public float PitchAngle=0;
	public float BankAngle=0;
	public float RudderAngle=0;
	public float SteerAngle=0;
	private float ModulatedSteering; //Value used for storing calculated steering angle for wheels.
	public float BrakeStrength=0;
	public float SpoilerStrength=0;
	private int i;
	
	
	// Called once per physics step
	public void FixedUpdate () 
	{
		// Thrust pushes along the chassis's own z axis, so it follows the vehicle's facing rather
		// than the world.
		Chassis.GetComponent<Rigidbody>().AddRelativeForce(0,0,ThrustStrength*Input.GetAxis("Thrust"));
		float ElevonPosition=0;
		
		//Sorry if it is a bit hard to follow see detailed comments
		//For each combination of surface, and input, work out what angle the surface joints should be at
		//Then add a targetposition to the hingejoint to turn the control surface to face in that direction.
		
		//Elevons FL
		ElevonPosition=(-Input.GetAxis("Lift")*LiftAngle-Input.GetAxis("Bank")*BankAngle-Input.GetAxis("Pitch")*PitchAngle);
		var Spring=ElevonFL.spring;
		Spring.targetPosition=ElevonPosition;
		ElevonFL.spring=Spring;
		
		
		//Elevons FR
		ElevonPosition=(-Input.GetAxis("Lift")*LiftAngle+Input.GetAxis("Bank")*BankAngle-Input.GetAxis("Pitch")*PitchAngle);
		var Spring2=ElevonFR.spring;
		Spring2.targetPosition=ElevonPosition;
		ElevonFR.spring=Spring2;
		
		//Elevons RL
		ElevonPosition=(-Input.GetAxis("Lift")*LiftAngle-Input.GetAxis("Bank")*BankAngle+Input.GetAxis("Pitch")*PitchAngle);
		var Spring3=ElevonRL.spring;
		Spring3.targetPosition=ElevonPosition;
		ElevonRL.spring=Spring3;
		
		//Elevons RR
		ElevonPosition=(-Input.GetAxis("Lift")*LiftAngle+Input.GetAxis("Bank")*BankAngle+Input.GetAxis("Pitch")*PitchAngle);
		var Spring4=ElevonRR.spring;
		Spring4.targetPosition=ElevonPosition;
		ElevonRR.spring=Spring4;
		
		//Rudders FL
		ElevonPosition=(Input.GetAxis("Yaw")*RudderAngle);
		var Spring5=RudderFL.spring;
		Spring5.targetPosition=ElevonPosition;
		RudderFL.spring=Spring5;		
		
		//Rudders FR
		ElevonPosition=(Input.GetAxis("Yaw")*RudderAngle);
		var Spring6=RudderFR.spring;
		Spring6.targetPosition=ElevonPosition;
		RudderFR.spring=Spring6;
		
		//Rudders RL
		ElevonPosition=(-Input.GetAxis("Yaw")*RudderAngle);
		var Spring7=RudderRL.spring;
		Spring7.targetPosition=ElevonPosition;
		RudderRL.spring=Spring7;
		
		//Rudders RR
		ElevonPosition=(-Input.GetAxis("Yaw")*RudderAngle);
		var Spring8=RudderRR.spring;
		Spring8.targetPosition=ElevonPosition;
		RudderRR.spring=Spring8;
		
		//Steering
		ModulatedSteering=SteerAngle/Chassis.GetComponent<Rigidbody>().velocity.sqrMagnitude;
		if (!(ModulatedSteering <= 60)) {ModulatedSteering=60;} //Limit modulating steering value to prevent excessive steering.
		// The B and U wheel pairs take opposite steer signs, and only the front wheels steer.
		WheelFLB.steerAngle=Input.GetAxis("Yaw")*ModulatedSteering; //Set steering angle of each wheel equal to the yaw input modulated
		WheelFRB.steerAngle=Input.GetAxis("Yaw")*ModulatedSteering;
		WheelFLU.steerAngle=-Input.GetAxis("Yaw")*ModulatedSteering;
		WheelFRU.steerAngle=-Input.GetAxis("Yaw")*ModulatedSteering;
		
		//Handbrake
		WheelFLB.brakeTorque=Input.GetAxis("Brake")*BrakeStrength; //Set brake torque for each wheel
		WheelFLU.brakeTorque=Input.GetAxis("Brake")*BrakeStrength;
		WheelFRB.brakeTorque=Input.GetAxis("Brake")*BrakeStrength;
		WheelFRU.brakeTorque=Input.GetAxis("Brake")*BrakeStrength;
		WheelRLB.brakeTorque=Input.GetAxis("Brake")*BrakeStrength;
		WheelRLU.brakeTorque=Input.GetAxis("Brake")*BrakeStrength;
		WheelRRB.brakeTorque=Input.GetAxis("Brake")*BrakeStrength;
		WheelRRU.brakeTorque=Input.GetAxis("Brake")*BrakeStrength;
	}
		
	
	public void OnGUI()
	{
	}
	
}
