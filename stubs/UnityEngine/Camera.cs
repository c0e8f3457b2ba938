// Stand-in for the Unity engine: an orthographic camera looking down the z axis, mapping world and screen points.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

		// The first enabled camera tagged MainCamera, else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in EngineLoop.cameras)
				{
					if (c.destroyed || !c.isActiveAndEnabled)
					{
						continue;
					}
					if (c.CompareTag("MainCamera"))
					{
						return c;
					}
					if (first == null)
					{
						first = c;
					}
				}
				return first;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			float halfHeight = Screen.height / 2f;
			float unitsToPixels = orthographicSize > 0f ? halfHeight / orthographicSize : 0f;
			return new Vector3(
				Screen.width / 2f + (position.x - eye.x) * unitsToPixels,
				halfHeight + (position.y - eye.y) * unitsToPixels,
				position.z - eye.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			float halfHeight = Screen.height / 2f;
			float pixelsToUnits = halfHeight > 0f ? orthographicSize / halfHeight : 0f;
			return new Vector3(
				eye.x + (position.x - Screen.width / 2f) * pixelsToUnits,
				eye.y + (position.y - halfHeight) * pixelsToUnits,
				eye.z + position.z);
		}
	}
}
