using UnityEngine;

namespace Shadows {
	// Renders the collector's shadow maps for a camera, lit by the collector's light. This build has no
	// renderer (the Unity stand-in draws nothing): it keeps the camera and the light, and Render draws nothing.
	public class ShadowController {
		ShadowCollector _collector;
		Camera _camera;
		Light _light;

		public ShadowController(ShadowCollector collector) {
			_collector = collector;
		}

		public void SetViewCamera(Camera camera, Light light) {
			_camera = camera;
			_light = light;
		}

		public void ClearViewCamera(Camera camera) {
			if (_camera == camera) {
				_camera = null;
			}
		}

		public void Render() {
		}

		public void Destroy() {
			_camera = null;
			_light = null;
		}
	}
}
