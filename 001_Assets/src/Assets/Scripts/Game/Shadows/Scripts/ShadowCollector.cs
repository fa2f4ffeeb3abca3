/*
 * Serialized shadow settings for a scene: an array of LOD entries plus scene bounds. Each LOD
 * holds per-cascade ranges and volume corrections, shadow map and screen shadow shaders, blur
 * passes and cascade skip rules. The type holds data only, and the NonSerialized fields of each
 * LOD are runtime slots that are never saved with the scene.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace Shadows {
	[AddComponentMenu("Game/Shadows/Shadow Collector")]
	public class ShadowCollector : MonoBehaviour {

		/// <summary>
		/// Unity stores enum fields as their integer values, so reordering or inserting members
		/// changes the meaning of saved scenes; here PCF4 is 1 and PCF4Far is 2.
		/// </summary>
		public enum PCFMode {
			Off = 0,
			PCF4,
			PCF4Far
		};

		public enum CascadeSkipMode {
			Regular = 0,
			Fast,
			UltraFast
		};

		/// <summary>
		/// Members count up from One = 0, so Four is 7; the same rule about saved integer values
		/// applies.
		/// </summary>
		public enum ShadowMapsVariant {
			One = 0,
			Two0,
			Two01,
			Two012,
			Three,
			Three01,
			Three12,
			Four
		};

		[Serializable]
		public struct ShadowVolume {
			public float left;
			public float right;
			public float bottom;
			public float top;
			public float near;
			public float far;
		};

		/// <summary>
		/// Three counts and two offsets; LOD keeps one set each for the regular, fast and
		/// ultra-fast skip fields.
		/// </summary>
		[Serializable]
		public struct CascadeSkipParams {

			public int skipCount1;
			public int skipCount2;
			public int skipCount3;

			public int skipOffset2;
			public int skipOffset3;
		};

		[Serializable]
		public struct LOD {

			/// <summary>
			/// Runtime-only fields: Unity skips NonSerialized members, so they start at default
			/// values after load and do not appear in the inspector.
			/// </summary>
			[NonSerialized]
			public int cascadeCount;

			[NonSerialized]
			public Matrix4x4 cameraShadowsRangeProjectionMatrix0;
			[NonSerialized]
			public Matrix4x4 cameraShadowsRangeProjectionMatrix1;
			[NonSerialized]
			public Matrix4x4 cameraShadowsRangeProjectionMatrix2;
			[NonSerialized]
			public Matrix4x4 cameraShadowsRangeProjectionMatrix3;

			[NonSerialized]
			public Vector4 shadowCascadeCenters;

			[NonSerialized]
			public Vector4 shadowCascadeSqHalfSizes;

		
			[SerializeField]
			public float fastCameraRotationSpeed;
		
			[SerializeField]
			public float ultraFastCameraRotationSpeed;

			[SerializeField]
			public CascadeSkipParams cascadeRegularSkipParams;

			[SerializeField]
			public CascadeSkipParams cascadeFastSkipParams;

			[SerializeField]
			public CascadeSkipParams cascadeUltraFastSkipParams;

			[SerializeField]
			public float shadowRange0;

			[SerializeField]
			public float shadowRange1;

			[SerializeField]
			public float shadowRange2;

			[SerializeField]
			public float shadowRange3;

			/// <summary>
			/// One correction per cascade, indexed 0 to 3 like the shadow ranges and projection
			/// matrices.
			/// </summary>
			[SerializeField]
			public ShadowVolume shadowVolumeCorrection0;

			[SerializeField]
			public ShadowVolume shadowVolumeCorrection1;

			[SerializeField]
			public ShadowVolume shadowVolumeCorrection2;

			[SerializeField]
			public ShadowVolume shadowVolumeCorrection3;

			[NonSerialized]
			public float maxShadowRange;

			[SerializeField]
			public int shadowMapCascadeWidth;

			[SerializeField]
			public int shadowMapCascadeHeight;

			[SerializeField]
			public Shader shadowMapShader;

			[SerializeField]
			public string shadowMapShaderReplacementTag;

			[SerializeField]
			public float shadowBias;

			[SerializeField]
			public LayerMask shadowCastersLayerMask;

			[SerializeField]
			public LayerMask shadowRecieversLayerMask;

			[SerializeField]
			public Shader screenShadowShader;

			[SerializeField]
			public string screenShadowShaderReplacementTag;

			[SerializeField]
			public int screenShadowHorizDownScale;

			[SerializeField]
			public int screenShadowVertDownScale;

			[SerializeField]
			public Shader screenShadowBlurShader;

			[SerializeField]
			public int screenShadowBlurPassIndex0;

			[SerializeField]
			public int screenShadowBlurHorizDownScale0;

			[SerializeField]
			public int screenShadowBlurVertDownScale0;

			[SerializeField]
			public Vector4 screenShadowBlurParams0;

			[SerializeField]
			public int screenShadowBlurPassIndex1;

			[SerializeField]
			public int screenShadowBlurHorizDownScale1;

			[SerializeField]
			public int screenShadowBlurVertDownScale1;

			[SerializeField]
			public Vector4 screenShadowBlurParams1;

			[SerializeField]
			public PCFMode pcfMode;

			[SerializeField]
			public int minQualityLevel;
			[SerializeField]
			public int qualityLevel;

			[SerializeField]
			public Color shadowColor;

			[NonSerialized]
			public ShadowMapsVariant shadowMapsVariant;
		};

		/// <summary>
		/// Edited in the inspector; each element is a complete, independent set of settings.
		/// </summary>
		[SerializeField]
		public LOD[] _lods;

		/// <summary>
		/// The minimum and maximum corners of the scene's bounding box, stored as two points.
		/// </summary>
		[SerializeField]
		public Vector3 _sceneBoundsMin;

		[SerializeField]
		public Vector3 _sceneBoundsMax;
	}
}
