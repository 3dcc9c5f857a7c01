/*
 * Nodes of an expression tree: each implements IValue and computes Value from its children every
 * time it is read, so changing a Number or Parameter changes every expression that uses it. Sums,
 * products, powers, negation and reciprocals combine freely, so a - b can be built as a sum with a
 * negation and a / b as a product with a reciprocal. ToString writes a fully parenthesised form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace TELVOZO.ExpressionParser
{
    public class Number : IValue
    {
        private double m_Value;

        public Number(double aValue)
        {
            m_Value = aValue;
        }

        public double Value
        {
            get { return m_Value; }
            set
            {
                m_Value = value;
            }
        }

        public override string ToString()
        {
            return "" + m_Value + "";
        }
    }

    public class OperationSum : IValue
    {
        private IValue[] m_Values;

        /// <summary>
        /// Nested sums are flattened: Sum(a, Sum(b, c)) stores a, b and c and prints ( a + b + c ).
        /// Because each inner sum was flattened when it was built, the result is flat at every
        /// depth.
        /// </summary>
        public OperationSum(params IValue[] aValues)
        {
            var list = new List<IValue>(aValues.Length);
            foreach (var v in aValues)
            {
                var op = v as OperationSum;
                if (op == null)
                    list.Add(v);
                else
                    list.AddRange(op.m_Values);
            }
            m_Values = list.ToArray();
        }

        public double Value
        {
            get
            {
                // An empty sum gives 0.
                return m_Values.Select(v => v.Value).Sum();
            }
        }

        public override string ToString()
        {
            return "( " + string.Join(" + ", m_Values.Select(v => v.ToString()).ToArray()) + " )";
        }
    }

    public class OperationProduct : IValue
    {
        private IValue[] m_Values;

        public OperationProduct(params IValue[] aValues)
        {
            m_Values = aValues;
        }

        public double Value
        {
            get
            {
                // Aggregate has no seed, so an empty product throws InvalidOperationException;
                // products are not flattened the way sums are.
                return m_Values.Select(v => v.Value).Aggregate((v1, v2) => v1 * v2);
            }
        }

        public override string ToString()
        {
            return "( " + string.Join(" * ", m_Values.Select(v => v.ToString()).ToArray()) + " )";
        }
    }

    public class OperationPower : IValue
    {
        private IValue m_Value;
        private IValue m_Power;

        public OperationPower(IValue aValue, IValue aPower)
        {
            m_Value = aValue;
            m_Power = aPower;
        }
        public double Value
        {
            get { return Math.Pow(m_Value.Value, m_Power.Value); }
        }

        public override string ToString()
        {
			return  "( " + m_Value + "^" + m_Power + " )";
        }
    }

    public class OperationNegate : IValue
    {
        private IValue m_Value;

        public OperationNegate(IValue aValue)
        {
            m_Value = aValue;
        }

        public double Value
        {
            get { return -m_Value.Value; }
        }

        public override string ToString()
        {
            return "( -" + m_Value + " )";
        }
    }

    public class OperationReciprocal : IValue
    {
        private IValue m_Value;

        public OperationReciprocal(IValue aValue)
        {
            m_Value = aValue;
        }

        public double Value
        {
            // Follows IEEE division: a zero child gives Infinity rather than an exception.
            get { return 1.0 / m_Value.Value; }
        }

        public override string ToString()
        {
            return "( 1/" + m_Value + " )";
        }
    }

    /// <summary>
    /// Holds function arguments; its own Value is the first argument's value, or 0 when there are
    /// none.
    /// </summary>
    public class MultiParameterList : IValue
    {
        IValue[] m_Values;
        public MultiParameterList(params IValue[] aValues)
        {
            m_Values = aValues;
        }
        public IValue[] Parameters
        {
            get { return m_Values; }
        }

        public double Value
        {
            get { return m_Values.Select(v => v.Value).FirstOrDefault(); }
        }

        public override string ToString()
        {
            return string.Join(", ", m_Values.Select(v => v.ToString()).ToArray());
        }
    }

    /// <summary>
    /// Calls the delegate with every parameter's value, computed again on each read; a null
    /// parameter array passes null, and ToString then prints only the name.
    /// </summary>
    public class CustomFunction : IValue
    {
        IValue[] m_Params;
        Func<double[], double> m_Delegate;
        string m_Name;
        public CustomFunction(string aName, Func<double[], double> aDelegate, params IValue[] aValues)
        {
            m_Delegate = aDelegate;
            m_Params = aValues;
            m_Name = aName;
        }
        public double Value
        {
            get
            {
                if (m_Params == null)
                    return m_Delegate(null);
                return m_Delegate(m_Params.Select(p => p.Value).ToArray());
            }
        }

        public override string ToString()
        {
            if (m_Params == null)
                return m_Name;
            return m_Name + "( " + string.Join(", ", m_Params.Select(v => v.ToString()).ToArray()) + " )";
        }
    }

    /// <summary>
    /// A named Number that starts at 0 and is set through Value; with x set to 2, ToString prints
    /// x[2].
    /// </summary>
    public class Parameter : Number
    {
        public Parameter(string aName): base(0)
        {
            Name = aName;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name + "[" + base.ToString() + "]";
        }
    }


}
