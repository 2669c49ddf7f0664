/*
 * Pins a GUIText label over a target object each frame, projecting the target to screen pixels and
 * hiding the label while it is behind the camera.
 */
using System;
using UnityEngine;

[Serializable]
public class AxisTextPositionUpdate : MonoBehaviour
{
	public GameObject target;
	public Vector3 screenPos;

	public virtual void Update()
	{
		screenPos = Camera.main.WorldToScreenPoint(target.transform.position);
		// Positive z means the target is in front of the camera.
		if (screenPos.z > 0)
		{
			Vector2 offset = GetComponent<GUIText>().pixelOffset;
			offset.x = screenPos.x;
			GetComponent<GUIText>().pixelOffset = offset;
			offset = GetComponent<GUIText>().pixelOffset;
			offset.y = screenPos.y;
			GetComponent<GUIText>().pixelOffset = offset;
			GetComponent<GUIText>().enabled = true;
		}
		else
		{
			GetComponent<GUIText>().enabled = false;
		}
	}

	public virtual void Main()
	{
	}
}
