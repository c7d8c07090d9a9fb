// Stand-in for the game engine (Unity): perspective cameras. Draws nothing; maps between the screen and the world.
namespace UnityEngine {

	public class Camera : Behaviour {
		/// <summary>Vertical, in degrees.</summary>
		public float fieldOfView = 60;
		public int cullingMask = -1;
		const float nearClipPlane = 0.3f;

		/// <summary>The enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects) {
					if (go.destroyed || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		float TanHalf { get { return (float)System.Math.Tan(fieldOfView * 0.5 * System.Math.PI / 180); } }
		static float Aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Screen pixels (origin bottom-left) to a ray from the near plane through that point.</summary>
		public Ray ScreenPointToRay(Vector3 position) {
			float x = (position.x / Screen.width * 2 - 1) * TanHalf * Aspect, y = (position.y / Screen.height * 2 - 1) * TanHalf;
			Vector3 dir = transform.rotation * new Vector3(x, y, 1);
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}

		/// <summary>World to screen pixels; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float x = v.x / (v.z * TanHalf * Aspect), y = v.y / (v.z * TanHalf);
			return new Vector3((x + 1) / 2 * Screen.width, (y + 1) / 2 * Screen.height, v.z);
		}
	}
}
