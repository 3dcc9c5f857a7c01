using System.Collections.Generic;

namespace TELVOZO.ExpressionParser
{
    /// <summary>
    /// A parsed expression and its named parameters. Set a parameter's Value, then read Value; a
    /// parameter never set counts as 0.
    /// </summary>
    public class Expression : IValue
    {
        public Dictionary<string, Parameter> Parameters = new Dictionary<string, Parameter>();
        public IValue ExpressionTree;

        public double Value
        {
            get { return ExpressionTree.Value; }
        }

        public override string ToString()
        {
            return ExpressionTree.ToString();
        }
    }
}
