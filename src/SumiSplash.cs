/*
 * Holds the type, color, position, degree, length and radius of one splash, all public and all set
 * once by the constructor.
 */
using UnityEngine;

//スーミー表現（この線の色はこの種類）に適したコンストラクタ
public class SumiSplash
{	
	public int type;
	public Color color;
	public Vector2 position;
	public float degree;
	public float length;
	public float radius;
	
	public SumiSplash(int type, Color color, Vector2 position, float degree, float length, float radius) {
		this.type = type;
		this.color = color;
		this.position = position;
		this.degree = degree;
		this.length = length;
		this.radius = radius;
	}
}
