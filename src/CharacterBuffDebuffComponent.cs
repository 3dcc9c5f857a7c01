/*
 * A buff or debuff that lives on a character and owns timed stat properties. Each unpaused frame
 * it advances property timers, triggers the skill's basic skills while the start condition holds,
 * removes itself once the end condition holds, withdraws those skills when a state-type start
 * condition stops holding, and drops expired properties. Properties are kept as controllers in a
 * list plus a per-type map to the newest controller of each type. After any change the character's
 * ApplyBuffDebuffDataFields is called, and losing an AddMaxHPProperty also calls UpdateMaxHP(0).
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class CharacterBuffDebuffComponent : BuffDebuffComponent
    {
        /// <summary>
        /// Ties one property to its lifetime and effect. A Duration at or below 0.001 never
        /// expires; otherwise Timer counts up to it. DeInit destroys only the effect object.
        /// </summary>
        protected class PropertyController
        {
            public PropertyInfo PropertyInfoObject;
            public float Duration;
            public float Timer;
            public GameObject EffectObject;

            public PropertyController(PropertyInfo info, float duration, GameObject effectObject)
            {
                PropertyInfoObject = info;
                Duration = duration;
                Timer = 0;
                EffectObject = effectObject;
            }

            public void DeInit()
            {
                if (EffectObject != null)
                {
                    Destroy(EffectObject);
                }
            }
        }

        /// <summary>
        /// Set once by OnRemoved; after that, further OnRemoved calls return early and
        /// ApplyProperty stops applying the list.
        /// </summary>
        protected bool m_IsGoingToBeRemoved;
        /// <summary>
        /// True from a start-condition trigger until a state-type start condition reports that it
        /// no longer holds.
        /// </summary>
        protected bool m_IsInCondition;
        protected List<PropertyController> m_PropertyControllerList;
        /// <summary>
        /// The newest controller for each property type; a replaced controller can stay in the list
        /// after losing its entry here.
        /// </summary>
        protected Dictionary<Type, PropertyController> m_PropertyMap;

        private void Start()
        {
            if (m_StartCondition != null)
            {
                m_StartCondition.SetTarget(gameObject.GetComponent<CharacterComponent>());
            }
        }

        protected override void Update()
        {
            base.Update();

            // Frames that are paused, gem-cooldown-paused or uninitialized freeze the timers and
            // skip every check below; base.Update has already run by this point.
            if (GamePlaySettings.Instance.IsGamePaused ||
                GamePlaySettings.Instance.IsGemCDPaused ||
                m_CustomSkillComponent == null)
            {
                return;
            }

            CharacterComponent targetCharacter = GetComponent<CharacterComponent>();
            if (targetCharacter == null)
            {
                return;
            }

            int i = 0;
            if (m_PropertyControllerList != null)
            {
                for (i = 0; i < m_PropertyControllerList.Count; i++)
                {
                    if (m_PropertyControllerList[i].Duration > 0.001f)
                    {
                        m_PropertyControllerList[i].Timer += GamePlaySettings.Instance.GetBuffDebuffDeltaTime();
                    }
                }
            }

            m_CustomSkillComponent.CalculateCastTypeParameter();
            // This is null when the start condition is of another kind, and that turns off the
            // withdrawal step below.
            StartBuffDebuffStateCondition startBuffDebuffStateCondition = m_StartCondition as StartBuffDebuffStateCondition;
            if (m_StartCondition != null)
            {
                m_StartCondition.BeginCheckCondition();
                // The condition can hold on many frames, and each time it does the basic skills
                // are applied again and the trigger count rises.
                if (m_StartCondition.IsFulfilled(targetCharacter))
                {
                    TriggerBuffDebuff(targetCharacter);
                    m_IsInCondition = true;
                }
                m_StartCondition.EndCheckCondition();
            }
            if (m_EndCondition != null)
            {
                m_EndCondition.BeginCheckCondition();
                if (m_EndCondition.IsFulfilled(targetCharacter))
                {
                    // Remove ends this frame's work, so EndCheckCondition is not reached on that
                    // path.
                    Remove();
                    return;
                }
                m_EndCondition.EndCheckCondition();
            }

            // check time up to apply inCondition
            if (m_IsInCondition && startBuffDebuffStateCondition != null && 
                !startBuffDebuffStateCondition.IsInCondition(targetCharacter))
            {
                if (m_BasicSkillRange != null)
                {
                    m_CustomSkillComponent.RemoveBasicSkills(targetCharacter, m_BasicSkillRange[0], m_BasicSkillRange[1], this);
                }
                else
                {
                    m_CustomSkillComponent.RemoveBasicSkills(targetCharacter, this);
                }
                m_IsInCondition = false;
                startBuffDebuffStateCondition.Reset();
            }

            // check properties
            if (m_PropertyControllerList != null)
            {
                bool hasLostHPMaxAddition = false;
                bool hasRemovedProperty = false;

                // Walking backwards keeps RemoveAt from skipping the next controller.
                for (i = m_PropertyControllerList.Count - 1; i >= 0; i--)
                {
                    // The && binds tighter than ||, so death drops every property, untimed ones
                    // included, while a living character loses only timed ones that have run out.
                    // For example, a Duration of 3 with a buff delta of 0.5 per frame expires on
                    // the sixth counted frame.
                    if (targetCharacter.IsDead ||
                        m_PropertyControllerList[i].Duration > 0.001f &&
                        m_PropertyControllerList[i].Timer >= m_PropertyControllerList[i].Duration)
                    {
                        hasLostHPMaxAddition |= (m_PropertyControllerList[i].PropertyInfoObject is AddMaxHPProperty);

                        Type t = m_PropertyControllerList[i].PropertyInfoObject.GetType();
                        // The map entry is removed only if it still points at this controller, so
                        // a newer controller of the same type keeps its entry.
                        if (m_PropertyMap.ContainsKey(t) && m_PropertyMap[t] == m_PropertyControllerList[i])
                        {
                            m_PropertyMap.Remove(t);
                        }

                        m_PropertyControllerList[i].DeInit();
                        m_PropertyControllerList.RemoveAt(i);
                        hasRemovedProperty = true;
                    }
                }
                if (hasRemovedProperty)
                {
                    targetCharacter.ApplyBuffDebuffDataFields();
                    if (hasLostHPMaxAddition)
                    {
                        UpdateMaxHP(0);
                    }
                }
            }
        }

        /// <summary>
        /// Stores a property for this character and creates the collections on first use; if there
        /// is no CharacterComponent on the object, nothing is stored.
        /// </summary>
        public void AddProperty(PropertyInfo property, string effectName, float duration)
        {
            if (m_PropertyControllerList == null)
            {
                m_PropertyControllerList = new List<PropertyController>();
            }
            if (m_PropertyMap == null)
            {
                m_PropertyMap = new Dictionary<Type, PropertyController>();
            }

            CharacterComponent targetCharacter = GetComponent<CharacterComponent>();
            if (targetCharacter != null)
            {
                GameObject effect = null;
                Type t = property.GetType();
                // For a type already present, the effect object moves to the new controller and is
                // cleared on the old one so the old DeInit cannot destroy it. The old controller
                // loses its map entry but stays in the list, keeps its own timer and is still
                // applied.
                if (m_PropertyMap.ContainsKey(t))
                {
                    effect = m_PropertyMap[t].EffectObject;
                    m_PropertyMap[t].EffectObject = null;
                    m_PropertyMap.Remove(t);
                }
                else if (!string.IsNullOrEmpty(effectName))
                {
                    effect = BattleEffectManager.Instance.SpawnManualRecycledEffect(
                        effectName, targetCharacter.transform.position, true,
                        BattleEffectManager.GetEffectRotationTransform(targetCharacter));
                }

                PropertyController controller = new PropertyController(property, duration, effect);

                m_PropertyControllerList.Add(controller);
                m_PropertyMap.Add(t, controller);
                targetCharacter.ApplyBuffDebuffDataFields();

                // check for AddMaxHPProperty
                if (property is AddMaxHPProperty)
                {
                    // The cast truncates toward zero, so an Amount of 12.7 passes 12.
                    UpdateMaxHP((int)property.Amount);
                }
            }
        }

        /// <summary>
        /// Matches properties by reference and also removes each matched entry from the caller's
        /// list, leaving only the entries that were not found. Iterating that list backwards keeps
        /// RemoveAt(i) valid, and the break limits each entry to one controller.
        /// </summary>
        public void RemovePropertyList(List<PropertyInfo> propertyList)
        {
            bool hasLostHPMaxAddition = false;
            if (propertyList != null && m_PropertyControllerList != null)
            {
                int i, j;
                Type t;
                for (i = propertyList.Count - 1; i >= 0; i--)
                {
                    for (j = 0; j < m_PropertyControllerList.Count; j++)
                    {
                        if (m_PropertyControllerList[j].PropertyInfoObject == propertyList[i])
                        {
                            t = propertyList[i].GetType();
                            if (m_PropertyMap.ContainsKey(t) && m_PropertyMap[t] == m_PropertyControllerList[j])
                            {
                                m_PropertyMap.Remove(t);
                            }

                            m_PropertyControllerList[j].DeInit();
                            m_PropertyControllerList.RemoveAt(j);
                            hasLostHPMaxAddition |= (propertyList[i] is AddMaxHPProperty);
                            propertyList.RemoveAt(i);
                            break;
                        }
                    }
                }

                CharacterComponent targetCharacter = GetComponent<CharacterComponent>();
                if (targetCharacter != null)
                {
                    targetCharacter.ApplyBuffDebuffDataFields();
                }

                if (hasLostHPMaxAddition)
                {
                    UpdateMaxHP(0);
                }
            }
        }

        /// <summary>
        /// Folds each property over the field in list order, with each output feeding the next
        /// property; once removal has begun, or when there are no properties, the field comes back
        /// unchanged.
        /// </summary>
        public BaseDataField ApplyProperty(BaseDataField dataField)
        {
            if (!m_IsGoingToBeRemoved && m_PropertyControllerList != null)
            {
                for (int i = 0; i < m_PropertyControllerList.Count; i++)
                {
                    if (m_PropertyControllerList[i].PropertyInfoObject != null)
                    {
                        dataField = m_PropertyControllerList[i].PropertyInfoObject.Apply(dataField);
                    }
                }
            }
            return dataField;
        }

        /// <summary>
        /// Callers pass the added amount when an AddMaxHPProperty arrives and 0 after one is lost.
        /// </summary>
        private void UpdateMaxHP(int amount)
        {
            CharacterComponent isAlly = gameObject.GetComponent<CharacterComponent>();
            if (isAlly != null)
            {
                isAlly.ProcessAddHPValueDirectly(amount);
            }
        }

        protected override void OnRemoved()
        {
            // Returns early on a repeat call or during scene exit or quit, skipping all of the
            // teardown below.
            if (m_IsGoingToBeRemoved || GamePlaySettings.IsExitingGamePlayScene || ManagerList.IsQuitting)
            {
                return;
            }

            base.OnRemoved();

            // This is set before the recomputation below, so ApplyProperty already ignores this
            // buff's properties when the character's stats are rebuilt.
            m_IsGoingToBeRemoved = true;

            bool hasLostHPMaxAddition = false;
            if (m_PropertyControllerList != null)
            {
                for (int i = 0; i < m_PropertyControllerList.Count; i++)
                {
                    if (m_PropertyControllerList[i].PropertyInfoObject is AddMaxHPProperty)
                    {
                        hasLostHPMaxAddition = true;
                    }
                    m_PropertyControllerList[i].DeInit();
                }
            }

            CharacterComponent targetCharacter = GetComponent<CharacterComponent>();
            if (targetCharacter != null)
            {
                // Stats are recomputed before the character drops its reference to this buff, and
                // before HP is clamped to the lowered maximum.
                targetCharacter.ApplyBuffDebuffDataFields();
                if (hasLostHPMaxAddition)
                {
                    UpdateMaxHP(0);
                }
                targetCharacter.DelinkBuffDebuffPointer(this);
            }
        }
    }

}
