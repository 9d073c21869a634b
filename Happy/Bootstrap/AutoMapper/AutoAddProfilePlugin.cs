/*
 * Scans an assembly given at bootstrap and registers a new instance of each concrete AutoMapper
 * Profile subtype with the static Mapper.
 */
using AutoMapper;
using Happy.ExtentionMethods;
using System;
using System.Reflection;

namespace Happy.Bootstrap.AutoMapper
{
    public class AutoAddProfilePlugin : IBootstrapPlugin
    {
        public void Start(IBootstrapService bootstrapService, Assembly assembly)
        {
            Check.MustNotNull(bootstrapService, nameof(bootstrapService));
            Check.MustNotNull(assembly, nameof(assembly));

            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsAbstract || type.IsInterface)
                    continue;

                if (typeof(Profile).IsAssignableFrom(type))
                {
                    // Activator needs a public parameterless constructor, so a profile type
                    // without one makes this call throw.
                    Mapper.AddProfile((Profile)Activator.CreateInstance(type));
                }
            }

        }
    }
}
