// Stand-in for the Vectrosity line library, which can't be had here: a line keeps its points and
// draw transform; it draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	public enum LineType
	{
		Continuous,
		Discrete
	}

	public enum Joins
	{
		None,
		Weld
	}

	public class VectorLine
	{
		public List<Vector3> points3;
		public Transform drawTransform;

		public static Canvas canvas { get; private set; }

		public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType, Joins joins = Joins.None)
		{
			points3 = new List<Vector3>(points);
		}

		public static void SetCanvasCamera(Camera cam)
		{
			canvas = new GameObject("VectorCanvas").AddComponent<Canvas>();
		}

		public void Draw()
		{
		}
	}
}
