/*
 * Holds the CharacterComponent assigned as Caster, which is null until set.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class PreMarkedSectorComponent : MonoBehaviour
    {
        public CharacterComponent Caster = null;
    }
}
