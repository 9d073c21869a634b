/*
 * Fluent interfaces for building a FilterGroup, each step returning the type of the next, so only
 * permitted call orders compile. A chain opens with BeginGroup or Not, adds Filter calls joined by
 * Connector, closes groups with EndGroup, and Done is reachable only directly after an EndGroup.
 */
namespace Happy.Query.Filters.Configuration
{
    public interface IConfig
    {
        /// <summary>
        /// 设定一个group开始
        /// </summary>
        IConfigOfBeginGroup BeginGroup();

        IConfigOfConnector Not();
    }

    public interface IConfigOfBeginGroup : IMethodOfFilter
    {
        /// <summary>
        /// add a group
        /// </summary>
        IConfigOfBeginGroup BeginGroup();

        IConfigOfConnector Not();
    }

    public interface IConfigOfConnector : IMethodOfFilter
    {
        IConfigOfBeginGroup BeginGroup();
    }

    public interface IConfigOfEndGroup : IMethodOfConnector
    {
        IConfigOfEndGroup EndGroup();
        FilterGroup Done();
    }

    public interface IConfigOfFilter : IMethodOfConnector
    {
        IConfigOfEndGroup EndGroup();
    }

    public interface IMethodOfConnector
    {
        IConfigOfConnector Connector(Connector connector);
    }

    public interface IMethodOfFilter
    {
        IConfigOfFilter Filter(string property, Operator @operator, params Operand[] operands);
    }
}
