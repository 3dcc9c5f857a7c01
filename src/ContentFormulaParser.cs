/*
 * Parses a formula string once and evaluates it repeatedly against named float inputs. The
 * constructor lowercases the formula before parsing, so GetValue lowercases each input key to
 * match. Only names the parsed expression already holds are written, and keys it lacks are
 * ignored. GetIntValue floors the float result.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    using TELVOZO.ExpressionParser;

    public class ContentFormulaParser
    {
        protected TELVOZO.ExpressionParser.Expression exp;

        public ContentFormulaParser(string formula)
        {
            var parser = new TELVOZO.ExpressionParser.ExpressionParser();
            // Lowercasing here is what makes variable lookup case-insensitive: a formula "Atk*2"
            // is stored under "atk", and an input key "ATK" is lowered before lookup.
            exp = parser.EvaluateExpression(formula.ToLower());
        }

        public List<string> getVariables()
        {
            List<string> list = new List<string>();
            foreach (var pair in exp.Parameters)
            {
                list.Add(pair.Key);
            }

            return list;
        }
        public float GetValue(Dictionary<string, float> variables)
        {
            foreach (var item in variables)
            {
                string key = item.Key.ToLower();
                float value = item.Value;
                // Input keys the expression does not use are skipped, so one shared dictionary of
                // stats can feed formulas that reference only some of them.
                if (exp.Parameters.ContainsKey(key))
                {                    
                    exp.Parameters[key].Value = value;
                }
            }
            
            float result = 0f;
            // Any exception thrown while evaluating is swallowed and reported as 0, so a caller
            // cannot tell a failed evaluation from a true zero.
            try
            {
                result = (float)exp.Value;
            }
            catch(System.Exception) 
            {
                result = 0f;
            }
            return result;
        }

        public int GetIntValue(Dictionary<string, float> variables)
        {
            float val = GetValue(variables);
            // Floors rather than truncates, so 2.9 becomes 2 and -2.5 becomes -3.
            return Mathf.FloorToInt(val);
        }
    }
}
