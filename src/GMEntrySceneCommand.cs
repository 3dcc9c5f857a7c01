/*
 * Empty MonoBehaviour listed under the Inverse/GamePlay component menu path.
 */
using UnityEngine;
using GalriVo.Inverse.Utility;

namespace GalriVo.Inverse {
	[AddComponentMenu("Inverse/GamePlay/GMEntrySceneCommand")]
	public class GMEntrySceneCommand : MonoBehaviour
    {

    }
}
