// Stands in for Unity's Camera: an orthographic view looking down +z, sized by orthographicSize and Screen.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public float aspect => (float)Screen.width / Screen.height;

		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
					foreach (Camera cam in go.GetComponents<Camera>())
						if (cam.enabled) return cam;
				return null;
			}
		}

		// Screen pixels (0,0 bottom left); z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(eye.x + (position.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
				eye.y + (position.y / Screen.height * 2f - 1f) * orthographicSize, eye.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(((position.x - eye.x) / (orthographicSize * aspect) + 1f) * 0.5f * Screen.width,
				((position.y - eye.y) / orthographicSize + 1f) * 0.5f * Screen.height, position.z - eye.z);
		}
	}
}
