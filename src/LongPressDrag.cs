/*
 * Declares an empty subclass of CustomPointerEvent with no members of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
    public class LongPressDrag : CustomPointerEvent
    {
    }
}
