/*
 * PlayMaker action that returns a spawned GameObject to ObjectSpawnPoolManager. If the pool does
 * not take it, the object is destroyed instead.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
    [ActionCategoryAttribute("GamePlay")]
    [Tooltip("Recycle spawned object")]
    public class RecycleSpawnedObject : FsmStateAction
    {
        [Tooltip("Spawned object to be recycled")]
        public FsmOwnerDefault RecycleObject;

        public override void Reset()
        {
        }

        public override void OnEnter()
        {
            if (RecycleObject != null)
            {
                // GetOwnerDefaultTarget resolves the field to either the FSM's owner or the
                // GameObject picked in the field.
                GameObject tObject = Fsm.GetOwnerDefaultTarget(RecycleObject);
                if (tObject == null)
                {
                    return;
                }

                // When RecycleObject returns false, the code falls back to GameObject.Destroy on
                // the same object.
                if (!ObjectSpawnPoolManager.Instance.RecycleObject(tObject))
                {
                    GameObject.Destroy(tObject);
                }
            }
            Finish();
        }
    }
}
