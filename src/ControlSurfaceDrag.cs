/*
 * Applies drag each physics step on every local axis, opposing that axis's velocity with force
 * equal to DragFactor times speed squared.
 */
using System;
using UnityEngine;

[Serializable]
public class ControlSurfaceDrag : MonoBehaviour
{
	public Vector3 DragFactor;
	private Vector3 localvelocity;

	public virtual void FixedUpdate()
	{
		localvelocity = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity);
		// Example: an x speed of -3 with DragFactor.x 2 gives a force of +18.
		GetComponent<Rigidbody>().AddRelativeForce(Mathf.Abs(localvelocity.x) * localvelocity.x * -DragFactor.x, Mathf.Abs(localvelocity.y) * localvelocity.y * -DragFactor.y, Mathf.Abs(localvelocity.z) * localvelocity.z * -DragFactor.z);
	}

	public virtual void Main()
	{
	}
}
