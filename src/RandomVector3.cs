/*
 * PlayMaker math action that fills a Vector3 variable with random components when the state is
 * entered. Each axis is drawn from its own Min/Max pair.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    [ActionCategory(ActionCategory.Math)]
    [Tooltip("Sets a Vector3 Variable to a random value between Min/Max.")]
    public class RandomVector3 : FsmStateAction {

        [RequiredField]
        public FsmFloat MinX;
        [RequiredField]
        public FsmFloat MaxX;
        [RequiredField]
        public FsmFloat MinY;
        [RequiredField]
        public FsmFloat MaxY;
        [RequiredField]
        public FsmFloat MinZ;
        [RequiredField]
        public FsmFloat MaxZ;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmVector3 StoreResult;

        /// <summary>
        /// By default each axis gets the range 0 to 1, and the result variable is cleared.
        /// </summary>
        public override void Reset()
        {
            MinX = 0.0f;
            MinY = 0.0f;
            MinZ = 0.0f;
            MaxX = 1.0f;
            MaxY = 1.0f;
            MaxZ = 1.0f;
            StoreResult = null;
        }

        public override void OnEnter()
        {
            // Each axis uses the float overload of UnityEngine.Random.Range, which includes both
            // ends. For example, MinX 2 and MaxX 5 gives an X anywhere from 2 to 5, and the three
            // draws are independent.
            StoreResult.Value = new Vector3(UnityEngine.Random.Range(MinX.Value, MaxX.Value),
                UnityEngine.Random.Range(MinY.Value, MaxY.Value), UnityEngine.Random.Range(MinZ.Value, MaxZ.Value));
            Finish();
        }
    }
}
