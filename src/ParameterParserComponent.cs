/*
 * Reads typed values from a string array of configuration parameters, either the component's own
 * Parameters or an array passed to the static overloads. Each indexed getter first checks that the
 * index is in range and the entry is non-empty, then parses with the invariant culture. A bad
 * index or a failed parse gives a fixed default: false, -1, 0, an empty string or null. Complete
 * runs OnCompeleteHandler, if one is set.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using System.Globalization;

namespace GalriVo.Inverse {
	/*所有配置表使用的通用参数类*/
	[AddComponentMenu("Inverse/GamePlay/Skill/ParameterParserComponent")]
	public class ParameterParserComponent : MonoBehaviour {
		public string[] Parameters;

		public System.Action OnCompeleteHandler;

		/// <summary>
		/// A null array, a negative or past-the-end index, and a null or empty entry all count as
		/// missing, so callers get the getter's default.
		/// </summary>
		private bool IsIndexValid(int index) {
			return Parameters != null &&
				   index >= 0 &&
				   index < Parameters.Length &&
				   !string.IsNullOrEmpty(Parameters[index]);
		}

		/*显示成员*/

		public bool GetBool(int index) {
			bool val = false;
			if (IsIndexValid(index)) {
				return ParameterParserComponent.GetBool(this.Parameters[index]);
			}

			return val;
		}

		public int GetInt(int index) {
			if (IsIndexValid(index)) {
				return ParameterParserComponent.GetInt(this.Parameters[index]);
			}

			return -1;
		}

		public string GetString(int index) {
			if (IsIndexValid(index)) {
				return this.Parameters[index];
			}

			return string.Empty;
		}

		public float GetFloat(int index) {
			if (IsIndexValid(index)) {
				return ParameterParserComponent.GetFloat(this.Parameters[index]);
			}

			return 0f;
		}

		/// <summary>
		/// A missing entry logs an error and returns null; otherwise the entry is read as an index
		/// into the current monster team.
		/// </summary>
		public MonsterComponent GetMonsterByIndex(int index) {
			if (IsIndexValid(index)) {
				return ParameterParserComponent.GetMonsterByIndex(this.Parameters[index]);
			} else {
				Debug.LogError("GetMonsterByIndex Error!");
			}

			return null;
		}

		public void Complete() {
			if (OnCompeleteHandler != null) {
				OnCompeleteHandler();
			}
		}

		/*静态方法*/

		private static bool IsIndexValid(string[] parameters, int index) {
			return parameters != null &&
				   index >= 0 &&
				   index < parameters.Length &&
				   !string.IsNullOrEmpty(parameters[index]);
		}

		/// <summary>
		/// bool.TryParse accepts "true" or "false" in any letter case. Anything else leaves val
		/// false, so both branches return false on a failure.
		/// </summary>
		public static bool GetBool(string param) {
			bool val = false;
			if (bool.TryParse(param, out val)) {
				return val;
			} else {
				return val;
			}
		}

		public static bool GetBool(string[] parameters, int index) {
			if (IsIndexValid(parameters, index)) {
				return ParameterParserComponent.GetBool(parameters[index]);
			}

			return false;
		}

		/// <summary>
		/// The text is parsed as a float first, so decimal or thousands-separated text is accepted,
		/// and then floored. "2.7" gives 2, "-1.5" gives -2 and "1,000" gives 1000; unparseable
		/// text gives -1.
		/// </summary>
		public static int GetInt(string param) {
			float val = 0;
			if (float.TryParse(param, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out val)) {
				return Mathf.FloorToInt(val);
			}

			return -1;
		}

		public static int GetInt(string[] parameters, int index) {
			if (IsIndexValid(parameters, index)) {
				return ParameterParserComponent.GetInt(parameters[index]);
			}

			return -1;
		}

		public static string GetString(string[] parameters, int index) {
			if (IsIndexValid(parameters, index)) {
				return parameters[index];
			} else {
				return string.Empty;
			}
		}

		/// <summary>
		/// TryParse sets val to 0 on failure, so unparseable text returns 0f.
		/// </summary>
		public static float GetFloat(string param) {
			float val = 0f;
			if (float.TryParse(param, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out val)) {
				return val;
			}

			return val;
		}

		public static float GetFloat(string[] parameters, int index) {
			if (IsIndexValid(parameters, index)) {
				return ParameterParserComponent.GetFloat(parameters[index]);
			}

			return 0;
		}

		/// <summary>
		/// Expects a JSON number array such as "[1, 2.5]". Any deserialization exception is logged
		/// and null is returned.
		/// </summary>
		public static float[] GetFloatArray(string param) {

			float[] result = null;
			try {
				result = JsonConvert.DeserializeObject<float[]>(param);
			}
			catch (Exception e) {
				Debug.LogError("Exception(GetFloatArray): " + e);
			}
			return result;
		}

		public static float[] GetFloatArray(string[] parameters, int index) {
			if (IsIndexValid(parameters, index)) {
				return ParameterParserComponent.GetFloatArray(parameters[index]);
			}
			return null;
		}

		/// <summary>
		/// The parsed index goes straight to MonsterTeamComponent.Current, so a current team must
		/// exist; a failed parse passes -1.
		/// </summary>
		public static MonsterComponent GetMonsterByIndex(string param) {
			int index = ParameterParserComponent.GetInt(param);
			return MonsterTeamComponent.Current.GetMonsterByIndex(index);
		}

		public MonsterComponent GetMonsterByIndex(string[] parameters, int index) {
			if (IsIndexValid(parameters, index)) {
				return ParameterParserComponent.GetMonsterByIndex(parameters[index]);
			} else {
				Debug.LogError("GetMonsterByIndex Error!");
			}

			return null;
		}
	}
}
