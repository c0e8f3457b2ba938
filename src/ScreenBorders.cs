/*
 * Builds the four screen edges as line segments in pixel coordinates, inset by a margin, and tests
 * a segment against one of them. GetIntersection picks the edge for the BorderType and passes it
 * with the line to Intersects, which solves both segments' parametric forms and reports whether
 * they cross.
 */
using UnityEngine;

public class ScreenBorders
{
	public static int kBorderTypeCounts = 4;

	public Vector2 topBorderStart;
	public Vector2 topBorderEnd;

	public Vector2 bottomBorderStart;
	public Vector2 bottomBorderEnd;

	public Vector2 leftBorderStart;
	public Vector2 leftBorderEnd;

	public Vector2 rightBorderStart;
	public Vector2 rightBorderEnd;

	public ScreenBorders(float indent)
	{
		BuildBorders (indent);
	}

	public void BuildBorders(float indent)
	{						
		// Edges are inset by indent pixels: on a 1920x1080 screen with indent 10, the top edge
		// runs from (10, 1070) to (1910, 1070). Screen size is read only when this method runs.
		topBorderStart = new Vector2 (indent, Screen.height - indent);
		topBorderEnd = new Vector2 (Screen.width - indent, Screen.height - indent);

		bottomBorderStart = new Vector2 (indent, indent);
		bottomBorderEnd = new Vector2 (Screen.width - indent, indent);

		leftBorderStart = new Vector2 (indent, indent);
		leftBorderEnd = new Vector2 (indent, Screen.height - indent);

		rightBorderStart = new Vector2 (Screen.width - indent, indent);
		rightBorderEnd = new Vector2 (Screen.width - indent, Screen.height - indent);
	}

	public Vector2 GetIntersection(BorderType type, Vector2 lineStart, Vector2 lineEnd, out bool intersects)
	{
		intersects = false;

		switch (type) {

		case BorderType.Bottom: 
			return Intersects(lineStart, lineEnd, bottomBorderStart, bottomBorderEnd, out intersects);

		case BorderType.Left: 
			return Intersects(lineStart, lineEnd, leftBorderStart, leftBorderEnd, out intersects);

		case BorderType.Right: 
			return Intersects(lineStart, lineEnd, rightBorderStart, rightBorderEnd, out intersects);

		case BorderType.Top: 
			return Intersects(lineStart, lineEnd, topBorderStart, topBorderEnd, out intersects);
		}

		// A type not matched above returns zero with intersects false.
		return Vector2.zero;
	}

	public static Vector2 Intersects(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, out bool intersects) { 

		Vector2 p_r = a2 - a1;
		Vector2 q_s = b2 - b1;

		// 2D cross product of the two directions; zero means parallel or collinear, and collinear
		// overlaps are reported as no intersection.
		float denominator = p_r.x * q_s.y - p_r.y * q_s.x;

		if (denominator == 0){
			// lines are collinear or parallel
			intersects = false;
			return Vector2.zero;
		}

		Vector2 c_p = b1-a1;
		// u is the position along a1 to a2 and t the position along b1 to b2, and both must be
		// within [0, 1] for a crossing. For example, a from (0,0) to (2,0) and b from (1,-1) to
		// (1,1) give u = t = 0.5 and the point (1, 0).
		float u = (c_p.x*q_s.y-c_p.y*q_s.x)/denominator;

		if (u<0 || u>1){
			// lines don't intersect
			intersects = false;
			return Vector2.zero;
		}

		// now catch the t parameter
		float t = (c_p.x*p_r.y-c_p.y*p_r.x)/denominator;

		if (t<0 || t>1) {
			// the lines are out of range
			intersects = false;
			return Vector2.zero;
		}

		intersects = true;
		return a1 + u * (p_r);		
	}
}
