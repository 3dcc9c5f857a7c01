namespace TELVOZO.ExpressionParser
{
    /// <summary>
    /// A node of a parsed expression; Value evaluates it.
    /// </summary>
    public interface IValue
    {
        double Value { get; }
    }
}
