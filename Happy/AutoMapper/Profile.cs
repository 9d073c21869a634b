/*
 * Creates a TSource-to-TTarget map with non-public setters ignored, then passes it to a virtual
 * overload for subclasses to refine.
 */
using AutoMapper;

namespace Happy.AutoMapper
{
    public abstract class Profile<TSource, TTarget> : Profile
    {
        protected override void Configure()
        {
            var mappingDefinition = Mapper.CreateMap<TSource, TTarget>().IgnoreNotPublicSetter();
            Configure(mappingDefinition);
        }

        protected virtual void Configure(IMappingExpression<TSource, TTarget> map) { }

        public override string ProfileName
        {
            // The profile is named after the concrete subclass type.
            get { return GetType().Name; }
        }
    }
}
