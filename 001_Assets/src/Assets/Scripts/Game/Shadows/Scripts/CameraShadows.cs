/*
 * Ties a shadow controller to the camera on this object: the controller is created on start or
 * re-enable, rendered each frame, and torn down on disable or destroy.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Shadows {
	public class CameraShadows : MonoBehaviour {
		public ShadowCollector defaultShadowCollector;

		ShadowController _shadowController;
		Camera _camera;

		bool _isStarted;

		private void Start() {
			_isStarted = true;
			Activate();
		}

		/// <summary>
		/// Unity calls OnEnable before Start on the first enable; waiting until Start has run
		/// prevents two controllers from being created.
		/// </summary>
		private void OnEnable() {
			if (_isStarted) {
				Activate();
			}
		}

		private void Update() {
            if (_shadowController != null)
                _shadowController.Render();
        }

        private void OnDisable() {
			Deactivate();
		}

		private void OnDestroy() {
			Deactivate();
		}

		private void Activate() {
			if (defaultShadowCollector != null) {
				_camera = GetComponent<Camera>();
				if (_camera != null) {
					_shadowController = new ShadowController(defaultShadowCollector);
					_shadowController.SetViewCamera(_camera, defaultShadowCollector.GetComponent<Light>());
				}
			}
		}

		/// <summary>
		/// Can run for both OnDisable and OnDestroy, because the controller is set to null after
		/// the first teardown.
		/// </summary>
		private void Deactivate() {
			if (_shadowController != null) {
				_shadowController.ClearViewCamera(_camera);
				_shadowController.Destroy();
				_shadowController = null;
			}
			
			_camera = null;
		}
	}
}
