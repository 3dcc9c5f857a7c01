/*
 * Turns a JSON description of several paths of points into lists of world positions. Each Point is
 * resolved against a reference GameObject. Relative points are offset from its attack point,
 * rotation-relative points have their offset turned by a rotation first, and other points are used
 * as given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace GalriVo.Inverse {
	[Serializable]
	public class Point {
		public enum PointType {
			Absolute = 1,
			Relative = 2,
			RelativeRotation = 3,
		}

		public PointType type;
		public float x;
		public float y;

		/// <summary>
		/// Any type other than Relative or RelativeRotation falls through to the plain (x, y, 0)
		/// position. Example: Relative with an attack point of (2, 3, 5) and x=1, y=-1 gives (3, 2,
		/// 0).
		/// </summary>
		public Vector3 GetPosition(GameObject referenceObj) {
			Vector3 referencePoint = BattleEffectManager.GetAttackPoint(referenceObj);
			if (type == PointType.Relative) {
				Vector3 point = referencePoint;
				point.x = point.x + x;
				point.y = point.y + y;
				point.z = 0;
				return point;
			}
			else if (type == PointType.RelativeRotation) {
				// The hero cell's rotation is used when the hero has one, and the object's own
				// rotation otherwise; unlike Relative, the result keeps the attack point's z.
				UnityEngine.Quaternion rotation = Quaternion.identity;
				HeroComponent hero = referenceObj.GetComponent<HeroComponent>();
				if (hero != null && hero.HandleHeroCellRotateComponentObject != null) {
					rotation = hero.HandleHeroCellRotateComponentObject.HeroCellQuaternion;
				}
				else {
					rotation = referenceObj.transform.rotation;
				}
				UnityEngine.Vector3 offset = new UnityEngine.Vector3(this.x, this.y, 0);
				UnityEngine.Vector3 vGODir = rotation * offset;
				vGODir += referencePoint;
				return vGODir;
			}
				return new Vector3(x, y, 0);
		}
	}

	public class PathList {
		public List<List<Vector3>> Paths;

		/// <summary>
		/// Expects JSON shaped like [[{type, x, y}, ...], ...]. Any failure while parsing or
		/// resolving logs an error and leaves Paths null.
		/// </summary>
		public PathList(string pathString, GameObject referenceObject) {
			try {
				List<List<Point>> pathListFromText = JsonConvert.DeserializeObject<List<List<Point>>>(pathString);
				Paths = new List<List<Vector3>>();

				for (int i = 0; i < pathListFromText.Count; ++i) {
					Paths.Add(new List<Vector3>());
					for (int j = 0; j < pathListFromText[i].Count; ++j) {
						Paths[i].Add(pathListFromText[i][j].GetPosition(referenceObject));
					}
				}
			}
			catch (System.Exception e) {
				Debug.LogError("PathList: Wrong Format!!" + e);
				Paths = null;
			}

		}
		public PathList(List<List<Vector3>> paths) {
			Paths = new List<List<Vector3>>();

			for (int i = 0; i < paths.Count; ++i) {
				Paths.Add(new List<Vector3>());
				for (int j = 0; j < paths[i].Count; ++j) {
					Paths[i].Add(paths[i][j]);
				}
			}
		}
	}
}
