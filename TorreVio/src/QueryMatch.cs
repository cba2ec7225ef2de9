/*
 * Comparison used to match a query value: equal, closest, or one of four ordered comparisons.
 */
namespace TorreVio {
    public enum QueryMatch {
        Equal,
        Closest,
        Greater,
        GreaterOrEqual,
        Less,
        LessOrEqual
    }
}
