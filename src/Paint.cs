/*
 * Paints randomly speckled discs into a 256 by 256 texture along this object's path. A world
 * coordinate maps to a texel as (v + 90) / 0.7, so x = -90 gives column 0 and x = 0 gives about
 * 128.6, which rounds to 129.
 */
using UnityEngine;
using System;

public class Paint : MonoBehaviour {

	public int radius;
	public float step;
	public Color paintColor;
	public Texture2D targetTexture;

	/// <summary>
	/// Percent chance, 0 to 100, that each texel in a disc gets painted; 60 leaves about four in
	/// ten untouched.
	/// </summary>
	public int spread = 60;

	private Vector2 prevPos;

	private System.Random random;

	// Use this for initialization
	void Start () {
		random = new System.Random ();

		Circle ((int)Mathf.Ceil((this.transform.position.x + 90) / 0.7f), 
		        (int)Mathf.Ceil((this.transform.position.y + 90) / 0.7f), radius, paintColor);



	}
	
	// Update is called once per frame
	void Update () {

		// Paints again only after the object has moved more than step from the last painted spot;
		// prevPos starts at the origin.
		if (step < Mathf.Abs((transform.position - new Vector3(prevPos.x, prevPos.y, 0)).magnitude))
		{
			Circle ((int)Mathf.Round((this.transform.position.x + 90) / 0.7f), 
			        (int)Mathf.Round((this.transform.position.y + 90) / 0.7f), radius, paintColor);

			prevPos = transform.position; 
		}

	}

	/// <summary>
	/// For each column offset x from 0 to r, walks rows up to ceil(sqrt(r² − x²)) and tries the
	/// four mirrored points, so r = 3 and x = 1 reach rows 0 to 3. The whole texture is read,
	/// changed and uploaded again on each call.
	/// </summary>
	public void Circle(int cx, int cy, int r, Color col)
	{
		Color32[] pixels = targetTexture.GetPixels32();
		for (int x = 0; x <= r; x++) { 
			for (int y = 0; y <= Mathf.Ceil(Mathf.Sqrt(r * r - x * x)); y++) {
				int xp = cx + x;
				int xn = cx - x;
				int yp = cy + y;
				int yn = cy - y;
				System.Random rand = random ?? new System.Random();
				if (rand.Next(100) < spread && OnTexture(xp, yp))
					pixels [yp * 256 + xp] = col;
				if (rand.Next(100) < spread && OnTexture(xn, yp))
					pixels [yp * 256 + xn] = col;
				if (rand.Next(100) < spread && OnTexture(xp, yn))
					pixels [yn * 256 + xp] = col;
				if (rand.Next(100) < spread && OnTexture(xn, yn))
					pixels [yn * 256 + xn] = col;
			}
		} // for x

		targetTexture.SetPixels32(pixels);
		targetTexture.Apply();
	}

	// The texture is 256 by 256; paint that falls past its border is dropped.
	bool OnTexture(int x, int y)
	{
		return x >= 0 && x < 256 && y >= 0 && y < 256;
	}
}
