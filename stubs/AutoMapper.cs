// stubs/：AutoMapper 的小替代品，只有 Happy 调用的静态 API（NuGet 上的版本已去掉这套静态 API）。
// Map 把源对象中同名属性的值复制到目标对象每个可写且未被忽略的属性上。
using System;
using System.Collections.Generic;

namespace AutoMapper
{
    /// <summary>
    /// 映射配置的集合
    /// </summary>
    public abstract class Profile
    {
        public virtual string ProfileName
        {
            get { return GetType().FullName; }
        }

        protected internal virtual void Configure()
        {
        }
    }

    /// <summary>
    /// 成员的映射选项
    /// </summary>
    public interface IMemberConfigurationExpression
    {
        void Ignore();
    }

    /// <summary>
    /// 一个源类型到目标类型的映射
    /// </summary>
    public interface IMappingExpression<TSource, TDestination>
    {
        IMappingExpression<TSource, TDestination> ForMember(string name, Action<IMemberConfigurationExpression> memberOptions);
    }

    /// <summary>
    /// 静态的映射入口
    /// </summary>
    public static class Mapper
    {
        private static readonly Dictionary<Tuple<Type, Type>, HashSet<string>> _maps = new Dictionary<Tuple<Type, Type>, HashSet<string>>();

        public static void AddProfile(Profile profile)
        {
            profile.Configure();
        }

        public static IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>()
        {
            var ignored = new HashSet<string>();
            _maps[Tuple.Create(typeof(TSource), typeof(TDestination))] = ignored;
            return new MappingExpression<TSource, TDestination>(ignored);
        }

        /// <summary>
        /// Only properties with the same name are copied, and the value is set as it is, so there
        /// is no flattening of nested members and no type conversion, unlike AutoMapper.
        /// </summary>
        public static TDestination Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            HashSet<string> ignored;
            // A missing map throws InvalidOperationException here, whereas AutoMapper throws
            // AutoMapperMappingException.
            if (!_maps.TryGetValue(Tuple.Create(typeof(TSource), typeof(TDestination)), out ignored))
                throw new InvalidOperationException("Missing map from " + typeof(TSource) + " to " + typeof(TDestination) + ".");

            foreach (var target in typeof(TDestination).GetProperties())
            {
                var property = typeof(TSource).GetProperty(target.Name);
                if (!target.CanWrite || ignored.Contains(target.Name) || property == null || !property.CanRead)
                    continue;
                target.SetValue(destination, property.GetValue(source));
            }
            return destination;
        }

        private sealed class MappingExpression<TSource, TDestination> : IMappingExpression<TSource, TDestination>, IMemberConfigurationExpression
        {
            private readonly HashSet<string> _ignored;
            private string _member;

            public MappingExpression(HashSet<string> ignored)
            {
                _ignored = ignored;
            }

            public IMappingExpression<TSource, TDestination> ForMember(string name, Action<IMemberConfigurationExpression> memberOptions)
            {
                _member = name;
                memberOptions(this);
                return this;
            }

            public void Ignore()
            {
                _ignored.Add(_member);
            }
        }
    }
}
