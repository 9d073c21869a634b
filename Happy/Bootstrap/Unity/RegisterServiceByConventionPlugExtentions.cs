/*
 * Fluent helpers that add the built-in conventions to the plugin and return it, so calls chain;
 * the order of these calls is the order in which Start consults the conventions.
 */
using Happy.Bootstrap.Unity.Internal;
using Happy.ExtentionMethods;

namespace Happy.Bootstrap.Unity
{
    /// <summary>
    /// RegisterServiceByConventionPlugin扩展
    /// </summary>
    public static class RegisterServiceByConventionPlugExtentions
    {
        /// <summary>
        /// 使用EventSubscriberRegister
        /// </summary>
        /// <param name="that">RegisterServiceByConventionPlug</param>
        public static RegisterServiceByConventionPlugin UseEventSubscriberRegister(
            this RegisterServiceByConventionPlugin that)
        {
            Check.MustNotNull(that, "that");
            return that.AddConvertion(new EventSubscriberRegister());
        }

        public static RegisterServiceByConventionPlugin UseUnitOfWorkRegister(
            this RegisterServiceByConventionPlugin that)
        {
            Check.MustNotNull(that, "that");
            // Adds a new convention instance on each call, so calling it twice adds a duplicate.
            return that.AddConvertion(new UnitOfWorkRegister());
        }
    }
}
