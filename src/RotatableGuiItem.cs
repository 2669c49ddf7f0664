/*
 * Draws a texture centred on pos and rotated bank degrees about its centre, recomputing the rect
 * each GUI pass.
 */
using System;
using UnityEngine;

[Serializable]
public class RotatableGuiItem : MonoBehaviour
{
	public Texture2D bankindicator;

	public float bank;

	public Vector2 banksize = new Vector2(128f, 128f);

	public Vector2 pivot;

	public Vector2 pos = Vector2.zero;
	private Rect bankrect;

	private Matrix4x4 matrixBackup;

	public virtual void Start()
	{
		UpdateSettings();
	}

	public virtual void UpdateSettings()
	{
		// pos counts y from the screen bottom, so it is flipped into GUI coordinates, which grow
		// downward.
		bankrect = new Rect(pos.x - banksize.x * 0.5f, Screen.height - pos.y - banksize.y * 0.5f, banksize.x, banksize.y);
		pivot = new Vector2(bankrect.xMin + bankrect.width * 0.5f, bankrect.yMin + bankrect.height * 0.5f);
	}

	public virtual void OnGUI()
	{
		UpdateSettings();
		if (Application.isEditor)
		{
			UpdateSettings();
		}
		matrixBackup = GUI.matrix;
		GUIUtility.RotateAroundPivot(bank, pivot);
		GUI.DrawTexture(bankrect, bankindicator);
		// Restoring the matrix keeps later GUI drawing unrotated.
		GUI.matrix = matrixBackup;
	}

	public virtual void Main()
	{
	}
}
