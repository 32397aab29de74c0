/*
 * Stand-in for the Ninject.ImplementedBy package, which no registry here serves: the
 * [ImplementedBy] and [Singleton] attributes, and ImplementedByMapper.map, which binds every
 * interface of the module's assembly that carries [ImplementedBy(T)] to T, in singleton scope where
 * T carries [Singleton]. These bindings are defaults: an explicit Bind of the same interface in the
 * module takes precedence over them.
 */
using System;
using System.Linq;
using System.Reflection;
using Ninject.ImplementedBy.Attributes;
using Ninject.Modules;

namespace Ninject.ImplementedBy.Attributes
{
    [AttributeUsage(AttributeTargets.Interface)]
    public class ImplementedByAttribute : Attribute
    {
        public ImplementedByAttribute(Type implementation)
        {
            Implementation = implementation;
        }

        public Type Implementation { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SingletonAttribute : Attribute
    {
    }
}

namespace Ninject.ImplementedBy
{
    public static class ImplementedByMapper
    {
        public static void map(NinjectModule module)
        {
            foreach (Type service in module.GetType().Assembly.GetTypes().Where(type => type.IsInterface))
            {
                var implementedBy = service.GetCustomAttribute<ImplementedByAttribute>();
                if (implementedBy == null) continue;

                var binding = module.Bind(service).To(implementedBy.Implementation);
                if (implementedBy.Implementation.GetCustomAttribute<SingletonAttribute>() != null)
                {
                    binding.InSingletonScope();
                }
                module.Bindings.Last().IsImplicit = true;
            }
        }
    }
}
