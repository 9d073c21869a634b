/*
 * Adds an AutoMapper extension that makes a mapping skip destination properties whose setter
 * exists but is not public.
 */
using AutoMapper;
using Happy.ExtentionMethods;

namespace Happy.AutoMapper
{
    public static class MappingExpressionExtensions
    {
        public static IMappingExpression<TSource, TDestination> IgnoreNotPublicSetter<TSource, TDestination>
            (this IMappingExpression<TSource, TDestination> that)
        {
            Check.MustNotNull(that, "that");
            foreach (var info in typeof(TDestination).GetProperties())
            {
                if (!info.CanWrite)
                    continue;
                // Properties with a public setter keep their default mapping, so only non-public
                // setters reach the Ignore call.
                if (info.SetMethod.IsPublic)
                    continue;
                that.ForMember(info.Name, opt => opt.Ignore());
            }
            return that;
        }
    }
}
