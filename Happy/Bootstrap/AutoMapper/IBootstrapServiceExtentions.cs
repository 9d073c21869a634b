/*
 * Adds a fluent bootstrap extension that registers the profile-scanning plugin and returns
 * whatever AddPlugin returns.
 */
using Happy.ExtentionMethods;

namespace Happy.Bootstrap.AutoMapper
{
    public static class IBootstrapServiceExtentions
    {
        public static IBootstrapService IntegrateWithAutoMapper(this IBootstrapService that)
        {
            Check.MustNotNull(that, nameof(that));

            return that.AddPlugin(new AutoAddProfilePlugin());
        }
    }
}
