/*
 * Sets up an effect prefab for pooling according to EffectTypeObject. On Awake, which also runs in
 * edit mode through ExecuteInEditMode, ApplyComponents strips every SortingLayerComponent and
 * RecyclableObjectComponent from the object and its children. It then adds a SortingLayerComponent
 * with LayerName and, only in play mode with IsRecyclable set, the matching
 * RecyclableObjectComponent subclass. Because of that play-mode check, recycle components exist
 * only at run time and are never saved into the asset. ObjectSpawnPool later finds those
 * components to enable, initialize and recycle the object.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [ExecuteInEditMode]
    [AddComponentMenu("Inverse/SeedEffectComponent")]
    public class SeedEffectComponent : MonoBehaviour
    {
        /// <summary>
        /// EFFECT_TYPE_NONE matches no case in the switch, so such an object is only stripped and
        /// gets no components.
        /// </summary>
        public enum EffectType
        {
            EFFECT_TYPE_NONE = 0,
            EFFECT_TYPE_PARTICLE,
            EFFECT_TYPE_BEZIERPATH,
            EFFECT_TYPE_SPINE,
            EFFECT_TYPE_ANIMATOR,
            EFFECT_TYPE_DAMAGETEXT,
            EFFECT_TYPE_DURATION
        }

        /// <summary>
        /// Used only as LayerName's field initializer. Serialized LayerName values override it.
        /// </summary>
        public static string DefaultLayerName = "Top";

        public bool IsRecyclable = true;
        public EffectType EffectTypeObject;  // 特效物件的類型

        public bool IsInSortingLayer = true; // 特效物件是否需加入在 SortingLayer 
        public string LayerName = DefaultLayerName;  // 預設特效物件需加入的 SortingLayer 
        
        /// <summary>
        /// Only the exact value "DamageTextEffect" adds RecyclableDamageTextComponent. Any other
        /// value leaves a damage-text object without a recycle component.
        /// </summary>
        public string CustomRecyclableObject; // 自訂的特效物件，需要做回收的方法, 其中若是DamageText  傷害數字特效物件
        public bool IsProvideColorModifier;
        public Color ColorValue = Color.white;

        /// <summary>
        /// Read only for EFFECT_TYPE_DURATION. At zero or less the added RecyclableObjectComponent
        /// runs its empty OnInitialize and sets no timer.
        /// </summary>
        public float Duration; // 用於設定特效物存在的時間，若到時間後自動回收

        private GameObject m_CachedGameObject;
        GameObject CachedGameObject
        {
            get
            {
                if( null == m_CachedGameObject )
                {
                    m_CachedGameObject = gameObject;
                }

                return m_CachedGameObject;
            }
        }

        /// <summary>
        /// Awake runs when the prefab is instantiated, before the pool looks up
        /// RecyclableObjectComponent, so the added component is already in place for SpawnObject.
        /// </summary>
        void Awake()
        {
            ApplyComponents();
        }


        /// <summary>
        ///  套用相對應的特效元件至目前的 GameObject
        /// </summary>
        public void ApplyComponents()
        {
            ClearRedundantComponents();

            switch (EffectTypeObject)
            {
                case EffectType.EFFECT_TYPE_PARTICLE:
                    {
                        ApplyParticleComponents();
                    }
                    break;
                case EffectType.EFFECT_TYPE_BEZIERPATH:
                    {
                        ApplyBezierPathComponents();
                    }
                    break;
                case EffectType.EFFECT_TYPE_SPINE:
                    {
                        ApplySpineComponents();
                    }
                    break;
                case EffectType.EFFECT_TYPE_ANIMATOR:
                    {
                        ApplyAnimatorComponents();
                    }
                    break;
                case EffectType.EFFECT_TYPE_DAMAGETEXT:
                    {
                        ApplyDamageTextComponents();
                    }
                    break;
                case EffectType.EFFECT_TYPE_DURATION:
                    {
                        ApplyDurationComponents();
                    }
                    break;
            }
        }

        /// <summary>
        /// Removes only the recycle components, leaving sorting-layer components in place.
        /// </summary>
        public void ClearRecyclableComponents()
        {
            DestoryComponentList(CachedGameObject.GetComponents<RecyclableObjectComponent>());
            DestoryComponentList(CachedGameObject.GetComponentsInChildren<RecyclableObjectComponent>());
        }

        /// <summary>
        ///  清除過多或不需要的特效元件
        /// </summary>
        protected void ClearRedundantComponents()
        {
            // Each array is fetched after the previous one has been destroyed, so the children
            // query no longer returns this object's own components.
            DestoryComponentList(CachedGameObject.GetComponents<SortingLayerComponent>());
            DestoryComponentList(CachedGameObject.GetComponentsInChildren<SortingLayerComponent>());

            DestoryComponentList(CachedGameObject.GetComponents<RecyclableObjectComponent>());
            DestoryComponentList(CachedGameObject.GetComponentsInChildren<RecyclableObjectComponent>());
        }

        protected void DestoryComponentList(Component[] componentList)
        {
            if( null != componentList )
            {
                foreach (var component in componentList)
                {
                    // In play mode the component goes at once too, so the GetComponent checks
                    // that follow add a fresh one in its place.
                    if (Application.isPlaying)
                    {
                        DestroyImmediate(component);
                    }
                    else
                    {
                        // Outside play mode allowDestroyingAssets is true, so the removal also
                        // works on a prefab asset.
                        DestroyImmediate(component, true);
                    }
                }
            }
        }
        
        protected void ApplyParticleComponents()
        {
            // The recycle component is added at run time only. The sorting-layer part is applied
            // in both modes.
            if (Application.isPlaying && IsRecyclable)
            {
                if (null == CachedGameObject.GetComponent<RecyclableParticleComponent>())
                {
                    CachedGameObject.AddComponent<RecyclableParticleComponent>();
                }
            }

            ApplyBasicParticleComponents();
        }

        protected void ApplyBezierPathComponents()
        {
            if (Application.isPlaying && IsRecyclable)
            {
                if (null == CachedGameObject.GetComponent<RecyclableBezierPathComponent>())
                {
                    CachedGameObject.AddComponent<RecyclableBezierPathComponent>();
                }
            }

            ApplyBasicParticleComponents();
        }

        protected void ApplyBasicParticleComponents()
        {
            ApplyGeneralComponents();
        }

        protected void ApplySpineComponents()
        {
            ApplyGeneralComponents();
            if (Application.isPlaying && IsRecyclable)
            {
                if (null == CachedGameObject.GetComponent<RecyclableSpineComponent>())
                {
                    CachedGameObject.AddComponent<RecyclableSpineComponent>();
                }
            }
        }

        protected void ApplyAnimatorComponents()
        {
            ApplyGeneralComponents();
            if (Application.isPlaying && IsRecyclable)
            {
                if (null == CachedGameObject.GetComponent<RecyclableAnimatorComponent>())
                {
                    CachedGameObject.AddComponent<RecyclableAnimatorComponent>();
                }
            }
        }

        protected void ApplyDamageTextComponents()
        {
            ApplyGeneralComponents();
            if (Application.isPlaying && IsRecyclable)
            {
                if (CustomRecyclableObject == "DamageTextEffect")
                {
                    if (null == CachedGameObject.GetComponent<RecyclableDamageTextComponent>())
                    {
                        CachedGameObject.AddComponent<RecyclableDamageTextComponent>();
                    }
                }
            }
        }

        protected void ApplyDurationComponents()
        {
            ApplyGeneralComponents();
            if (Application.isPlaying && IsRecyclable)
            {
                // The check also matches subclasses, but ClearRedundantComponents has just removed
                // them all, so a fresh timed component is added here.
                if (null == CachedGameObject.GetComponent<RecyclableObjectComponent>())
                {
                    RecyclableObjectComponent objComponent = CachedGameObject.AddComponent<RecyclableObjectComponent>();
                    if (null != objComponent)
                    {
                        // Duration is copied once at setup, so later changes to Duration do not
                        // reach the added component.
                        objComponent.RecycleAfterGivenTime = Duration;
                    }
                }
            }
        }

        protected void ApplyGeneralComponents()
        {
            if (IsInSortingLayer && !string.IsNullOrEmpty(LayerName))
            {
                // Added without checking for an existing one. ApplyComponents relies on
                // ClearRedundantComponents to remove earlier copies first.
                SortingLayerComponent sortingLayerComponent = CachedGameObject.AddComponent<SortingLayerComponent>();
                if (null != sortingLayerComponent)
                {
                    sortingLayerComponent.LayerName = LayerName;
                }
            }
        }
    }
}
