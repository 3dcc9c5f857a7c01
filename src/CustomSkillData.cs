/*
 * Assembles one custom skill from content tables: it resolves the custom entry by id, pairs each
 * of its basic skills with the shared definition, and copies trigger types. Calculate feeds the
 * fields of a FormulaParameter, read by reflection, to every basic skill as "$name" variables, and
 * recalculates only when a value changed. CalculateSkillParameters evaluates the cast and trigger
 * parameter lists from the same fields. When either content table is missing, the constructor
 * stops early and only Invalid is meaningful.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using static GalriVo.Inverse.Formula;

namespace GalriVo.Inverse
{
    public class CustomSkillData
    {
        protected int customeSkillID;
        protected bool invalid;
        protected CustomSkillContent customSkillContent;
        protected BasicSkillContent basicSkillContent;
        public List<BasicSkillData> basicSkillList = null;
        public BasicSkillContent.BuffEffect buffEffect = null;

        /// <summary>
        /// Last variable values passed to the basic skills; created on the first Calculate call and
        /// kept so later calls can detect changes.
        /// </summary>
        protected Dictionary<string, float> vars = null;
        public List<string> castParameters = null;

        public CustomSkillContent.SkillTrigger activeTrigger = null;
        public CustomSkillContent.SkillTrigger buffActiveTrigger = null;
        public CustomSkillContent.SkillTrigger buffSubActiveTrigger = null;
        public CustomSkillContent.SkillTrigger buffFinishTrigger = null;
        /// <summary>
        /// Maps each instance field of FormulaParameter to its formula key, "$" plus the lowercased
        /// field name.
        /// </summary>
        protected Dictionary<FieldInfo, string> fieldNameMap;

        public CustomSkillData(int id)
        {
            this.invalid = false;
            this.basicSkillContent = ContentManager.Instance.GetBasicSkillContent();
            // Returning here leaves the lists, triggers and field map null, so callers must check
            // Invalid before using anything else.
            if (this.basicSkillContent == null)
            {
                this.invalid = true;
                return;
            }

            this.customSkillContent = ContentManager.Instance.GetCustomSkillContent(id);
            if (this.customSkillContent == null)
            {
                this.invalid = true;
                return;
            }

            this.basicSkillList = new List<BasicSkillData>();
            this.buffEffect = null;
            if (this.customSkillContent.buffEffect != null && this.customSkillContent.buffEffect.isOverride == true)
            {
                this.buffEffect = ContentManager.Instance.GetBuffEffect(this.customSkillContent.buffEffect.id);
            }

            // Custom basic skills whose id has no match in the basic table are skipped silently;
            // the first match wins, so the list can be shorter than the custom list.
            foreach (CustomSkillContent.BasicSkill s in this.customSkillContent.basicSkillList)
            {
                foreach (BasicSkillContent.BasicSkill b in this.basicSkillContent.basicSkillList)
                {
                    if (b.id == s.id)
                    {
                        BasicSkillData data = new BasicSkillData(this.customSkillContent, s, b);
                        this.basicSkillList.Add(data);
                        break;
                    }
                }
            }

            this.castParameters = new List<string>();

            // The triggers are new objects holding only the type; their parameter lists are filled
            // later by CalculateSkillParameters.
            this.activeTrigger = new CustomSkillContent.SkillTrigger();
            this.activeTrigger.type = this.customSkillContent.activeTrigger.type;

            this.buffActiveTrigger = new CustomSkillContent.SkillTrigger();
            this.buffActiveTrigger.type = this.customSkillContent.buffActiveTrigger.type;

            // The sub-active trigger is optional in content; when it is absent the object still
            // exists with a default type, so callers never see null.
            this.buffSubActiveTrigger = new CustomSkillContent.SkillTrigger();
            if (this.customSkillContent.buffSubActiveTrigger != null)
            {
                this.buffSubActiveTrigger.type = this.customSkillContent.buffSubActiveTrigger.type;
            }

            this.buffFinishTrigger = new CustomSkillContent.SkillTrigger();
            this.buffFinishTrigger.type = this.customSkillContent.buffFinishTrigger.type;

            this.fieldNameMap = new Dictionary<FieldInfo, string>();
            FieldInfo[] fields = typeof(FormulaParameter).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (FieldInfo field in fields)
            {
                if (!fieldNameMap.ContainsKey(field))
                {
                    fieldNameMap.Add(field, string.Format("${0}", field.Name.ToLower()));
                }
            }
        }

        /// <summary>
        /// Compares each reflected field with the cached value and recalculates every basic skill
        /// only if at least one differs, so repeated calls with an unchanged FormulaParameter cost
        /// only the comparison.
        /// </summary>
        public void Calculate(FormulaParameter f)
        {
            if (this.vars == null)
            {
                this.vars = new Dictionary<string, float>();
            }

            bool changed = false;
            try
            {
                foreach (KeyValuePair<FieldInfo, string> entry in this.fieldNameMap)
                {
                    // The unboxing cast requires each field to be a float; any other field type
                    // throws here.
                    float value = (float)entry.Key.GetValue(f);
                    if (this.vars.ContainsKey(entry.Value) == false || this.vars[entry.Value] != value)
                    {
                        this.vars[entry.Value] = value;
                        changed = true;
                    }
                }
            }
            catch (Exception e)
            {
                // After an exception, the fields copied so far stay in vars, but changed is reset
                // so no basic skill is recalculated on this call.
                changed = false;
                Debug.LogError(string.Format("Calculate formula error: {0}", e.ToString()));
            }

            if (changed)
            {
                foreach (BasicSkillData basicSkill in this.basicSkillList)
                {
                    basicSkill.Calculate(this.vars);
                }
            }
        }

        public void CalculateSkillParameters(FormulaParameter f)
        {
            // A fresh dictionary is built every call; unlike Calculate there is no change check,
            // so all lists are always rebuilt.
            Dictionary<string, float> fprams = new Dictionary<string, float>();
            try
            {
                foreach (KeyValuePair<FieldInfo, string> entry in this.fieldNameMap)
                {
                    fprams[entry.Value] = (float)entry.Key.GetValue(f);
                }
            }
            catch (Exception e)
            {
                // A failure here is only logged, and step 2 still runs with whatever values were
                // copied before it.
                Debug.LogError(string.Format("Calculate trigger parameter formula step 1 error: {0}", e.ToString()));
            }

            // The lists are filled in order: cast, active, buff active, optional sub-active, buff
            // finish. A lookup that returns null throws on fparameters, and the catch skips every
            // later list, which keeps its previous contents.
            try
            {
                BasicSkillContent.CastType cast = this.GetBasicCastType(this.customSkillContent.castType);
                this.ProcessFormulaParameters(this.castParameters, cast.fparameters, this.customSkillContent.castParameters, fprams);

                BasicSkillContent.SkillTriggerInfo st = this.GetBasicSkillTrigger(this.basicSkillContent.skillActiveTriggerList, this.customSkillContent.activeTrigger.type);
                this.ProcessFormulaParameters(this.activeTrigger.parameters, st.fparameters, this.customSkillContent.activeTrigger.parameters, fprams);

                st = this.GetBasicSkillTrigger(this.basicSkillContent.buffActiveTriggerList, this.customSkillContent.buffActiveTrigger.type);
                this.ProcessFormulaParameters(this.buffActiveTrigger.parameters, st.fparameters, this.customSkillContent.buffActiveTrigger.parameters, fprams);

                if (this.customSkillContent.buffSubActiveTrigger != null)
                {
                    st = this.GetBasicSkillTrigger(this.basicSkillContent.buffSubActiveTriggerList, this.customSkillContent.buffSubActiveTrigger.type);
                    this.ProcessFormulaParameters(this.buffSubActiveTrigger.parameters, st.fparameters, this.customSkillContent.buffSubActiveTrigger.parameters, fprams);
                }

                st = this.GetBasicSkillTrigger(this.basicSkillContent.buffFinishTriggerList, this.customSkillContent.buffFinishTrigger.type);
                this.ProcessFormulaParameters(this.buffFinishTrigger.parameters, st.fparameters, this.customSkillContent.buffFinishTrigger.parameters, fprams);
            }
            catch (Exception e)
            {
                Debug.LogError(string.Format("Calculate trigger parameter formula step 2 error: {0}", e.ToString()));
            }
        }

        /// <summary>
        /// Recalculates every basic skill with only its own formula values, leaving the cached vars
        /// untouched.
        /// </summary>
        public void CalculateWithoutParameters()
        {
            foreach (BasicSkillData basicSkill in this.basicSkillList)
            {
                basicSkill.Calculate(null);
            }
        }

        public bool Invalid
        {
            get { return invalid; }
            set { }
        }

        /// <summary>
        /// Rebuilds parameters in place with exactly one entry per basic parameter. A custom value
        /// is evaluated only when the basic type at that index is a formula; otherwise it is copied
        /// verbatim. Indices past the custom list become empty strings, e.g. 3 basic and 2 custom
        /// entries yield two values and "". The same list object is returned.
        /// </summary>
        protected List<string> ProcessFormulaParameters(List<string> parameters,
            List<BasicSkillContent.SkillTriggerParameterInfo> basicParameters,
            List<string> customParameters,
            Dictionary<string, float> fparams)
        {
            parameters.Clear();

            for (int i = 0; i < basicParameters.Count; i++)
            {
                string cp = string.Empty;
                if (i < customParameters.Count)
                {
                    cp = customParameters[i];

                    if (basicParameters[i].type == (int)BasicSkillContent.ParameterType.Fomular)
                    {
                        ContentFormulaParser parser = new ContentFormulaParser(cp);
                        cp = parser.GetValue(fparams).ToString();
                    }
                }
                parameters.Add(cp);
            }

            return parameters;
        }

        /// <summary>
        /// Linear search returning the first cast type with this id, or null when none matches.
        /// </summary>
        protected BasicSkillContent.CastType GetBasicCastType(int id)
        {
            foreach (BasicSkillContent.CastType ct in this.basicSkillContent.castTypeList)
            {
                if (ct.id == id) return ct;
            }
            return null;
        }

        /// <summary>
        /// Same first-match-or-null search over whichever trigger table is passed in.
        /// </summary>
        protected BasicSkillContent.SkillTriggerInfo GetBasicSkillTrigger(List<BasicSkillContent.SkillTriggerInfo> basicSkillTriggerList, int id)
        {
            foreach (BasicSkillContent.SkillTriggerInfo size in basicSkillTriggerList)
            {
                if (size.id == id) return size;
            }
            return null;
        }

        /// <summary>
        /// These getters read through customSkillContent and so need an instance that is not
        /// Invalid.
        /// </summary>
        public string description
        {
            get { return this.customSkillContent.description; }
            set { }
        }

        public int imageID
        {
            get { return this.customSkillContent.imageID; }
            set { }
        }

        public float atb
        {
            get { return this.customSkillContent.atb; }
            set { }
        }

        public CustomSkillContent.Pattern pattern
        {
            get { return this.customSkillContent.pattern; }
            set { }
        }

        public int castType
        {
            get { return this.customSkillContent.castType; }
            set { }
        }

        public int activeTriggerFaillSkill
        {
            get { return this.customSkillContent.activeTriggerFailSkill; }
            set { }
        }

        public bool isBuff
        {
            get { return this.customSkillContent.isBuff; }
            set { }
        }

        public bool castToBuff
        {
            get { return this.customSkillContent.castToBuff; }
            set { }
        }
    }
}
