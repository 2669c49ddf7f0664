/*
 * A component with no behaviour: its only method has an empty body.
 */
using System;

[Serializable]
public class Speedometer : UnityEngine.MonoBehaviour
{
	public virtual void Main()
	{
	}
}
