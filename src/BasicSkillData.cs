/*
 * Builds the run-time values of one basic skill inside a custom skill by merging the shared
 * basic-skill definition with the custom skill's per-index overrides. The constructor picks the
 * buff effect once. Calculate then rebuilds the string parameter list each time it is called,
 * evaluating formula-typed parameters against the named formula values plus any caller-supplied
 * variables. It also records which variables those formulas used, so HasVariable can answer later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static GalriVo.Inverse.Formula;

namespace GalriVo.Inverse
{
    public class BasicSkillData
    {
        /// <summary>
        /// Owning custom skill content; only its buff-effect override is read here.
        /// </summary>
        protected CustomSkillContent customSkillContent;
        protected CustomSkillContent.BasicSkill cBasicSkill;
        protected BasicSkillContent.BasicSkill bBasicSkill;
        public BasicSkillContent.BuffEffect buffEffect = null;
        public List<string> parameters = null;
        /// <summary>
        /// Set of variable names seen in evaluated formulas; entries are added by Calculate and
        /// never removed, so it covers every call so far.
        /// </summary>
        protected Dictionary<string, bool> useVariables = new Dictionary<string, bool>();

        public BasicSkillData(CustomSkillContent customSkillContent, CustomSkillContent.BasicSkill cBasicSkill, BasicSkillContent.BasicSkill bBasicSkill)
        {
            this.customSkillContent = customSkillContent;
            this.cBasicSkill = cBasicSkill;
            this.bBasicSkill = bBasicSkill;
            this.parameters = new List<string>();
            // A buff effect overridden at custom-skill level takes priority, and this basic skill
            // then keeps null, because CustomSkillData holds that effect itself. Otherwise a
            // per-basic-skill override wins over the basic definition's own effect id.
            if (customSkillContent.buffEffect != null && customSkillContent.buffEffect.isOverride == true)
            {
                this.buffEffect = null;
            }
            else if (cBasicSkill.buffEffect != null && cBasicSkill.buffEffect.isOverride == true)
            {
                this.buffEffect = ContentManager.Instance.GetBuffEffect(cBasicSkill.buffEffect.id);
            }
            else
            {
                this.buffEffect = ContentManager.Instance.GetBuffEffect(bBasicSkill.buffEffect);
            }

        }

        public void Calculate(Dictionary<string, float> vars = null)
        {
            this.parameters.Clear();
            List<string> parms = new List<string>();
            // The basic definition fixes the parameter count; custom entries only replace by
            // index. Example: 3 basic parameters and 1 custom entry with isOverride true gives
            // custom index 0 followed by basic 1 and 2.
            for (int i = 0; i < bBasicSkill.commandParameters.Count; i++)
            {
                if ((cBasicSkill.commandParameters.Count > i) && (cBasicSkill.commandParameters[i].isOverride))
                {
                    parms.Add(cBasicSkill.commandParameters[i].value);
                }
                else
                {
                    parms.Add(bBasicSkill.commandParameters[i].value);
                }
            }

            // Formula values are keyed by the basic definition's parameter name even when the
            // value comes from the custom override at the same index.
            Dictionary<string, float> fparams = new Dictionary<string, float>();
            for (int i = 0; i < bBasicSkill.formulaParameters.Count; i++)
            {
                if ((cBasicSkill.formulaParameters.Count > i) && (cBasicSkill.formulaParameters[i].isOverride))
                {
                    fparams[bBasicSkill.formulaParameters[i].name] = cBasicSkill.formulaParameters[i].value;
                }
                else
                {
                    fparams[bBasicSkill.formulaParameters[i].name] = bBasicSkill.formulaParameters[i].value;
                }
            }

            // Caller variables are applied last, so they overwrite a formula parameter with the
            // same key.
            if (vars != null)
            {
                foreach (KeyValuePair<string, float> entry in vars)
                {
                    fparams[entry.Key] = entry.Value;
                }
            }

            for (int j = 0; j < parms.Count; j++)
            {
                // The type check indexes the basic list with j, which lines up with parms because
                // parms was built one entry per basic parameter.
                if (bBasicSkill.commandParameters[j].type == (int)BasicSkillContent.ParameterType.Fomular)
                {
                    ContentFormulaParser parser = new ContentFormulaParser(parms[j]);
                    // The evaluated number is stored as its string form, so parameters stays a
                    // uniform list of strings.
                    this.parameters.Add(parser.GetValue(fparams).ToString());

                    List<string> vs = parser.getVariables();
                    foreach (string v in vs)
                    {
                        useVariables[v] = true;
                    }
                }
                else
                {
                    this.parameters.Add(parms[j]);
                }
            }
        }

        public bool HasCasterCurrentCriticalDamageTimes()
        {
            return this.HasVariable("CasterCurrentCriticalDamageTimes");
        }

        public bool HasVariable(string name)
        {
            // The name is lowercased and prefixed with "$" before comparison, e.g.
            // "CasterCurrentCriticalDamageTimes" becomes "$castercurrentcriticaldamagetimes", the
            // same form CustomSkillData uses for its variable keys.
            name = "$" + name.ToLower();
            foreach (KeyValuePair<string, bool> v in this.useVariables)
            {
                if (v.Key == name)
                {
                    return true;
                }
            }
            return false;
        }

        public int id
        {
            get
            {
                return bBasicSkill.id;
            }
            set
            {
            }
        }

        public int owner
        {
            get
            {
                return bBasicSkill.owner;
            }
            set
            {
            }
        }

        public string name
        {
            get
            {
                return bBasicSkill.name;
            }
            set
            {
            }
        }

        public string command
        {
            get
            {
                return bBasicSkill.command;
            }
            set
            {
            }
        }

        public int stackCount
        {
            get
            {
                return bBasicSkill.stackCount;
            }
            set
            {
            }
        }
    }

}
